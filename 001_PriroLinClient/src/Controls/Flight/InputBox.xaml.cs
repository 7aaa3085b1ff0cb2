/*
 * Turns a line typed into the flight screen's input box, or a line handed in by other code, into
 * client-side work or a command sent to the server. ChatAction, kept in ChatActionButton's Uid,
 * holds the mode: "command", "hotkeys" or a single radio-channel letter. ChangeInputBoxFunction
 * keeps ChatAction in step with the ChatActionContent label, and ProcessCommand reads that label
 * to decide whether a line is a command or chat. ProcessCommand records the line in
 * _commandBuffer, splits colon-joined command lines, and runs a chain of prefix-matched local
 * commands that either answer and return or rewrite the line into a server order. Whatever remains
 * is then sent, with a channel prefix for chat. The key handler submits lines and walks
 * _commandBuffer through _commandBufferIndex, which every submission resets to -1.
 */
using PriroLin.Client.Classes;
using PriroLin.Client.Classes.Converters;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.Client.WPFClient;
using PriroLin.Common.FlightService;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.Resources.Text;
using PriroLin.Common.StarData;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PriroLin.Client.Controls.Flight;

public partial class InputBox : IInputBox
{
  /// <summary>
  /// These two strings are the only non-channel values ChatAction takes, and they double as the Tag
  /// of the matching context-menu items. Any other ChatAction value is one lowercase channel
  /// letter.
  /// </summary>
  private const string FunctionCommand = "command";
  private const string FunctionHotkeys = "hotkeys";

  /// <summary>
  /// The mode is stored on the button's Uid, so the control itself holds it. UpdateInputBox and
  /// ToggleInputMethod treat a one-character value as a channel letter, where 'a' is index 0.
  /// </summary>
  public string ChatAction
  {
    get => ChatActionButton.Uid;
    set => ChatActionButton.Uid = value;
  }

  /// <summary>
  /// Line history for Up/Down recall. ProcessCommand appends each submitted line unless addToBuffer
  /// is false, which is how the parts of a colon-split line stay out of it. The "+" and "-"
  /// shortcuts overwrite the newest entry, and Clear empties the list.
  /// </summary>
  private readonly List<string> _commandBuffer = new();
  /// <summary>
  /// -1 means the user is not browsing history. Any other value is the index of the entry currently
  /// shown in CommandInput.
  /// </summary>
  private int _commandBufferIndex = -1;
  /// <summary>
  /// Set by Clear from ClientData.SelectedGalaxyId.
  /// </summary>
  public int GalaxyId { get; set; }

  /// <summary>
  /// Resolved through GetParentClient on every access rather than cached, so each use reads the
  /// current client.
  /// </summary>
  private IPriroLinClient Client => this.GetParentClient();

  public InputBox()
  {
    InitializeComponent();
  }

  // Set the state of this input box based on the current state of the flight collection.
  public async Task UpdateInputBox()
  {
    // Global radio room shows only Exit, galaxy radio room shows both TakeFlight and Exit, and any
    // other state hides both buttons.
    switch (Client.ClientData.State)
    {
        case ClientState.GlobalRadioRoom:
          await ToggleRadioRoomButtons(false, true);
          break;
        case ClientState.GalaxyRadioRoom:
          await ToggleRadioRoomButtons(true, true);
          break;
        default:
          await ToggleRadioRoomButtons(false, false);
          break;
      }

      // Update the radio button
      if (ChatAction.Length != 1) return;
      var chatAction = ChatAction[0];
      ChatActionContent.Text = $"{chatAction.ToString().ToUpper()}:{(Client.ClientData.GeneralState == ClientGeneralState.Global ? Client.ClientData.GlobalData.GlobalSelf.GlobalRadioChannels[chatAction - 'a'] : Client.ClientData.GalaxyData.PlayerStatusSelf.Radio[chatAction - 'a'])}";
  }

  public Task UpdateFocus()
  {
    // FlightCollection is made focusable before Focus, because WPF ignores Focus on a
    // non-focusable element.
    if (Client.UI?.FlightCollection != null && Client.UI.FlightCollection.IsFocused == false)
    {
      Client.UI.FlightCollection.Focusable = true;
      ((UIElement)Client.UI.FlightCollection).Focus();
    }

    // In hotkeys mode ChangeInputBoxFunction has set CommandInput.Focusable to false, so this call
    // has no effect and keyboard focus stays on FlightCollection. In every other mode focus ends
    // in the text box.
    CommandInput.Focus();
    return Task.CompletedTask;
  }

  /// <summary>
  /// Plain submissions are not forced into command mode and are always recorded in the history.
  /// </summary>
  public Task ProcessCommand(string command, bool passToInfoBox, bool clearInput)
  {
    return ProcessCommand(command, passToInfoBox, clearInput, false);
  }

