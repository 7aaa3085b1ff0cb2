/*
 * Tracks the client window's normal, maximized, fullscreen and minimized states in its own enum
 * and maps them onto WPF window properties. Every change goes through ChangeWindowState, which
 * sets the window properties and records the new state. The click, double-click and state-changed
 * handlers read that recorded state to pick the next one. A second field remembers which state
 * fullscreen was entered from, so the window can return to fullscreen after being minimized.
 */
using System.Windows;
using System.Windows.Input;
using PriroLin.Common.Client;
using WPFClient = PriroLin.Common.Client.WPFClient;

namespace PriroLin.Client.Classes;

public static class ScreenHandler
{
    /// <summary>
    /// ChangeWindowState casts Normal directly to WPF's WindowState, so Normal must stay 0. The
    /// Minimized values also record which state to return to when the window is restored.
    /// </summary>
    internal enum InternalWindowState
    {
        Normal = 0,
        FullscreenFromNormal = 6,
        Maximized = 2,
        FullscreenFromMaximized = 7,
        MinimizedFromNormal = 3,
        MinimizedFromMaximized = 4,
        MinimizedFromFullscreen = 5
    }
    private static InternalWindowState _internalWindowState;
    /// <summary>
    /// Written when fullscreen is entered or minimized. It is read only when the window comes back
    /// from MinimizedFromFullscreen.
    /// </summary>
    private static InternalWindowState _windowRestoreState;
    private static PriroLinClient Client => (PriroLinClient)Application.Current.MainWindow;

    /// <summary>
    /// Runs only when the window is taller than the work area. It first shrinks the window to
    /// MinHeight and chooses the original layout for widths under 1024. If MinHeight still does not
    /// fit, the window goes fullscreen; otherwise it is maximized.
    /// </summary>
    internal static async Task HandleScreenSize()
    {
        if (SystemParameters.WorkArea.Height >= Client.Height)
        {
            return;
        }
        
        Client.Height = Client.MinHeight;

        if (Client.Width < 1024)
        {
            WPFClient.Settings.Preferences.Layout = DisplayLayout.Original;
        }

        await ChangeWindowState(SystemParameters.WorkArea.Height < Client.Height ? InternalWindowState.FullscreenFromMaximized : InternalWindowState.Maximized);
    }

    /// <summary>
    /// Fullscreen differs from Maximized here only by the brief Topmost raise. The Topmost flag is
    /// cleared at the end in every case, so the window is never left topmost.
    /// </summary>
    internal static Task ChangeWindowState(InternalWindowState newWindowState)
    {
        switch (newWindowState)
        {
            case InternalWindowState.FullscreenFromNormal:
            case InternalWindowState.FullscreenFromMaximized:
                Client.Topmost = true;
                Client.WindowState = WindowState.Maximized;
                Client.BorderThickness = new Thickness(0);
                break;
            case InternalWindowState.Maximized:
                Client.WindowState = WindowState.Maximized;
                Client.BorderThickness = new Thickness(0);
                break;
            case InternalWindowState.MinimizedFromNormal:
            case InternalWindowState.MinimizedFromMaximized:
            case InternalWindowState.MinimizedFromFullscreen:
                Client.WindowState = WindowState.Minimized;
                break;
            default:
                // Only Normal reaches this branch, so the cast gives WindowState.Normal and the
                // 4-pixel border returns.
                Client.WindowState = (WindowState)newWindowState;
                Client.BorderThickness = new Thickness(4);
                break;
        }

        _internalWindowState = newWindowState;
        Client.Topmost = false;
        return Task.CompletedTask;
    }

    /// <summary>
    /// Has no effect in minimized states.
    /// </summary>
    internal static async Task ToggleFullscreen()
    {
        switch (_internalWindowState)
        {
            case InternalWindowState.Normal:
            {
                _windowRestoreState = InternalWindowState.Normal;
                await ChangeWindowState(InternalWindowState.FullscreenFromNormal);
                break;
            }
            case InternalWindowState.Maximized:
            {
                _windowRestoreState = InternalWindowState.Maximized;
                // The window passes through Normal so that it leaves Maximized and then enters it
                // again, rather than being given the value it already has.
                await ChangeWindowState(InternalWindowState.Normal);
                await ChangeWindowState(InternalWindowState.FullscreenFromMaximized);
                break;
            }
            case InternalWindowState.FullscreenFromMaximized:
            {
                await ChangeWindowState(InternalWindowState.Normal);
                // Passes through Normal for the same reason, ending as plain Maximized with the
                // record cleared of fullscreen.
                await ChangeWindowState(InternalWindowState.Maximized);
                break;
            }
            case InternalWindowState.FullscreenFromNormal:
            {
                await ChangeWindowState(InternalWindowState.Normal);
                break;
            }
        }
    }

