/*
 * Runs the galaxy loading sequence when the control is loaded. It points the client at a
 * per-galaxy folder and database, then asks the flight service to select the galaxy. A refusal
 * stops the sequence; otherwise the client's GalaxyData is built and the view moves to the galaxy
 * main menu. The order matters, because the star request depends on the local database and the
 * later steps use the GalaxyData built from the selection response.
 */
namespace PriroLin.Client.Controls.Menu;

using System;
using System.IO;
using System.Windows;

using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.FlightService;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Resources.Text;
using PriroLin.Common.StarData;

/// <summary>
/// Interaction logic for LoadingGalaxyData.xaml
/// </summary>
internal sealed partial class LoadingGalaxyData
{
    private readonly GalaxyInfo _galaxyInfo;

    public LoadingGalaxyData(GalaxyInfo galaxyInfo)
    {
        this.InitializeComponent();
        this._galaxyInfo = galaxyInfo;
    }

    #region interface for xaml

    private IPriroLinClient Client => this.GetParentClient();

    #region logic

    #endregion
    #endregion

    #region events
    private async void LoadingGalaxyDataLoaded(object sender, RoutedEventArgs e)
    {
        // With a global Id of 42 and galaxy 7 named Alpha, the data path becomes 42\7 - Alpha.
        this.Client.CurrentDataPath = Path.Combine(this.Client.ClientData.GlobalData.GlobalSelf.Id.ToString(), string.Format($"{this._galaxyInfo.Id} - {this._galaxyInfo.FullWarName}"));
        // Replace swaps the NoneSelected placeholder in the title for the war name; a title
        // without the placeholder is left unchanged.
        await this.Client.ChangeAppTitle(this.Client.Title.Replace(Strings.NoneSelected, this._galaxyInfo.FullWarName));
        // In the same example, the database file is galaxy_7_42.db inside that folder.
        string galaxyDatabase = Path.Combine(this.Client.CurrentDataPath, $"galaxy_{this._galaxyInfo.Id}_{this.Client.ClientData.GlobalData.GlobalSelf.Id}.db");
        await new LocalDataContext(galaxyDatabase).Initialize(this._galaxyInfo);

        StarList galaxyStars = new StarList(galaxyDatabase);
        // Stars are requested only when the stored count differs from NumberOfStars; for example,
        // 0 stored against 500 expected asks the service for StarData.
        bool needStars = galaxyStars.DatabaseStarCount != this._galaxyInfo.NumberOfStars;
        SelectGalaxyResultWrapper res = await this.Client.ClientData.FlightServiceClient.SelectGalaxy(this._galaxyInfo.Id, needStars);

        string error = string.Empty;
        // Only these four results become an error; any other result lets loading continue.
        switch (res.Result)
        {
            case SelectGalaxyResult.NotYetOpen:
                error = Strings.SelectGalaxyResult_NotYetOpen;
                break;
            case SelectGalaxyResult.InviteOnly:
                error = Strings.SelectGalaxyResult_InviteOnly;
                break;
            case SelectGalaxyResult.TemporarySuspension:
                error = Strings.SelectGalaxyResult_TemporarySuspension + " " + res.Reason;
                break;
            case SelectGalaxyResult.AccountDeactivated:
                error = Strings.SelectGalaxyResult_AccountDeactivated + " " + res.Reason;
                break;
        }

        // On a refusal the message is shown and the galaxy deselected, and the method returns
        // before any GalaxyData is built.
        if (!String.IsNullOrWhiteSpace(error))
        {
            SEMessageBox.Show(error);
            await this.Client.DeselectGalaxy(false);
            return;
        }

        if (!needStars)
        {
            await galaxyStars.LoadAllStars();
        }
        else
        {
            await galaxyStars.Add(res.StarData);
        }

        this.Client.ClientData.GalaxyData = new GalaxyData(this.Client.ClientData.FlightServiceClient,
            this._galaxyInfo, galaxyStars, galaxyDatabase, res);
        await this.Client.ReceiveBaseList(res.MyBasesSystemLibraries, res.MyBases, false);
        this.Client.ClientData.GalaxyData.UI = new Classes.GalaxyUI();
        await this.Client.UI.FlightCollection.UpdateComputerMenu(ComputerMenuItem.ScienceComputer);
        // The input box is cleared only when it was tagged with another galaxy; it is then tagged
        // with this Id, which GlobalMain checks before entering the radio room.
        if (this.Client.UI.InputBox.GalaxyId != this._galaxyInfo.Id)
        {
            await this.Client.UI.InputBox.Clear("CLS");
        }
        this.Client.UI.InputBox.GalaxyId = this._galaxyInfo.Id;
        await this.Client.ChangeState(this, ClientState.MenuGalaxyMain, string.Empty);
        await this.Client.UpdateNewMail();
    }
    #endregion
}