  /// <summary>
  /// Steps run in a fixed order: record, slash handling, colon split, input clearing, local
  /// commands, then the server send. Some local handlers answer and return. Others (RET, SPI, SUN,
  /// MIS/SAL, TAR, TOR and similar) only rewrite command and fall through the later checks to the
  /// send at the end. All work is done synchronously, and each path returns Task.CompletedTask.
  /// </summary>
  public Task ProcessCommand(string command, bool passToInfoBox, bool clearInput, bool forceAsCommand, bool addToBuffer = true)
  {
    // Return if no commands were issued
    if (command.Length == 0) return Task.CompletedTask;

    // Add the command to the buffer
    if (addToBuffer) _commandBuffer.Add(command);

    // Reset the command buffer index
    _commandBufferIndex = -1;

    // Do we start with a "/", if so forget about any ";" handling
    if (command.StartsWith("/"))
    {
      // TrimStart removes every leading slash, so "//NAV 5" becomes "NAV 5".
      command = command.TrimStart('/');
      forceAsCommand = true;
    }

    // In the Command and Hotkeys modes every line is treated as a command, so no channel prefix
    // can be added later.
    if (ChatActionContent.Text == Strings.Command || ChatActionContent.Text == Strings.Hotkeys)
      forceAsCommand = true;

    // Check for ":" and split it up if necessary.
    if (forceAsCommand && command.Length > 3 && command.Contains(':') && command[1] != '/' && !command.StartsWithCaseInsensitive("sen"))
    {
      foreach (var separate in command.Split(':'))
      {
        var sep = separate;

        // If the command is blank, run "DLY" in place of it
        if (string.IsNullOrWhiteSpace(sep))
          sep = "DLY";

        // Each part is processed as a forced command with addToBuffer false, so only the whole
        // line appears in the history. Parts hold no ':' after the split, so they cannot split
        // again. Parts never echo themselves to the info box.
        ProcessCommand(sep, false, clearInput, true, false);
      }
      // The whole line is echoed once, after all its parts have run.
      if (passToInfoBox) Client.UI.FlightCollection.UpdateInfo(command, SEColors.LightBlue);
      return Task.CompletedTask;
    }

    // Input is cleared before any local command runs, so it is empty even when the command only
    // prints an error.
    if (clearInput) CommandInput.Text = string.Empty;

    // First check for local commands
    if (ChatActionContent.Text == Strings.Command || Keyboard.Modifiers == ModifierKeys.Control || forceAsCommand)
    {
      // Bandwidth
      if (command.StartsWithCaseInsensitive("BW") || command.StartsWithCaseInsensitive("BAN"))
      {
        // The command is echoed in LightBlue, then the session byte counters are printed with
        // thousands separators.
        Client.AddInfoText(command, SEColors.LightBlue);
        Client.AddInfoText($"Bandwidth: Bytes Received: {Client.ClientData.FlightServiceClient.BytesReceived:#,##0} - Bytes Sent: {Client.ClientData.FlightServiceClient.BytesSent:#,##0}");
        return Task.CompletedTask;
      }
      if (command.StartsWithCaseInsensitive("CAL"))
      {
        Client.AddInfoText(command, SEColors.LightBlue);
        // The expression is everything after the first space. With no space, IndexOf gives -1, so
        // the slice starts at 0 and the whole command, "CAL" included, is parsed and reported as
        // unparsable. "CAL 2*(3+4)" computes "2*(3+4)" with the DataTable expression engine and
        // prints "CALC: 14".
        var mathString = command[(command.IndexOf(' ') + 1)..];
        try
        {
          using var dt = new DataTable();
          var result = dt.Compute(mathString, null);
          Client.AddInfoText($"CALC: {result}");
        }
        catch
        {
          // Any exception from Compute ends up here, so a bad expression only prints a message.
          Client.AddInfoText("CALC: Unable to parse " + mathString);
        }
        return Task.CompletedTask;
      }
      if (command.StartsWithCaseInsensitive("CLS"))
      {
        // The text after "CLS" chooses what to clear. Clear documents the accepted words.
        Clear(command);
        return Task.CompletedTask;
      }
      if (command.StartsWithCaseInsensitive("DEBUG"))
      {
        Client.AddInfoText(command, SEColors.LightBlue);
        // Flips the debug flag. The only feedback is the echoed command.
        Client.ClientData.Debug = !Client.ClientData.Debug;
        return Task.CompletedTask;
      }
      if (command.StartsWithCaseInsensitive("DIS") || command.StartsWithCaseInsensitive("RAN"))
      {
        // Make sure we're not in the global radio room.
        if (Client.ClientData.State < ClientState.GalaxyRadioRoom)
        {
          Client.AddInfoText("DIS: Not available from Global Radio Room.", SEColors.Red);
          return Task.CompletedTask;
        }

        // Make sure we have a target
        if (!command.Contains(' '))
        {
          Client.AddInfoText("DIS: You must supply a target to find a distance.");
          return Task.CompletedTask;
        }

        // Make sure we can find our current location
        if (Client.ClientData.GalaxyData.PlayerStatusSelf is { X: < 0, Y: < 0, InHyperspace: true, InOrbit: false } && !command.Contains(','))
        {
          Client.AddInfoText("DIS: Your current ship location is unknown.");
          return Task.CompletedTask;
        }

        // Only the second space-separated token is used. "DIS 12,40 x" gives ["12", "40"].
        var stars = command.Split(' ')[1].Split(',');

        // Are we trying to get distance between two stars
        if (stars.Length > 1)
        {
          // Both values must parse as integers. Any third comma-separated value is ignored.
          if (!int.TryParse(stars[0], out var star1)
              || !int.TryParse(stars[1], out var star2))
          {
            Client.AddInfoText("DIS: Invalid input.");
            return Task.CompletedTask;
          }
          // Valid star numbers run from 1 to the galaxy's NumberOfStars. The same range is checked
          // before every Stars lookup in this block.
          if (star1 is < 1 || star1 > Client.ClientData.GalaxyData.SelectedGalaxy.NumberOfStars)
          {
            Client.AddInfoText($"DIS: Star {star1} does not exist in this galaxy.");
            return Task.CompletedTask;
          }
          if (star2 is < 1 || star2 > Client.ClientData.GalaxyData.SelectedGalaxy.NumberOfStars)
          {
            Client.AddInfoText($"DIS: Star {star2} does not exist in this galaxy.");
            return Task.CompletedTask;
          }

          // The distance is taken between the two stars' X/Y coordinates and printed with up to
          // two decimals in light-years.
          var star1Star = Client.ClientData.GalaxyData.GalaxyStars!.Stars[star1];
          var star2Star = Client.ClientData.GalaxyData.GalaxyStars.Stars[star2];

          Client.AddInfoText($"The distance from star {star1} to star {star2} is {SEMath.CalcDistance(star1Star.X, star1Star.Y, star2Star.X, star2Star.Y):#,##0.##} {Strings.Unit_LY}");
          return Task.CompletedTask;
        }

        // Get the distance to a single star.
        var isStar = int.TryParse(stars[0], out var star);
        var isPlanet = char.TryParse(stars[0].ToLower(), out var planetLetter);

        // Is it a star
        if (isStar)
        {
          // Look for the entered star
          if (star is < 1 || star > Client.ClientData.GalaxyData.SelectedGalaxy.NumberOfStars)
          {
            Client.AddInfoText($"DIS: Star {star} does not exist in this galaxy.");
            return Task.CompletedTask;
          }

          // In hyperspace the distance and heading start from the ship's own X/Y. The heading
          // comes from PointToGradian on the target-minus-ship offset.
          if(Client.ClientData.GalaxyData.PlayerStatusSelf.InHyperspace)
          {
            var searchStar = Client.ClientData.GalaxyData.GalaxyStars!.Stars[star];

            Client.AddInfoText($"The distance to star {star} is {SEMath.CalcDistance(Client.ClientData.GalaxyData.PlayerStatusSelf.X, Client.ClientData.GalaxyData.PlayerStatusSelf.Y, searchStar.X, searchStar.Y):#,##0.##} {Strings.Unit_LY} at heading {SEMath.PointToGradian(searchStar.X - Client.ClientData.GalaxyData.PlayerStatusSelf.X, searchStar.Y - Client.ClientData.GalaxyData.PlayerStatusSelf.Y):#.##}.");
            return Task.CompletedTask;
          }

          // Since we are not in hyperspace, get the star we are currently located in.
          var currentStar = Client.ClientData.GalaxyData.GalaxyStars!.Stars[Client.ClientData.GalaxyData.PlayerStatusSelf.InStar];
          var destinationStar = Client.ClientData.GalaxyData.GalaxyStars.Stars[star];
          Client.AddInfoText($"The distance to star {star} is {SEMath.CalcDistance(currentStar.X, currentStar.Y, destinationStar.X, destinationStar.Y):#,##0.##} {Strings.Unit_LY} at heading {SEMath.PointToGradian(destinationStar.X - currentStar.X, destinationStar.Y - currentStar.Y):#.##}.");
          return Task.CompletedTask;
        }

        // Is it a planet
        if (isPlanet)
        {
          // Since we are not in a system, then we cannot take a distance from a star to a planet.
          if (Client.ClientData.GalaxyData.PlayerStatusSelf.InHyperspace)
          {
            Client.AddInfoText("DIS: You must be in a star system to measure distance to a planet.");
            return Task.CompletedTask;
          }

          // The letter must belong to a planet of CurrentStar. Planet letters are compared through
          // ToPlanetLetterChar against the lowercased input.
          if(Client.ClientData.GalaxyData.CurrentStar != null && Client.ClientData.GalaxyData.CurrentStar.Planets.Any(p => p.PlanetLetter.ToPlanetLetterChar() == planetLetter))
          {
            // Get the SEPoint the planet will be in at this time.
            if (!Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit)
            {
              var distPlanetPoint = PlanetRotation.GetPlanetPosition(Client.ClientData.GalaxyData.SelectedGalaxy.FlightStart, Client.ClientData.ServerTimeOffset, Client.ClientData.GalaxyData.CurrentStar.Planets.First(p => p.PlanetLetter.ToPlanetLetterChar() == planetLetter), Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter);
              Client.AddInfoText($"The distance to planet {planetLetter} is {SEMath.CalcDistance(Client.ClientData.GalaxyData.PlayerStatusSelf.X, Client.ClientData.GalaxyData.PlayerStatusSelf.Y, distPlanetPoint.X, distPlanetPoint.Y):#,##0.##} {Strings.Unit_AU} at heading {SEMath.PointToGradian(distPlanetPoint.X - Client.ClientData.GalaxyData.PlayerStatusSelf.X, distPlanetPoint.Y - Client.ClientData.GalaxyData.PlayerStatusSelf.Y):#.##}.");
              return Task.CompletedTask;
            }

            // When orbiting, both ends are planet positions computed for the same moment: the
            // planet named by OnPlanet and the target.
            var currentPlanetPoint = PlanetRotation.GetPlanetPosition(Client.ClientData.GalaxyData.SelectedGalaxy.FlightStart, Client.ClientData.ServerTimeOffset, Client.ClientData.GalaxyData.CurrentStar!.Planets.First(p => p.PlanetLetter.ToPlanetLetterChar() == Client.ClientData.GalaxyData.PlayerStatusSelf.OnPlanet), Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter);
            var targetPlanetPoint = PlanetRotation.GetPlanetPosition(Client.ClientData.GalaxyData.SelectedGalaxy.FlightStart, Client.ClientData.ServerTimeOffset, Client.ClientData.GalaxyData.CurrentStar.Planets.First(p => p.PlanetLetter.ToPlanetLetterChar() == planetLetter), Client.ClientData.GalaxyData.SelectedGalaxy.StarspaceCenter);
            Client.AddInfoText($"The distance to planet {planetLetter} is {SEMath.CalcDistance(currentPlanetPoint.X, currentPlanetPoint.Y, targetPlanetPoint.X, targetPlanetPoint.Y):#,##0.##} {Strings.Unit_AU} at heading {SEMath.PointToGradian((targetPlanetPoint.X - currentPlanetPoint.X), (targetPlanetPoint.Y - currentPlanetPoint.Y)):#.##}.");
            return Task.CompletedTask;
          }

          Client.AddInfoText($"DIS: Planet {planetLetter} does not exist in this star system.");
          return Task.CompletedTask;
        }

        // Reached when the argument is neither a number nor a single character, for example "DIS
        // abc".
        Client.AddInfoText("DIS: Unable to find " + stars[0] + ".");
        return Task.CompletedTask;
      }
      if (command.StartsWithCaseInsensitive("HEL"))
      {
        Client.AddInfoText(command, SEColors.LightBlue);
        // The help text prints only with no argument or with an argument starting "FUL". Lines are
        // gated by state: galaxy commands above GlobalRadioRoom, flight-only commands above
        // GalaxyRadioRoom. In every case the command still goes to the server as well.
        if (command.Split(' ').Length == 1 || command.ToUpper().Split(' ')[1].StartsWith("FUL"))
        {
          var s = new StringBuilder();
          s.AppendLine("Client implemented commands:");
          s.AppendLine("BW - See BANdwidth.");
          s.AppendLine("BANdwidth - List bandwidth used in current session.");
          s.AppendLine("CAL - Perform a calculation.");
          s.AppendLine("CLS [cha/inf/buf/all] - Clear screen buffers (no specification clears all).");
          s.AppendLine("DEBUG - Toggle Debug info on/off.");
          if (Client.ClientData.State > ClientState.GlobalRadioRoom)
          {
            s.AppendLine("DIS <star> - Find the distance from current location to specified star.");
            s.AppendLine("DIS <star>,<star> - Find the distance between two specified stars.");
            s.AppendLine("DIS <planet> - Find the distance from current location to a planet.");
            s.AppendLine("ENV [<star>[.<planet>]] - System/Planet environment information.");
            s.AppendLine("GAL - Show galaxy info and rules.");
            s.AppendLine("GEO - See ENV.");
          }
          s.AppendLine("INF - Show your current ship status.");
          if (Client.ClientData.State > ClientState.GlobalRadioRoom)
          {
            s.AppendLine("LIB [<star>[.<planet>]] - System/Planet library information.");
          }
          s.AppendLine("MAP - Open galaxy map.");
          if (Client.ClientData.State > ClientState.GlobalRadioRoom)
          {
            s.AppendLine("MEN [menu] - Open a new menu window.");
            s.AppendLine("MEN - [menu] options: main, pm, scores, messages.");
          }
          s.AppendLine("NOT <note to add> - Add a new line to the end of your galaxy notes.");
          if (Client.ClientData.State > ClientState.GalaxyRadioRoom)
          {
            s.AppendLine("POP - Move to ship to hyper and back into the current system.");
            s.AppendLine("PRO ENV - Show environment information of star probe is in.");
            s.AppendLine("PRO LIB - Show library of star probe is in.");
          }
          s.AppendLine("PROV [#] - Opens current or requested province map.");
          s.AppendLine("RED - Redraw screen.");
          if (Client.ClientData.State > ClientState.GlobalRadioRoom)
          {
            s.AppendLine("RET - Return to the last star or planet you were in.  From hyperspace will return to the last star, from starspace will return to the last planet.");
            s.AppendLine("RUL - See GAL.");
            s.AppendLine("SPI [left/right[,speed]] - Spin your ship in hyperspace.");
          }
          s.AppendLine("STA - Show your current ship status.");
          if (Client.ClientData.State > ClientState.GalaxyRadioRoom)
          {
            s.AppendLine("SUN - Sundive to the current star.");
          }
          Client.AddInfoText(s.ToString(), SEColors.AntiqueWhite);
        }
        // Only in Flight is the right panel told to show help as well.
        if (Client.ClientData.State == ClientState.Flight)
          Client.UpdateRightPanel(new object[] { "HEL" });
        // This sends straight through FlightServiceClient rather than through the send at the end
        // of this method, so no channel prefix is added.
        Client.ClientData.FlightServiceClient.SendCommandToServer(command);
        return Task.CompletedTask;
      }
      if (command.StartsWithCaseInsensitive("HIS"))
      {
        // The target is the second token. With none, in Flight or later while orbiting, it
        // defaults to the orbited planet. For example, InStar 42 and OnPlanet 'c' give "42.c",
        // where OnPlanet holds a character code.
        var item = command.Contains(' ') ? command.Split(' ')[1] : string.Empty;

        if (!command.Contains(' ') && Client.ClientData.State >= ClientState.Flight && Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit)
          item = $"{Client.ClientData.GalaxyData.PlayerStatusSelf.InStar}.{(char)Client.ClientData.GalaxyData.PlayerStatusSelf.OnPlanet}";

        if (item.Length == 0)
        {
          Client.AddInfoText("HIS: You must supply a planet to view history of.");
          return Task.CompletedTask;
        }

        // In starspace any item without a dot gets the current star in front, so "b" in star 42
        // becomes "42.b".
        if (!item.Contains('.') && Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
          item = $"{Client.ClientData.GalaxyData.PlayerStatusSelf.InStar}.{item}";

        // The right panel receives the survey library list together with the item text to look up.
        Client.UpdateRightPanel([Client.ClientData.GalaxyData.SurveyLibraryList!, item]);
        return Task.CompletedTask;
      }
      if (command.StartsWithCaseInsensitive("LAYOUT "))
      {
        // Only "1" selects Original; any other value selects Widescreen. The layout is saved before it is
        // applied.
        Settings.Preferences.Layout = command.Split(' ')[1] == "1" ? DisplayLayout.Original : DisplayLayout.Widescreen;
        Settings.Save();
        Client.UpdateUILayout(true);
        return Task.CompletedTask;
      }
      // Matches LIB, ENV and GEO, and also any PRO line containing " LIB", " ENV" or " GEO"
      // (case-insensitive), which asks about the star the player's probe is in.
      if (command.StartsWithCaseInsensitive("LIB") || command.StartsWithCaseInsensitive("ENV") || command.StartsWithCaseInsensitive("GEO") || (command.StartsWithCaseInsensitive("PRO") && (command.ContainsCaseInsensitive(" LIB") || command.ContainsCaseInsensitive(" ENV") || command.ContainsCaseInsensitive(" GEO"))))
      {
        Client.AddInfoText(command, SEColors.LightBlue);
        if (command.StartsWithCaseInsensitive("pro"))
        {
          // The probe is the entry in PlayerStatusOthers that shares the player's Id and whose
          // ship configuration is the galaxy ship with short name "PRO". SingleOrDefault gives
          // null when there is none.
          var probe = Client.ClientData.GalaxyData.PlayerStatusOthers.Values.SingleOrDefault(pso => pso.Id == Client.ClientData.GalaxyData.PlayerStatusSelf.Id && pso.ShipConfigurationId == Client.ClientData.GalaxyData.GalaxyShips.Single(gs => gs.ShortName == "PRO").Id);
          if(probe == null)
          {
            Client.AddInfoText("You have no active probe to view a library with.");
            return Task.CompletedTask;
          }
          if(probe.InHyperspace)
          {
            Client.AddInfoText("Your probe is not currently in a star system.");
            return Task.CompletedTask;
          }

          // The probe line is rewritten into an ordinary LIB or ENV query on the probe's star.
          // Text after a comma becomes the planet, so "PRO LIB,b" with the probe in star 17
          // becomes "LIB 17.b". GEO maps to ENV.
          var liborenv = command.ContainsCaseInsensitive("lib") ? "LIB" : "ENV";
          command = command.Contains(',')
            ? $"{liborenv} {probe.InStar}.{command[(command.IndexOf(',') + 1)..]}"
            : $"{liborenv} {probe.InStar}";
        }
        // Anything not starting with "lib" is treated as ENV, so GEO and ENV behave identically
        // from here on.
        var cmd = command.StartsWithCaseInsensitive("lib") ? "LIB" : "ENV";

        // Make sure we're not in the global radio room.
        if (Client.ClientData.State < ClientState.GalaxyRadioRoom)
        {
          Client.AddInfoText(cmd + ": Not available from Global Radio Room.", SEColors.Red);
          return Task.CompletedTask;
        }
  
        // The query is the second token. Without one it defaults to the player's location: "42" in
        // starspace, or "42.c" when also orbiting planet 'c'. In hyperspace with no argument it
        // stays empty and ends in "A target must be specified."
        var libQuery = string.Empty;
        if (command.Contains(' '))
        {
          libQuery = command.Split(' ')[1];
        }
        else if (libQuery.Length == 0)
        {
          if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
          {
            libQuery = $"{Client.ClientData.GalaxyData.PlayerStatusSelf.InStar}";
          }
          if (Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit)
          {
            libQuery += $".{(char)Client.ClientData.GalaxyData.PlayerStatusSelf.OnPlanet}";
          }
        }

        PlanetStat? planet = null;
        SystemLibrary? system = null;
        // The "star.planet" form looks up the star's system library and then the planet by letter.
        // A failed parse leaves star 0 or a null char, and those go into the lookups as they are.
        if (libQuery.Contains('.'))
        {
          _ = int.TryParse(libQuery.Split('.')[0], out var star);
          _ = char.TryParse((libQuery.Split('.')[1]).ToLower(), out var planetLetter);

          // Try to get the system library.
          Client.ClientData.GalaxyData.SystemLibraryList.SystemLibraries.TryGetValue(star, out system);
          if (system != null)
          {
            // Get the planet
            planet = system.Planets.FirstOrDefault(pls => pls.PlanetLetter.ToPlanetLetterChar() == planetLetter);
            if (planet != null)
            {
              // ENV shows the planet's stats in the right panel. LIB prints one line where the
              // "0.00%" format multiplies by 100, so a rating of 0.8 shows as "80.00%".
              if (cmd == "ENV")
              {
                Client.UpdateRightPanel([planet]);
              }
              else
              {
                Client.AddInfoText($"{planet.PlanetId} Hab: {planet.HabitabilityRating:0.00%} Met: {planet.MetalRating:0.00%}", SEColors.Yellow);
              }
              return Task.CompletedTask;
            }
          }
        }
        else if ((libQuery.Length == 1) && !Int32.TryParse(libQuery, out var sys))
        {
          char.TryParse(libQuery.ToLower(), out var planetLetter);

          // Try to get the system library.
          Client.ClientData.GalaxyData.SystemLibraryList.SystemLibraries.TryGetValue(Client.ClientData.GalaxyData.PlayerStatusSelf.InStar, out system);
          if (system != null)
          {
            // Get the planet
            planet = system.Planets.FirstOrDefault(pls => pls.PlanetLetter.ToPlanetLetterChar() == planetLetter);
            if (planet != null)
            {
              if (cmd == "ENV")
              {
                Client.UpdateRightPanel([planet]);
              }
              else
              {
                Client.AddInfoText($"{planet.PlanetId} Hab: {planet.HabitabilityRating:0.00%} Met: {planet.MetalRating:0.00%}", SEColors.Yellow);
              }
              return Task.CompletedTask;
            }
          }
        }
        else if (Int32.TryParse(libQuery, out var planetSystem))
        {
          Int32.TryParse(libQuery, out var planetSys);

          Client.ClientData.GalaxyData.SystemLibraryList.SystemLibraries.TryGetValue(planetSys, out system);
          if (system != null)
          {
            if (cmd == "ENV")
            {
              Client.UpdateRightPanel([system]);
            }
            else
            {
              foreach (var pls in system.Planets)
              {
                Client.AddInfoText($"{pls.PlanetId} Hab: {pls.HabitabilityRating:0.00%} Met: {pls.MetalRating:0.00%}", SEColors.Yellow);
              }
            }
            return Task.CompletedTask;
          }
        }

        // Found lookups have already returned, so reaching here with a system means its planet
        // letter did not match. Without a system, the message depends on whether any query text
        // was given.
        if (system != null && libQuery.Length > 0)
        {
          Client.AddInfoText(cmd + ": " + libQuery + " is not a valid planet.", SEColors.Yellow);
        }

        if (system == null && libQuery.Length > 0)
        {
          Client.AddInfoText(cmd + ": " + libQuery + " does not exist in system library.", SEColors.Yellow);
        }
        else if (system == null && libQuery.Length == 0)
        {
          Client.AddInfoText(cmd + ": A target must be specified.", SEColors.Yellow);
        }
        
        return Task.CompletedTask;
      }
      if (command.StartsWithCaseInsensitive("map"))
      {
        // Make sure we're not in the global radio room.
        if (Client.ClientData.State < ClientState.GalaxyRadioRoom)
        {
          Client.AddInfoText("MAP: Not available from Global Radio Room.", SEColors.Red);
          return Task.CompletedTask;
        }
        
        Client.ClientData.GalaxyData.UI.GalaxyMap.ShowGalaxyMap();
        return Task.CompletedTask;
      }
      if (command.StartsWithCaseInsensitive("men"))
      {
        // Make sure we're not in the global radio room.
        if (Client.ClientData.State < ClientState.GalaxyRadioRoom)
        {
          Client.AddInfoText("MENU: Not available from Global Radio Room.", SEColors.Red);
          return Task.CompletedTask;
        }
        
        // The default is the galaxy main menu. The second token's prefix chooses another:
        // "pm"/"pla", "tea"/"sco", or "mes"/"msg". Anything else keeps the default.
        var commandParts = command.Split(' ');
        var menu = MainMenu.GalaxyMain;
        if (commandParts.Length > 1)
        {
          var nextCommand = commandParts[1].ToLower();
          if (nextCommand.StartsWith("pm") || nextCommand.StartsWith("pla"))
            menu = MainMenu.PlanetaryManagement;
          else
          {
            if (nextCommand.StartsWith("tea") || nextCommand.StartsWith("sco"))
              menu = MainMenu.TeamsAndScores;
            else
            {
              if (nextCommand.StartsWith("mes") || nextCommand.StartsWith("msg"))
                menu = MainMenu.MessageCenter;
            }
          }
        }
        Client.ClientData.GalaxyData.UI.MenusWindow.ShowMenu(menu);
        return Task.CompletedTask;
      }
      if (command.StartsWithCaseInsensitive("mis") || command.StartsWithCaseInsensitive("sal"))
      {
        // MIS and SAL never return here. Whether or not the target is filled in, the line
        // continues to the server send.
        var firstCommands = command.Split(' ');
        if (Client.ClientData.State < ClientState.GalaxyRadioRoom)
        {
          Client.AddInfoText($"{firstCommands[0].ToUpper()}: Not available from Global Radio Room.", SEColors.Red);
          return Task.CompletedTask;
        }

        // Check if we have a target selected.
        var checkTargetPrevious = false;
        var checkTargetOne = false;
        // The two flags mean the comma-split argument has a non-empty first or second part. An
        // argument without a comma sets neither, so "MIS 12" is sent unchanged.
        if (firstCommands.Length > 1)
        {
          var s = firstCommands[1].Split(',');
          if (s.Length > 1)
          {
            if (!string.IsNullOrWhiteSpace(s[0]))
              checkTargetPrevious = true;
          }
          if (s.Length > 1)
          {
            if (!string.IsNullOrWhiteSpace(s[1]))
              checkTargetOne = true;
          }
        }

        // A rewrite happens only for a bare command, or when the first part is empty and the
        // second is not. "MIS 12,5" is left alone.
        if (firstCommands.Length == 1 || (!checkTargetPrevious && checkTargetOne))
        {
          if (Client.ClientData.GalaxyData.SelectedShip == null)
          {
            // The command matched a three-letter prefix, so the slice is safe and always shows the
            // first three letters, such as "MIS".
            Client.AddInfoText($"{firstCommands[0].ToUpper()[..3]}: You must select a ship to launch missiles at.", SEColors.Yellow);
            return Task.CompletedTask;
          }
          var assembledCmd = string.Empty;
          // Missiles get "-", probes "+", and any other class no prefix. These are the same
          // qualifiers the TAR command parses.
          switch(Client.ClientData.GalaxyData.SelectedShip.Class)
          {
            case ShipBaselineClass.Missile:
              assembledCmd = "-";
              break;
            case ShipBaselineClass.Probe:
              assembledCmd = "+";
              break;
          }
          // The argument keeps its leading comma, so "MIS ,5" with a selected probe 12 becomes
          // "MIS +12,5", as SelectedShip.ToStringShort names targets. A missile gets "-" and a
          // ship no prefix.
          command = $"{firstCommands[0]} {assembledCmd}{Client.ClientData.GalaxyData.SelectedShip.Id}{(checkTargetOne ? firstCommands[1] : string.Empty)}";
        }
      }
      if (command.StartsWithCaseInsensitive("not"))
      {
        // Make sure we're not in the global radio room.
        if (Client.ClientData.State < ClientState.GalaxyRadioRoom)
        {
          Client.AddInfoText("NOTE: Not available from Global Radio Room.", SEColors.Red);
          return Task.CompletedTask;
        }

        // Add note.
        if (command.Contains(' '))
        {
          // The note text is sliced from the first space inclusive, so "NOT fuel low" adds " fuel
          // low" with its leading space.
          Client.ClientData.GalaxyData.UI.GalaxyNotes.AddNote(command[command.IndexOf(' ')..], true);
          Client.AddInfoText("Note successfully added.", SEColors.LawnGreen);
        }
        else
        {
          Client.AddInfoText("No note to add.", SEColors.Yellow);
        }
        return Task.CompletedTask;
      }
      // POP needs to be in a star's starspace and not in orbit.
      if (command.StartsWithCaseInsensitive("pop"))
      {
        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace && !Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit)
        {
          // Pops out by warping then navigating back into the same star, as two colon-separated
          // orders; forced as a command, as only a command is split at the colon.
          ProcessCommand("WAR:NAV " + Client.ClientData.GalaxyData.PlayerStatusSelf.InStar, false, true, true);
        }
        else
        {
          // The message names which condition failed: in orbit, or not in a star.
          Client.AddInfoText(Client.ClientData.GalaxyData.PlayerStatusSelf.InOrbit ? "POP: Unable to pop when orbiting a planet." : "POP: You are not in a star, unable to pop", SEColors.Yellow);
        }
        return Task.CompletedTask;
      }
      if (command.StartsWithCaseInsensitive("prov"))
      {
        // Make sure we're not in the global radio room.
        if (Client.ClientData.State < ClientState.GalaxyRadioRoom)
        {
          Client.AddInfoText("PROV: Not available from Global Radio Room.", SEColors.Red);
          return Task.CompletedTask;
        }

        // A valid province number runs from 1 to ProvinceBase squared, so a base of 4 allows 1 to
        // 16. An unparsable or out-of-range number falls back to showing the current province map.
        if (command.Split(' ').Length > 1)
        {
          int.TryParse(command.Split(' ')[1], out var provinceNo);
          if (provinceNo >= 1 && provinceNo <= Math.Pow(Client.ClientData.GalaxyData.SelectedGalaxy.ProvinceBase, 2))
          {
            Client.ClientData.GalaxyData.UI.ProvinceMap.ChangeToProv(provinceNo);
            return Task.CompletedTask;
          }
        }
        Client.ClientData.GalaxyData.UI.ProvinceMap.ShowProvinceMap();
        return Task.CompletedTask;
      }
      if (command.StartsWithCaseInsensitive("red"))
      {
        // Redraws the flight view and refreshes the right panel's list of visible ships. Nothing
        // is sent.
        Client.UI.FlightCollection.FlightView.ForceRedraw();
        Client.UI.FlightCollection.RightPanel.UpdateRightPanelVisibleShips();
        return Task.CompletedTask;
      }
      if (command.StartsWithCaseInsensitive("ret"))
      {
        // In hyperspace the rewrite returns to the last star ("NAV 17"). In starspace it returns
        // to the last planet when LastPlanetLetter is at least 'a' (97), for example "NAV c". The
        // rewritten line then falls through to the server send.
        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InHyperspace && Client.ClientData.GalaxyData.LastStarNumber > 0)
        {
          command = $"NAV {Client.ClientData.GalaxyData.LastStarNumber}";
        }
        else if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace && Client.ClientData.GalaxyData.LastPlanetLetter >= 97)
        {
          command = $"NAV {(char)Client.ClientData.GalaxyData.LastPlanetLetter}";
        }
        else
        {
          Client.AddInfoText("RET: No known last location.  Please provide a specific navigation command.", SEColors.Yellow);
          return Task.CompletedTask;
        }
      }
      if (command.StartsWithCaseInsensitive("rul") || command.StartsWithCaseInsensitive("gal"))
      {
        // The echo happens before the room check. GAL shares this block and also reports itself as
        // "RUL" when refused.
        Client.AddInfoText(command, SEColors.LightBlue);
        // Make sure we're not in the global radio room.
        if (Client.ClientData.State == ClientState.GlobalRadioRoom)
        {
          Client.AddInfoText("RUL: Not available from Global Radio Room.", SEColors.Red);
          return Task.CompletedTask;
        }

        Client.UpdateRightPanel([Client.ClientData.GalaxyData.SelectedGalaxy]);
        return Task.CompletedTask;
      }
      if (command.StartsWithCaseInsensitive("spi"))
      {
        // SPI becomes a WAR order. "SPI" gives "WAR 999,5", and "SPI left,10" gives "WAR -999,10".
        // Any direction word starting with "-" also means left, an unrecognized word keeps right,
        // and an unparsable speed keeps 5.
        var spinCommands = command.Split(' ');
        var spinDirection = "999"; // Right by default
        var spinRate = 5f; // 5 degrees per second by default
        if (spinCommands.Length > 1)
        {
          var dirAndSpeed = spinCommands[1].Split(',');

          if (!string.IsNullOrWhiteSpace(dirAndSpeed[0]))
          {
            var direction = dirAndSpeed[0].ToLower();
            if (direction is "counterclockwise" or "counter-clockwise" or "ccw" or "left")
              spinDirection = "-999";
            if (dirAndSpeed[0].StartsWithCaseInsensitive("-"))
              spinDirection = "-999";
          }
          if (dirAndSpeed.Length > 1 && float.TryParse(dirAndSpeed[1], out var rate))
            spinRate = rate;
        }

        command = $"WAR {spinDirection},{spinRate}";
      }
      if (command.StartsWithCaseInsensitive("sta") || command.StartsWithCaseInsensitive("inf"))
      {
        Client.AddInfoText(command, SEColors.LightBlue);
        // In galaxy states the right panel shows the player's own status. In the global room a
        // text summary is built instead.
        if (Client.ClientData.State > ClientState.GlobalRadioRoom)
        {
          Client.UpdateRightPanel([Client.ClientData.GalaxyData.PlayerStatusSelf]);
        }
        else
        {
          var s = new StringBuilder();
          s.AppendLine("Your Status:");
          s.Append("Ship Number:\t").Append(Client.ClientData.GlobalData.GlobalSelf.Id).AppendLine();
          s.Append("Handle:\t\t").AppendLine(Client.ClientData.GlobalData.GlobalSelf.GlobalHandle);
          s.Append("Title:\t\t").AppendLine(Client.ClientData.GlobalData.GlobalSelf.GlobalTitle);
          s.Append("Radio Channels:\t");
          for(int i = 0; i < Client.ClientData.GlobalData.GlobalSelf.GlobalRadioChannels.Count; i++)
          {
            // 97 + i is a lowercase channel letter that is then uppercased, so index 0 prints as
            // "A:<channel>".
            s.AppendFormat("{0}:{1} ", ((char)(97+i)).ToString().ToUpper(), Client.ClientData.GlobalData.GlobalSelf.GlobalRadioChannels[i]);
          }
          Client.AddInfoText(s.ToString());
        }
        return Task.CompletedTask;
      }
      if (command.StartsWithCaseInsensitive("sun") || command.StartsWithCaseInsensitive("div"))
      {
        // A sundive is a NAV order to the star the ship is already in, and it continues to the
        // server send.
        if (Client.ClientData.GalaxyData.PlayerStatusSelf.InStarspace)
          command = "NAV " + Client.ClientData.GalaxyData.PlayerStatusSelf.InStar;
        else
        {
          Client.AddInfoText("SUN: You are not currently in a star to sundive.", SEColors.Yellow);
          return Task.CompletedTask;
        }
      }
      if (command.StartsWithCaseInsensitive("tar"))
      {
        // The current target is dropped before parsing, so any TAR line, even one that finds
        // nothing, clears the previous selection.
        if (Client.ClientData.GalaxyData.SelectedItem == SelectedItem.Ship)
        {
          Client.ClientData.GalaxyData.SelectedItem = SelectedItem.None;
        }

        Client.ClientData.GalaxyData.SelectedShip = null;

        var targetCmds = command.Split(' ');
        // "TAR" alone or "TAR -" only clears the target. Nothing is sent to the server.
        if(targetCmds.Length == 1 || targetCmds[1] == "-")
        {
          Client.AddInfoText("Target cleared.", SEColors.Green);
          return Task.CompletedTask;
        }

        var checkQualifiers = false;
        var playerShipConfigurationId = 1;
        var qualifierChar = new char?();
        var missile = Client.ClientData.GalaxyData.GalaxyShips.Single(sc => sc.ShortName == "MIS");
        var probe = Client.ClientData.GalaxyData.GalaxyShips.Single(sc => sc.ShortName == "PRO");
        var modCmd = targetCmds[1];
        // "+" limits the search to probes and "-" to missiles, and the qualifier is kept so it can
        // be echoed in the confirmation.
        if(modCmd.StartsWith("+"))
        {
          checkQualifiers = true;
          playerShipConfigurationId = probe.Id;
          modCmd = modCmd.TrimStart('+');
          qualifierChar = '+';
        }
        else if(modCmd.StartsWith("-"))
        {
          checkQualifiers = true;
          playerShipConfigurationId = missile.Id;
          modCmd = modCmd.TrimStart('-');
          qualifierChar = '-';
        }

        // Without a qualifier, only player ships count: probes and missiles are excluded. Matching
        // is by Id text or by exact, case-sensitive handle.
        if(!checkQualifiers) // Look for any Player ship regardless of what it is.
        {
          var target = Client.ClientData.GalaxyData.PlayerStatusOthers.Values
            .SingleOrDefault(ps => ps.ShipConfigurationId != probe.Id
                                   && ps.ShipConfigurationId != missile.Id
                                   && (ps.Id.ToString() == modCmd || ps.Handle.Equals(modCmd)));

          // When no ship matches, the block does not return, so the TAR line falls through and is
          // sent to the server as typed.
          if(target != null)
          {
            Client.ClientData.GalaxyData.SelectedShip = new SelectedShip(target, Client.ClientData.GalaxyData.GalaxyShips);
            Client.AddInfoText($"Target set to {Client.ClientData.GalaxyData.SelectedShip.Id}", SEColors.Red);
            return Task.CompletedTask;
          }
        }
        else
        {
          var target = Client.ClientData.GalaxyData.PlayerStatusOthers.Values
            .SingleOrDefault(ps => ps.ShipConfigurationId == playerShipConfigurationId
                                     && (ps.Id.ToString() == modCmd || ps.Handle.Equals(modCmd)));

          if(target != null)
          {
            Client.ClientData.GalaxyData.SelectedShip = new SelectedShip(target, Client.ClientData.GalaxyData.GalaxyShips);
            // The confirmation repeats the qualifier, for example "Target set to -33".
            Client.AddInfoText($"Target set to {qualifierChar}{Client.ClientData.GalaxyData.SelectedShip.Id}", SEColors.Red);
            return Task.CompletedTask;
          }
        }
      }
      // Weapon commands without an argument take the selected target with its class qualifier.
      // "TOR" with missile 33 selected becomes "TOR -33". Any argument is sent as typed.
      if (command.StartsWithCaseInsensitive("tor") || command.StartsWithCaseInsensitive("loc") || command.StartsWithCaseInsensitive("for") || command.StartsWithCaseInsensitive("por") || command.StartsWithCaseInsensitive("prt") || command.StartsWithCaseInsensitive("stb") || command.StartsWithCaseInsensitive("aft"))
      {
        var torpCmds = command.Split(' ');
        if (torpCmds.Length == 1)
        {
          if (Client.ClientData.GalaxyData.SelectedShip == null)
          {
            // The slice shows the matched three-letter command, such as "TOR".
            Client.AddInfoText($"{torpCmds[0].ToUpper()[..3]}: You must specify a target.", SEColors.Yellow);
            return Task.CompletedTask;
          }
          var assembledCmd = string.Empty;
          switch (Client.ClientData.GalaxyData.SelectedShip.Class)
          {
            case ShipBaselineClass.Missile:
              assembledCmd = "-";
              break;
            case ShipBaselineClass.Probe:
              assembledCmd = "+";
              break;
          }
          command = $"{torpCmds[0]} {assembledCmd}{Client.ClientData.GalaxyData.SelectedShip.Id}";
        }
      }
      // "+" repeats the previous command. The buffer's last entry is this "+" itself, so [^2] is
      // the one before it, and that entry is overwritten so "+" never appears in the recall
      // history. The repeat is processed again, so local commands and target rewriting apply; a
      // previous line that itself starts with "+" (sent as chat) is sent as it is.
      if (command.StartsWith("+"))
      {
        if (_commandBuffer.Count > 1)
        {
          command = _commandBuffer[^2];
          _commandBuffer[^1] = command;
          if (!command.StartsWith("+")) return ProcessCommand(command, passToInfoBox, clearInput, forceAsCommand, false);
        }
        else
        {
          Client.AddInfoText("Command buffer is empty, no command to repeat.", SEColors.Yellow);
          return Task.CompletedTask;
        }
      }
      // A line starting with "-" becomes "CLE", the same command the clear-command-buffer button
      // sends. The history entry is overwritten to match.
      if (command.StartsWith("-"))
      {
        command = "CLE";
        _commandBuffer[^1] = command;
      }
    }

    // Write to the server if I'm connected
    if (Client.ClientData.FlightServiceClient.Connected)
    {
      var chatActionMessage = string.Empty;
      // Chat gets a prefix when the label's second character is ':', as in channel mode, and
      // neither Ctrl nor forcing applies. With label "B:<channel>", "hello" is sent as "b/hello".
      // Ctrl+Enter in channel mode therefore sends a raw command.
      if (ChatActionContent.Text.Substring(1, 1) == ":" && Keyboard.Modifiers != ModifierKeys.Control && !forceAsCommand)
      {
        chatActionMessage = ChatActionContent.Text.ToLower().Substring(0, 1) + "/";
      }
      // When passToInfoBox is set, this control is passed along as the sender. Otherwise null is
      // passed.
      Client.SendCommandToServer(chatActionMessage + command, passToInfoBox ? this : null);
    }
    else
    {
      Client.AddInfoText("Not connected to server.", SEColors.Red);
    }
    return Task.CompletedTask;
  }

  public async Task ChangeInputBoxFunction(string newFunction)
  {
    // The command-mode look is restored first, and only the hotkeys case overrides it. This lets
    // switching away from hotkeys undo its transparent, non-focusable text box.
    HotkeyHelpers.Visibility = Visibility.Hidden;
    CommandInput.Focusable = true;
    CommandInput.Background = SEColors.CommandInputBackground.ToBrushColor();
    CommandInput.BorderThickness = new Thickness(1);

    // Check if it's command or hotkeys
    switch (newFunction)
    {
      case FunctionCommand:
        ChatActionContent.Text = Strings.Command;
        ChatAction = FunctionCommand;
        break;
      case FunctionHotkeys:
        ChatActionContent.Text = Strings.Hotkeys;
        ChatAction = FunctionHotkeys;
        CommandInput.Focusable = false;
        CommandInput.Background = SEColors.TransparentBlack.ToBrushColor();
        CommandInput.BorderThickness = new Thickness(0);
        HotkeyHelpers.Visibility = Visibility.Visible;
        break;
      default:
        // Any other value is treated as a channel: its first character is lowercased, so "B"
        // selects index 1. The label shows the uppercase letter and the channel from the global or
        // galaxy list.
        var c = newFunction.ToLower()[0];
        var radioChannel = Client.ClientData.GeneralState == ClientGeneralState.Global ? Client.ClientData.GlobalData.GlobalSelf.GlobalRadioChannels[c - 'a'] : Client.ClientData.GalaxyData.PlayerStatusSelf.Radio[c - 'a'];
        ChatActionContent.Text = $"{c.ToString().ToUpper()}:{radioChannel}";
        ChatAction = c.ToString();
        break;
    }

    // Put the focus on the control.
    await UpdateFocus();
  }

  /// <summary>
  /// Each click cycles the mode: command, then hotkeys, then channel 'a', then each following
  /// channel, then back to command after the last.
  /// </summary>
  public async Task ToggleInputMethod()
  {
    switch(ChatAction)
    {
      case FunctionCommand:
        await ChangeInputBoxFunction(FunctionHotkeys);
        break;
      case FunctionHotkeys:
        await ChangeInputBoxFunction("a");
        break;
      default:
        // Make sure we've not gone past the last channel.
        var currentChannel = ChatAction[0] - 'a';
        var maxChatAction = Client.ClientData.GeneralState == ClientGeneralState.Global ? Client.ClientData.GlobalData.GlobalSelf.GlobalRadioChannels.Count - 1 : Client.ClientData.GalaxyData.PlayerStatusSelf.Radio.Count - 1;
        
        // Did we pass the end? if so, switch back to command
        await ChangeInputBoxFunction(currentChannel < maxChatAction ? ((char)('a' + currentChannel + 1)).ToString() : FunctionCommand);
        break;
    }
    
    // Set the focus
    await UpdateFocus();
  }

  /// <summary>
  /// The word after "CLS" chooses what to clear: "all"; "cha"/"rad" for chat; "buf"/"inp" for the
  /// recall history; "inf" for the info box. No word clears everything. An unrecognized word clears
  /// none of them but still empties the input and refreshes GalaxyId.
  /// </summary>
  public Task Clear(string command)
  {
    var clearChat = false;
    var clearInfo = false;
    var clearBuffer = false;
    if (command.Contains(' '))
    {
      var target = command.ToLower().Split(' ')[1];
      if (target.StartsWith("all"))
      {
        clearBuffer = clearInfo = clearChat = true;
      }
      else if (target.StartsWith("cha") || target.StartsWith("rad"))
      {
        clearChat = true;
      }
      else if (target.StartsWith("buf") || target.StartsWith("inp"))
      {
        clearBuffer = true;
      }
      else if (target.StartsWith("inf"))
      {
        clearInfo = true;
      }
    }
    else
    {
      clearBuffer = clearInfo = clearChat = true;
    }

    if (clearChat)
      Client.UI.ChatBox.ClearChatText();
    if (clearInfo)
      Client.UI.InfoBox.ClearInfoText();
    if (clearBuffer)
      _commandBuffer.Clear();

    CommandInput.Text = string.Empty;

    GalaxyId = Client.ClientData.SelectedGalaxyId;

    return Task.CompletedTask;
  }

  public Task UpdateBuffer(int commandBufferCount)
  {
    // The count shown is read from ClientData.CommandBufferCount, not from the local recall
    // history, and the badge is highlighted whenever it is above zero.
    Buffer.Content = Client.ClientData.CommandBufferCount;
    Buffer.Background = Client.ClientData.CommandBufferCount > 0
      ? SEColors.CommandBufferActive.ToBrushColor()
      : SEColors.CommandInputBackground.ToBrushColor();

    return Task.CompletedTask;
  }

  #region Events

  private static void TuneClick(object sender, RoutedEventArgs e)
  {
    (new TuneDialog('a')).ShowDialog();
  }

  private static void SendSecureMessageClick(object sender, RoutedEventArgs e)
  {
    (new SendMessageDialog()).ShowDialog();
  }
  #endregion

  #region Private Methods
  /// <summary>
  /// Shows or collapses the TakeFlight and Exit buttons. UpdateInputBox chooses the flags from the
  /// client state.
  /// </summary>
  private Task ToggleRadioRoomButtons(bool showFly, bool showExit)
  {
    TakeFlight.Visibility = showFly ? Visibility.Visible : Visibility.Collapsed;
    Exit.Visibility = showExit ? Visibility.Visible : Visibility.Collapsed;
    return Task.CompletedTask;
  }

  #endregion

  #region Internal Events

  /// <summary>
  /// The starting mode comes from the StartWithCommandFocused preference, so hotkeys mode is used
  /// unless the user chose command focus.
  /// </summary>
  private async void InputBoxLoaded(object sender, RoutedEventArgs e)
  {
    // Add in the custom dictionaries
    CustomSpellCheck.AddCustomDictionaryWords(CommandInput);

    await ChangeInputBoxFunction(Settings.Preferences.StartWithCommandFocused ? FunctionCommand : FunctionHotkeys);
  }

  /// <summary>
  /// Return submits the trimmed text, echoing it and clearing the input. With buffer [x, y, z], Up
  /// shows z, then y, then x, and stays on x. Down walks back toward z and then clears the input
  /// and leaves browsing. Escape also leaves browsing.
  /// </summary>
  private async void CommandInputKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
  {
    if (!(sender is TextBox commandInput)) return;
    var command = commandInput.Text.Trim();
    switch (e.Key)
    {
      case System.Windows.Input.Key.Return:
        await ProcessCommand(command, true, true);
        break;
      case System.Windows.Input.Key.Up:
        // Ctrl+Up and Ctrl+Down are left unhandled here and do not touch the history.
        if (Keyboard.Modifiers == ModifierKeys.Control) return;

        if (_commandBufferIndex == -1)
        {
          if (_commandBuffer.Count <= 0) break;
          _commandBufferIndex = _commandBuffer.Count - 1;
          commandInput.Text = _commandBuffer[_commandBufferIndex];
          // A zero-length selection at the end of the text places the caret after the recalled
          // line.
          commandInput.Select(_commandBuffer[_commandBufferIndex].Length, 0);
          break;
        }
        
        _commandBufferIndex--;
        if (_commandBufferIndex >= 0)
        {
          commandInput.Text = _commandBuffer[_commandBufferIndex];
          commandInput.Select(_commandBuffer[_commandBufferIndex].Length, 0);
          break;
        }
        
        // Undoes the step past the oldest entry, so repeated Up presses stay on index 0.
        _commandBufferIndex++;
        break;
      case System.Windows.Input.Key.Down:
        if (Keyboard.Modifiers == ModifierKeys.Control) return;
        
        // Down does nothing unless the user is already browsing.
        if (_commandBufferIndex < 0) break;
        _commandBufferIndex++;
        if (_commandBufferIndex < _commandBuffer.Count) // Go to next command
        {
          commandInput.Text = _commandBuffer[_commandBufferIndex];
          commandInput.Select(_commandBuffer[_commandBufferIndex].Length, 0);
        }
        else // Cleanup
        {
          _commandBufferIndex = -1;
          commandInput.Text = string.Empty;
        }
        break;
      case System.Windows.Input.Key.Escape:
        _commandBufferIndex = -1;
        commandInput.Text = string.Empty;
        break;
    }
  }

  private async void ClearInputBufferClick(object sender, RoutedEventArgs e)
  {
    // Uses the "buf" path of Clear, so only the recall history is emptied.
    await Clear("CLS BUFFER");
  }

  private void ClearCommandBufferClick(object sender, RoutedEventArgs e)
  {
    // Sends the same "CLE" command that a line starting with "-" produces.
    Client.SendCommandToServer("CLE", this);
  }

  private async void ChatActionClick(object sender, RoutedEventArgs e)
  {
    await ToggleInputMethod();
  }

  /// <summary>
  /// The menu is rebuilt on every open from the current channel list: Tune, Command, Hotkeys, one
  /// item per channel, then Send secure message. The active mode is shown in bold. Each item's Tag
  /// is a value ChangeInputBoxFunction accepts.
  /// </summary>
  private void ChatActionContextMenuOpened(object sender, RoutedEventArgs e)
  {
    ChatActionContextMenu.Items.Clear();
    var tuneMenu = new MenuItem();
    tuneMenu.Header = Strings.TuneRadioChannel;
    tuneMenu.Click += TuneClick;
    ChatActionContextMenu.Items.Add(tuneMenu);
    var commandMenu = new MenuItem();
    commandMenu.Header = Strings.Command;
    commandMenu.Tag = FunctionCommand;
    if (ChatAction == commandMenu.Tag.ToString())
      commandMenu.FontWeight = FontWeights.Bold;
    commandMenu.Click += SpecificChatActionClick;
    ChatActionContextMenu.Items.Add(commandMenu);
    var hotkeyMenu = new MenuItem();
    hotkeyMenu.Header = Strings.Hotkeys;
    hotkeyMenu.Tag = FunctionHotkeys;
    if (ChatAction == hotkeyMenu.Tag.ToString())
      hotkeyMenu.FontWeight = FontWeights.Bold;
    hotkeyMenu.Click += SpecificChatActionClick;
    ChatActionContextMenu.Items.Add(hotkeyMenu);

    if (Client.ClientData.GeneralState == ClientGeneralState.Global)
    {
      for (var i = 0; i < Client.ClientData.GlobalData.GlobalSelf.GlobalRadioChannels.Count; i++)
      {
        var radio = new MenuItem();
        // Headers use uppercase letters while Tags use lowercase, matching what ChatAction stores.
        radio.Header = $"{(char)('A' + i)}:{Client.ClientData.GlobalData.GlobalSelf.GlobalRadioChannels[i]}";
        radio.Tag = ((char)('a' + i)).ToString();
        if (ChatAction == radio.Tag.ToString())
          radio.FontWeight = FontWeights.Bold;
        radio.Click += SpecificChatActionClick;
        ChatActionContextMenu.Items.Add(radio);
      }
    }
    else
    {
      for (var i = 0; i < Client.ClientData.GalaxyData.PlayerStatusSelf.Radio.Count; i++)
      {
        var radio = new MenuItem();
        radio.Header = $"{(char)('A' + i)}:{Client.ClientData.GalaxyData.PlayerStatusSelf.Radio[i]}";
        radio.Tag = ((char)('a' + i)).ToString();
        if (ChatAction == radio.Tag.ToString())
          radio.FontWeight = FontWeights.Bold;
        radio.Click += SpecificChatActionClick;
        ChatActionContextMenu.Items.Add(radio);
      }
    }
    var sendSecureMessage = new MenuItem();
    sendSecureMessage.Header = Strings.SendSecureMessage;
    sendSecureMessage.Click += SendSecureMessageClick;
    ChatActionContextMenu.Items.Add(sendSecureMessage);
  }

  private async void SpecificChatActionClick(object sender, RoutedEventArgs e)
  {
    if (!(sender is MenuItem menuItem)) return;
    // Only items with a string Tag change mode. The Tune and secure-message items have their own
    // handlers.
    if (menuItem.Tag is string newFunction)
      await ChangeInputBoxFunction(newFunction);
  }

  private void TakeFlightClick(object sender, RoutedEventArgs e)
  {
    // These buttons are only visible in the radio-room states UpdateInputBox selects.
    Client.SendCommandToServer("FLY", this);
  }

  private void ExitClick(object sender, RoutedEventArgs e)
  {
    Client.SendCommandToServer("END", this);
  }

  private void TalkClick(object sender, RoutedEventArgs e)
  {
    var inputDialog = new InputDialog(InputDialog.InputType.Chat, Strings.EnterChatText, Strings.EnterChatText);
    inputDialog.ShowDialog();

    if (!inputDialog.Validated) return;

    // The line is sent as "<Tag>/<text>" from the checked radio button. This is the same "letter/"
    // shape ProcessCommand adds for channel chat.
    var radioButton = inputDialog.RadioChannels.Children.OfType<RadioButton>().First(r => r.IsChecked == true);
    if (radioButton != null)
      Client.SendCommandToServer(radioButton.Tag + "/" + inputDialog.Input.Text, this);
  }

  private void IssueCommandClick(object sender, RoutedEventArgs e)
  {
    var inputDialog = new InputDialog(InputDialog.InputType.Command, Strings.EnterACommand, Strings.EnterACommand);
    inputDialog.ShowDialog();

    if (!inputDialog.Validated) return;

    // The dialog text goes straight to the server without going through ProcessCommand, so no
    // local command, split or history applies.
    Client.SendCommandToServer(inputDialog.Input.Text, this);
  }

  #endregion

}