    /// <summary>
    /// Fullscreen states leave fullscreen; Normal and Maximized swap; minimized states are ignored.
    /// </summary>
    internal static async void ToggleWindowStateClick(object sender, RoutedEventArgs e)
    {
        if (_internalWindowState is InternalWindowState.FullscreenFromNormal or InternalWindowState.FullscreenFromMaximized)
        {
            await ToggleFullscreen();
            return;
        }

        switch (_internalWindowState)
        {
            case InternalWindowState.Normal:
            {
                await ChangeWindowState(InternalWindowState.Maximized);
                break;
            }
            case InternalWindowState.Maximized:
            {
                await ChangeWindowState(InternalWindowState.Normal);
                break;
            }
        }
    }

    /// <summary>
    /// The two plain states carry their origin in the minimized value. The fullscreen states store
    /// their origin in _windowRestoreState instead, because only one MinimizedFromFullscreen value
    /// exists.
    /// </summary>
    internal static async void MinimizeClick(object sender, RoutedEventArgs e)
    {
        switch (_internalWindowState)
        {
            case InternalWindowState.Normal:
            {
                await ChangeWindowState(InternalWindowState.MinimizedFromNormal);
                break;
            }
            case InternalWindowState.Maximized:
            {
                await ChangeWindowState(InternalWindowState.MinimizedFromMaximized);
                break;
            }
            case InternalWindowState.FullscreenFromNormal:
            {
                _windowRestoreState = InternalWindowState.Normal;
                await ChangeWindowState(InternalWindowState.MinimizedFromFullscreen);
                break;
            }
            case InternalWindowState.FullscreenFromMaximized:
            {
                _windowRestoreState = InternalWindowState.Maximized;
                await ChangeWindowState(InternalWindowState.MinimizedFromFullscreen);
                break;
            }
        }
    }

    /// <summary>
    /// A single press drags the window. A double-click acts like the maximize button. DragMove is
    /// safe to call here because this handler runs while the left button is down.
    /// </summary>
    internal static async void TopMenuMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (e.ClickCount != 2)
        {
            Client.DragMove();
            return;
        }
        
        if (_internalWindowState is InternalWindowState.FullscreenFromNormal or InternalWindowState.FullscreenFromMaximized)
        {
            await ToggleFullscreen();
            return;
        }

        switch (_internalWindowState)
        {
            case InternalWindowState.Normal:
            {
                await ChangeWindowState(InternalWindowState.Maximized);
                break;
            }
            case InternalWindowState.Maximized:
            {
                await ChangeWindowState(InternalWindowState.Normal);
                break;
            }
        }
    }

    internal static async void PriroLinClientLoaded(object sender, RoutedEventArgs e)
    {
        await HandleScreenSize();
    }

    /// <summary>
    /// Only the minimized states act here, restoring the state recorded before minimizing. For
    /// MinimizedFromFullscreen the stored origin is applied first, and ToggleFullscreen then
    /// re-enters the matching fullscreen state from it.
    /// </summary>
    internal static async void WindowStateChanged(object? sender, EventArgs e)
    {
        switch (_internalWindowState)
        {
            case InternalWindowState.MinimizedFromNormal:
            {
                await ChangeWindowState(InternalWindowState.Normal);
                break;
            }
            case InternalWindowState.MinimizedFromMaximized:
            {
                await ChangeWindowState(InternalWindowState.Maximized);
                break;
            }
            case InternalWindowState.MinimizedFromFullscreen:
            {
                switch (_windowRestoreState)
                {
                    case InternalWindowState.Normal:
                        await ChangeWindowState(InternalWindowState.Normal);
                        await ToggleFullscreen();
                        break;
                    case InternalWindowState.Maximized:
                        await ChangeWindowState(InternalWindowState.Maximized);
                        await ToggleFullscreen();
                        break;
                }

                break;
            }
        }
    }
}
