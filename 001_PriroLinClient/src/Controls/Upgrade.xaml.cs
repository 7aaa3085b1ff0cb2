/*
 * Window that shows an upgrade message with a link to the new client, owned by the application's
 * main window.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.Resources.Text;
using Website = PriroLin.Common.Website;

namespace PriroLin.Client.Controls;

internal sealed partial class Upgrade
{
    public Upgrade(VersionInfo versionInformation)
    {
        InitializeComponent();
        Owner = Application.Current.MainWindow;
        // If any version field cannot be read, or the location is not a valid absolute URI, all
        // three fields fall back to the website home address.
        try
        {
            Message.Text = versionInformation.Message;
            PathLink.NavigateUri = new Uri(versionInformation.UpgradeLocation);
            PathText.Text = versionInformation.UpgradeDisplayText;
        }
        catch
        {
            Message.Text = Strings.PleaseDownloadTheLatestClientFromTheWebsite;
            PathLink.NavigateUri = new Uri(Website.HomeWithTail);
            PathText.Text = Website.HomeWithTail;
        }
    }

    private void LinkPathRequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
    {
        UrlHelper.LaunchUrl(e.Uri.ToString(), true);
    }
}
