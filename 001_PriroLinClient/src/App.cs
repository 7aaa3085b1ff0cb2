using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Velopack;

namespace PriroLin.Client;

public partial class App : System.Windows.Application
{
    /// <summary>
    /// Blocks until queued dispatcher work at higher priority than Background has run, letting the
    /// interface repaint during long work.
    /// </summary>
    public static void DoEvents() => Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(() => { }));

    [STAThread]
    private static void Main(string[] args)
    {
        // Velopack must run first: during install or update hooks it may handle the event and exit
        // before any window is created.
        VelopackApp.Build().Run();
        var obj = new App();
        obj.InitializeComponent();
        obj.Run();
    }

}

internal sealed class Settings : PriroLin.Common.Client.WPFClient.Settings;
