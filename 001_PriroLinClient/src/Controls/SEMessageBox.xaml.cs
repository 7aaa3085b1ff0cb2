/*
 * Shows a modal, topmost message box owned by the active window, or by the main window when none
 * is active, and ties its maximum size to that owner.
 */
using System.Linq;
using PriroLin.Client.Classes;
using System.Windows;
using System.Windows.Controls;

namespace PriroLin.Client.Controls;

internal sealed partial class SEMessageBox : Window
{
    private SEMessageBox()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Shows the message with an empty title.
    /// </summary>
    public static bool? Show(string message)
    {
        return Show(message, string.Empty);
    }

    /// <summary>
    /// Returns the dialog's result once the player has closed it.
    /// </summary>
    public static bool? Show(string message, string title)
    {
        var dialog = new SEMessageBox();

        // If several windows are active, the last one enumerated becomes the owner, while each
        // limit replaces the infinite default and then keeps the largest size seen.
        foreach (var window in Application.Current.Windows.OfType<Window>().Where(w => w.IsActive))
        {
            dialog.Owner = window;
            dialog.MaxHeight = double.IsInfinity(dialog.MaxHeight) ? window.ActualHeight : Math.Max(window.ActualHeight, dialog.MaxHeight);
            dialog.MaxWidth = double.IsInfinity(dialog.MaxWidth) ? window.ActualWidth : Math.Max(window.ActualWidth, dialog.MaxWidth);
        }

        if (dialog.Owner == null)
        {
            dialog.Owner = Application.Current.MainWindow;
            // Without a main window, the limits fall back to the maximized primary screen size.
            dialog.MaxHeight = Application.Current.MainWindow?.ActualHeight ??
                               SystemParameters.MaximizedPrimaryScreenHeight;
            dialog.MaxWidth = Application.Current.MainWindow?.ActualWidth ??
                              SystemParameters.MaximizedPrimaryScreenWidth;
        }

        dialog.Message.Text = message;
        dialog.ScrollViewer.ScrollToBottom();
        dialog.Title = title;
        dialog.OkButton.Focus();
        dialog.Topmost = true;
        // Blocks until the dialog is closed.
        return dialog.ShowDialog();
    }
}
