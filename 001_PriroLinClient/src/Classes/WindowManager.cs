using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using PriroLin.Common.Client;

namespace PriroLin.Client.Classes;

/// <summary>
/// Draws the player's attention to the client window from the Windows task bar.
/// </summary>
internal static class WindowManager
{
    /// <summary>
    /// Caption and task bar button flash together, until the window comes to the foreground.
    /// </summary>
    private const uint FlashAllUntilForeground = 0x3 | 0xC;

    [StructLayout(LayoutKind.Sequential)]
    private struct FlashWindowInfo
    {
        public uint Size;
        public IntPtr Window;
        public uint Flags;
        public uint Count;
        public uint Timeout;
    }

    private static class NativeMethods
    {
        [DllImport("user32", EntryPoint = "FlashWindowEx")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool FlashWindowEx(ref FlashWindowInfo info);
    }

    /// <summary>
    /// A client that is not a window is left alone.
    /// </summary>
    public static void FlashWindow(IPriroLinClient client)
    {
        if (client is not Window window)
        {
            return;
        }

        var info = new FlashWindowInfo
        {
            Size = (uint)Marshal.SizeOf<FlashWindowInfo>(),
            Window = new WindowInteropHelper(window).Handle,
            Flags = FlashAllUntilForeground
        };

        NativeMethods.FlashWindowEx(ref info);
    }
}
