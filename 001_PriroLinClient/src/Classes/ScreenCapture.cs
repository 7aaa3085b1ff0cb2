/*
 * Saves a screenshot of the main window's screen area as the next numbered PNG in the client's
 * data folder, brightened by a gamma curve. CaptureScreen finds the highest existing number,
 * copies the window rectangle in physical pixels and passes it through AdjustGamma. It then saves
 * the result and, once the client has reached the global main menu, posts a notice naming the
 * file.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using Size = System.Drawing.Size;

namespace PriroLin.Client.Classes;

internal static class ScreenCapture
{
    internal static Task CaptureScreen()
    {
        var client = (PriroLinClient)Application.Current.MainWindow;
        var screenshots = Directory.GetFiles(client.BaseDataPath, "SE*.png");
        var currentScreenshot = 0;

        // Takes the text after the last "\SE" in each path, so SE000012.png yields "000012.png".
        // Only ten-character names whose first six characters parse as a number count, and the
        // largest one wins.
        foreach (var filename in screenshots.Select(s => s.Substring(s.LastIndexOf(@"\SE") + 3, s.Length - s.LastIndexOf(@"\SE") - 3)))
        {
            if (filename is { Length: 10 } && int.TryParse(filename.AsSpan(0, 6), out var currentNum) && currentNum > currentScreenshot)
            {
                currentScreenshot = currentNum;
            }
        }

        // If SE000012.png is the highest, the new file is SE000013.png; with no matching files it
        // is SE000001.png.
        var filenameVal = $"SE{currentScreenshot + 1:000000}.png";
        // Used only when there is no main window: half the gap between the maximized screen height
        // and the work-area height, used as both the capture origin and the margin on each side.
        var fallbackOffset = (int)(SystemParameters.MaximizedPrimaryScreenHeight - SystemParameters.WorkArea.Height) / 2;
        var window = Application.Current.MainWindow;
        var dpi = window is null ? new DpiScale(1, 1) : System.Windows.Media.VisualTreeHelper.GetDpi(window);
        var origin = window?.PointToScreen(new System.Windows.Point(0, 0));
        // ActualWidth is in device-independent units, so the DPI scale turns it into pixels: 1280
        // at 125% becomes 1600.
        var width = (int)(window?.ActualWidth * dpi.DpiScaleX ?? SystemParameters.MaximizedPrimaryScreenWidth - (fallbackOffset * 2));
        var height = (int)(window?.ActualHeight * dpi.DpiScaleY ?? SystemParameters.MaximizedPrimaryScreenHeight - (fallbackOffset * 2));
        using var printscreen = new Bitmap(width, height);
        using var graphics = Graphics.FromImage(printscreen);
        graphics.CopyFromScreen((int?)origin?.X ?? fallbackOffset, (int?)origin?.Y ?? fallbackOffset, 0, 0, new Size(width, height));
        using var adjustGamma = AdjustGamma(printscreen, 1.15);
        adjustGamma.Save(client.BaseDataPath + "\\" + filenameVal, ImageFormat.Png);

        // The file is saved in every state; only the in-game notice waits for an authenticated
        // connection, which the states before the global main menu do not have yet.
        if (client.ClientData.State < PriroLin.Common.Client.ClientState.MenuGlobalMain)
        {
            return Task.CompletedTask;
        }
        
        client.AddInfoText($"{PriroLin.Common.Resources.Text.Strings.Screenshot} {filenameVal} {PriroLin.Common.Resources.Text.Strings.Saved.ToLower()}.", PriroLin.Common.SEColors.LawnGreen);
        return Task.CompletedTask;
    }

    private static Bitmap AdjustGamma(Bitmap originalImage, double value)
    {
        using var bitmapImage = new Bitmap(originalImage.Width, originalImage.Height);

        int[] gammaArrayReds = new int[256];
        int[] gammaArrayGreens = new int[256];
        int[] gammaArrayBlues = new int[256];
        for (var i = 0; i < 256; i++)
        {
            // Keeps 0 and 255 fixed and lifts mid-tones: with value 1.15, input 128 maps to
            // 255·(128/255)^(1/1.15)+0.5, which is about 140.
            gammaArrayReds[i] = Math.Min(255, (int)((255.0 * Math.Pow(i / 255.0, 1.0 / value)) + 0.5));
            gammaArrayGreens[i] = Math.Min(255, (int)((255.0 * Math.Pow(i / 255.0, 1.0 / value)) + 0.5));
            gammaArrayBlues[i] = Math.Min(255, (int)((255.0 * Math.Pow(i / 255.0, 1.0 / value)) + 0.5));
        }

        for (var x = 0; x < bitmapImage.Width; x++)
        {
            for (var y = 0; y < bitmapImage.Height; y++)
            {
                var col = originalImage.GetPixel(x, y);
                var red = gammaArrayReds[col.R];
                var green = gammaArrayGreens[col.G];
                var blue = gammaArrayBlues[col.B];
                // This FromArgb overload builds an opaque colour, so the source alpha is dropped.
                bitmapImage.SetPixel(x, y, Color.FromArgb(red, green, blue));
            }
        }

        // The clone is returned because bitmapImage is disposed when the method exits; the caller
        // disposes the clone.
        return (Bitmap)bitmapImage.Clone();
    }
}
