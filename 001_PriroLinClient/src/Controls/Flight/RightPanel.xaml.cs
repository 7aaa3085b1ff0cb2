/*
 * Shows, in the right flight panel, either a list of the other players' ships or a single "slide"
 * describing one selected object. UpdateRightPanelVisibleShips keeps a reusable StackPanel of
 * RightPanelShip rows in step with the client's PlayerStatusOthers, but leaves the panel alone
 * while a slide is shown. UpdateRightPanel picks a Generate method from the runtime type of its
 * first argument and fills a fresh panel named "Slide". It then swaps that panel into MainContent,
 * starts a one-shot auto-clear timer and plays a sound. When the client is paused or idle it
 * instead builds plain text through ConvertInfoToText and appends it to the info text.
 * ClearRightPanel removes a slide and falls back to the ship list; a right click or the timer,
 * posted back to the UI thread, triggers it.
 */
using PriroLin.Client.Classes;
using PriroLin.Client.Classes.Converters;
using static PriroLin.Client.Classes.Resources;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.Resources.Text;
using PriroLin.Common.StarData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Timers;

namespace PriroLin.Client.Controls.Flight;

internal sealed partial class RightPanel : IRightPanel
{
    /// <summary>
    /// Marker name for slide panels; UpdateRightPanelVisibleShips and ClearRightPanel look for a
    /// Panel child with this name to tell a slide apart from the ship list.
    /// </summary>
    private const string SlideName = "Slide";
    /// <summary>
    /// Created once and reused, so its RightPanelShip rows keep their identity between updates and
    /// can be updated in place instead of rebuilt.
    /// </summary>
    private readonly StackPanel _visibleShips = new();
    /// <summary>
    /// Starts as an unconfigured timer so Dispose and StartRightPanelTimer can always call it;
    /// StartRightPanelTimer replaces it with a new one for each slide.
    /// </summary>
    private System.Timers.Timer _rightPanelTimer = new();

    public RightPanel()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Looked up on every access by walking from this control to its parent client, so it needs the
    /// control to sit in a tree under a client.
    /// </summary>
    private IPriroLinClient Client => FrameworkElementExtensions.GetParentClient(this);

    /// <summary>
    /// Stops and releases only the timer created most recently; StartRightPanelTimer disposes each
    /// earlier timer when it replaces it.
    /// </summary>
    public void Dispose()
    {
        _rightPanelTimer.Stop();
        _rightPanelTimer.Dispose();
    }

    /// <summary>
    /// Reconciles the rows with the players in three phases: update, add and remove. A row matches
    /// a player only when both Id and ShipConfigurationId are equal, so a player who changes ship
    /// gets a new row and loses the old one in the remove phase. Each phase reports its exceptions
    /// through SendErrorReport and carries on. All work is synchronous and a completed task is
    /// returned.
    /// </summary>
    public Task UpdateRightPanelVisibleShips()
    {
        // While a slide is displayed the list is neither shown nor refreshed; ClearRightPanel
        // calls back here once the slide is gone.
        if (MainContent.Children.OfType<Panel>().Any(e => e.Name is { } && e.Name == SlideName))
        {
            return Task.CompletedTask;
        }
        // After a slide has been cleared MainContent no longer holds the list panel, so it is put
        // back; Clear also drops any other child first.
        if (!MainContent.Children.Contains(_visibleShips))
        {
            MainContent.Children.Clear();
            MainContent.Children.Add(_visibleShips);
        }
        // update
        var addedOrUpdated = new List<RightPanelShip>();
        foreach (var player in Client.ClientData.GalaxyData.PlayerStatusOthers.Values)
        {
            // SingleOrDefault throws if two rows match the same player and configuration, and this
            // call sits outside the try blocks, so such an exception reaches the caller.
            var rps = _visibleShips.Children.OfType<RightPanelShip>().SingleOrDefault(rpss => rpss.PlayerStatusOther.Id == player.Id
                                                                                            && rpss.PlayerStatusOther.ShipConfigurationId == player.ShipConfigurationId);
            if (rps != null)
            {
                try
                {
                    // If Update throws, the error is reported but the row still counts as updated
                    // below, so it stays visible with its previous content.
                    rps.Update(player);
                }
                catch (Exception e)
                {
                    Client.ClientData.FlightServiceClient.SendErrorReport(e.ToString(), "UpdateRightPanelVisible Ships: Update");
                }
            }
            else
            {
                // add
                try
                {
                    // New rows copy MainContent.Width when they are created; later size changes
                    // are not reapplied to rows that already exist.
                    rps = new RightPanelShip(player)
                    {
                        Width = MainContent.Width
                    };
                    _visibleShips.Children.Add(rps);
                }
                catch (Exception e)
                {
                    Client.ClientData.FlightServiceClient.SendErrorReport(e.ToString(), "UpdateRightPanelVisible Ships: Add");
                }
            }
            // rps stays null only when the constructor threw; that player then gets no row this
            // pass, and the next call tries again.
            if (rps != null)
            {
                addedOrUpdated.Add(rps);
            }
        }
        // remove
        try
        {
            // ToList takes a snapshot so rows can be removed while iterating. Example: rows exist
            // for players 3, 5 and 7 and the dictionary now holds 3 and 7; only the row for 5 is
            // removed.
            foreach (var rps in _visibleShips.Children.OfType<RightPanelShip>().Where(rpss => !addedOrUpdated.Contains(rpss)).ToList())
            {
                _visibleShips.Children.Remove(rps);
            }
        }
        catch (Exception e)
        {
            Client.ClientData.FlightServiceClient.SendErrorReport(e.ToString(), "UpdateRightPanelVisible Ships: Remove");
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Callers pass the object to show as the first element, and for a SurveyLibraryList also the
    /// planet id as a string in the second. An empty array is not checked, so objects[0] throws. A
    /// type with no matching case still gets an empty slide, a timer and a sound.
    /// </summary>
    public Task UpdateRightPanel(params object?[] objects)
    {
        if (objects == null)
        {
            return Task.CompletedTask;
        }
        // When paused or idle the panel stays as it is, and no timer or sound is started; the same
        // data is written as text to the info area instead.
        if (Client.ClientData.State is ClientState.Paused or ClientState.Idle)
        {
            Client.AddInfoText(ConvertInfoToText(objects), SEColors.AntiqueWhite);
            return Task.CompletedTask;
        }
        // The default slide is at least as large as the scroll viewer is now. A non-null
        // background brush makes the empty parts of a WPF panel hit-testable, which a null
        // background would not.
        Panel panel = new StackPanel
        {
            Name = SlideName,
            MinHeight = ScrollViewer.ActualHeight,
            MinWidth = ScrollViewer.ActualWidth,
            Background = SEColors.TransparentBlackWithHitDetection.ToBrushColor()
        };

        switch (objects[0])
        {
            case GalaxyInfo:
                // The GalaxyInfo argument only selects this case; the text comes from the client's
                // currently selected galaxy.
                GenerateGalaxyInfo(panel, Client.ClientData.GalaxyData.SelectedGalaxy);
                break;
            case PlanetStat planetStat:
                // Planet stats replace the StackPanel with a Canvas fixed to MainContent's actual
                // size, because GeneratePlanetStats places its bars absolutely from panel.Height
                // and panel.Width.
                panel = new Canvas
                {
                    Name = SlideName,
                    Height = MainContent.ActualHeight,
                    Width = MainContent.ActualWidth
                };
                GeneratePlanetStats(panel, planetStat);
                break;
            case PlayerStatusSelf player:
                GeneratePlayerStatusSelf(panel, player);
                break;
            case PlayerWho playerWho:
                GeneratePlayerWho(panel, playerWho);
                break;
            case SurveyGeneric surveyGeneric:
                GenerateSurveyGeneric(panel, surveyGeneric);
                break;
            case SurveyLibraryList surveyLibraryList:
                // objects[1] must be present and be a string, or this cast fails.
                GenerateSurveyHistory(panel, surveyLibraryList, (string)objects[1]!);
                break;
            case SurveyOpen surveyOpen:
                GenerateSurveyOpen(panel, surveyOpen);
                break;
            case SurveySelf surveySelf:
                GenerateSurveySelf(panel, surveySelf);
                break;
            case SystemLibrary systemLibrary:
                GenerateSystemLibrary(panel, systemLibrary);
                // After a system library slide, a visible province map is redrawn; the text path
                // in ConvertInfoToText does the same.
                if (Client.ClientData.GalaxyData.UI.ProvinceMap.IsVisible)
                {
                    Client.ClientData.GalaxyData.UI.ProvinceMap.UpdateMap();
                }
                break;
            case Projectile projectile:
                GenerateProbeStatus(panel, projectile);
                break;
        }
        // This removes the ship list or an earlier slide; the list panel itself lives on in
        // _visibleShips and is restored later.
        MainContent.Children.Clear();
        MainContent.Children.Add(panel);
        // Every new slide restarts the auto-clear countdown; the returned task is already
        // complete, so it is not awaited.
        StartRightPanelTimer();
        Sounds.SlideOpen.Play();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Acts only when a slide is present; with just the ship list showing it returns at once, so
    /// repeated calls and timer ticks do nothing.
    /// </summary>
    public Task ClearRightPanel()
    {
        if (!MainContent.Children.OfType<Panel>().Any(u => u.Name is { } && u.Name == SlideName))
        {
            return Task.CompletedTask;
        }
        MainContent.Children.Clear();
        // The closing sound plays only while the control is visible, whereas the slide is cleared
        // either way.
        if (IsVisible)
        {
            Sounds.SlideClose.Play();
        }
        // MainContent is empty now, so this puts the ship list back and refreshes it; it runs
        // synchronously and its task is not awaited.
        UpdateRightPanelVisibleShips();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Puts the galaxy background image and one text block on the panel. The text matches
    /// GenerateGalaxyInfoText except for a trailing line break.
    /// </summary>
    private static void GenerateGalaxyInfo(Panel panel, IGalaxyInfo galaxyInfo)
    {
        panel.Background = Images.Client.GalaxySlideBackground;

        var sb = new StringBuilder();

        // ImpListString is comma-separated and widened to read "a , b". RatioMultiplier is rounded
        // to a whole number, so 2.7 shows as "3x".
        sb.Append("Galaxy Name:\t").AppendLine(galaxyInfo.Name)
            .Append("War Number:\t").Append(galaxyInfo.NamedWarNumber).AppendLine()
            .Append("Description:\t").AppendLine(galaxyInfo.Description)
            .Append("Unique ID:\t").Append(galaxyInfo.Id).AppendLine()
            .Append("Start:\t\t").Append(galaxyInfo.FlightStart.ToLocalShortDateTimeString()).AppendLine()
            .Append("End:\t\t").Append(galaxyInfo.FlightEnd.ToLocalShortDateTimeString()).AppendLine()
            .Append("Stars:\t\t").Append(galaxyInfo.NumberOfStars).AppendLine()
            .Append("Wormhole Pairs:\t").Append(galaxyInfo.WormholePairs).AppendLine()
            .Append("System Planets:\t").Append(galaxyInfo.MaxPlanetsPerSystem).AppendLine(" (Max)")
            .Append("Ratio:\t\t").Append(galaxyInfo.RatioMultiplier.ToString("0")).AppendLine("x")
            .Append("Training Galaxy:\t").AppendLine(galaxyInfo.IsTrainingGalaxy.ToYesNoString())
            .Append("Imps:\t\t").AppendLine(galaxyInfo.ImpListString.Replace(",", " , "))
            .Append("Star Entrance:\t").Append(galaxyInfo.StarEntranceDistance.ToString("0.00")).AppendLine(" AU")
            .AppendLine("Rules:")
            .Append("Planet Attacks Allowed:\t").AppendLine(galaxyInfo.AllowPlanetAttacks.ToYesNoString())
            .Append("Combat Allowed:\t\t").AppendLine(galaxyInfo.AllowCombat.ToYesNoString())
            .Append("Imp Combat Allowed:\t").AppendLine(galaxyInfo.AllowImpCombat.ToYesNoString())
            .Append("Imp Bases Allowed:\t").AppendLine(galaxyInfo.AllowImpBases.ToYesNoString())
            .Append("Imp Attacks Allowed:\t").AppendLine(galaxyInfo.AllowImpAttacks.ToYesNoString())
            .Append("Max Planets:\t\t").Append(galaxyInfo.MaxPlanetsPerPlayer).AppendLine()
            .Append("Scoring Planets:\t\t").Append(galaxyInfo.PlanetsToScore).AppendLine()
            .Append("Number of Radio Channels:\t").Append(galaxyInfo.NumberOfRadioChannels).AppendLine()
            .Append("Max Radio Channel Number:\t").Append(galaxyInfo.MaxRadioChannelNumber).AppendLine()
            .Append("Team Combat Allowed:\t\t").AppendLine(galaxyInfo.AllowTeamCombat.ToYesNoString())
            .Append("Team Combat Scoring:\t\t").AppendLine(galaxyInfo.AllowTeamCombatScoring.ToYesNoString())
            .Append("Team Base Attacks Allowed:\t").AppendLine(galaxyInfo.AllowTeamBaseAttacks.ToYesNoString());

        TextBlock t = new()
        {
            Text = sb.ToString(),
            FontWeight = FontWeights.Normal
        };
        panel.Children.Add(t);
    }

    /// <summary>
    /// Looks for a property of Images.Planets.Slide whose name equals the planet type's ToString
    /// and uses its brush as the background; with no match the Canvas keeps its default background.
    /// Two vertical rating bars follow, anchored to the bottom right corner, then the text stack
    /// above them.
    /// </summary>
    private static void GeneratePlanetStats(Panel panel, PlanetStat planetStat)
    {
        foreach (var pi in Images.Planets.Slide.GetType().GetProperties().Where(pi => pi.Name == planetStat.Type.ToString()))
        {
            if (pi.GetValue(Images.Planets.Slide) is ImageBrush ib)
            {
                // AlignmentY 0 is Top, so a tall image stays pinned to the top edge of the slide.
                ib.AlignmentY = 0;
                panel.Background = ib;
            }
        }

        // The rating is a fraction of the canvas height: 0.25 on a 600-high canvas gives a bar 150
        // tall whose top sits at 450. panel.Height is set only on the Canvas that UpdateRightPanel
        // creates for planet stats.
        Rectangle habRect = new()
        {
            Width = 30,
            Height = panel.Height * planetStat.HabitabilityRating,
            Stroke = SEColors.LawnGreen.ToBrushColor()
        };
        habRect.SetValue(Canvas.TopProperty, panel.Height - habRect.Height);
        // With both bars 30 wide, this bar spans Width-80 to Width-50 and the metal bar spans
        // Width-40 to Width-10, leaving a gap of 10 and a right margin of 10.
        habRect.SetValue(Canvas.LeftProperty, panel.Width - habRect.Width * 2 - 20);
        // LinearGradientBrush runs by default from the top-left corner (offset 0, colour) to the
        // bottom-right corner (offset 1, black).
        habRect.Fill = new LinearGradientBrush
        {
            GradientStops = new GradientStopCollection
            {
                new GradientStop(SEColors.LawnGreen.ToMediaColor(), 0.0),
                new GradientStop(SEColors.Black.ToMediaColor(), 1.0)
            }
        };
        panel.Children.Add(habRect);

        TextBlock hab = new()
        {
            FontSize = 14,
            Text = $"{planetStat.HabitabilityRating * 100:0}h",
            Foreground = SEColors.White.ToBrushColor(),
            Width = habRect.Width,
            Padding = new Thickness(0)
        };
        // A bottom offset near zero puts the label at the foot of the bar, and copying Left aligns
        // it with the bar.
        hab.SetValue(Canvas.BottomProperty, 0.010);
        hab.SetValue(Canvas.LeftProperty, habRect.GetValue(Canvas.LeftProperty));
        panel.Children.Add(hab);

        Rectangle metRect = new()
        {
            Width = 30,
            Height = panel.Height * planetStat.MetalRating,
            Stroke = SEColors.Red.ToBrushColor()
        };
        metRect.SetValue(Canvas.TopProperty, panel.Height - metRect.Height);
        metRect.SetValue(Canvas.LeftProperty, panel.Width - metRect.Width - 10);
        metRect.Fill = new LinearGradientBrush
        {
            GradientStops = new GradientStopCollection
            {
                new GradientStop(SEColors.Red.ToMediaColor(), 0.0),
                new GradientStop(SEColors.Black.ToMediaColor(), 1.0)
            }
        };
        panel.Children.Add(metRect);

        TextBlock met = new()
        {
            FontSize = 14,
            Text = $"{planetStat.MetalRating * 100:0}m",
            Foreground = SEColors.White.ToBrushColor(),
            Width = habRect.Width,
            Padding = new Thickness(0)
        };
        met.SetValue(Canvas.BottomProperty, 0.010);
        met.SetValue(Canvas.LeftProperty, metRect.GetValue(Canvas.LeftProperty));
        panel.Children.Add(met);

        StackPanel s = new();
        TextBlock id = new()
        {
            FontSize = 32,
            Text = planetStat.PlanetId
        };
        s.Children.Add(id);
        TextBlock g = new()
        {
            Foreground = SEColors.LightGray.ToBrushColor(),
            Text = Strings.Label_Geology
        };
        s.Children.Add(g);

        StringBuilder geo = new();

        // Temperatures are stored in kelvin and shown in Celsius after subtracting 273, so 300
        // shows as "27" and 250.4 shows as "-23".
        geo.Append("Habitability:\t").AppendLine(planetStat.HabitabilityRating.ToString("0.00%"))
            .Append("Metal:\t\t").AppendLine(planetStat.MetalRating.ToString("0.00%"))
            .Append("Orbit:\t\t").Append(planetStat.Orbit.ToString("0.00")).AppendLine(" " + Strings.Unit_AU)
            .Append("Mass:\t\t").Append(planetStat.Mass.ToString("#,##0.00")).AppendLine(" e")
            .Append("Radius:\t\t").Append(planetStat.Radius.ToString("0.00")).AppendLine(" e")
            .Append("Gravity:\t\t").AppendLine(planetStat.Gravity.ToString("0.00"))
            .Append("Pressure:\t").AppendLine(planetStat.Pressure.ToString("#,##0.00"))
            .Append("Day Length:\t").Append(planetStat.DayLength.ToString("#,##0.00")).AppendLine(" Hours")
            .Append("Year Length:\t").Append(planetStat.YearLength.ToString("#,##0.00")).AppendLine(" Earth Days")
            .Append(Strings.Label_Temperature + "\t").Append((planetStat.MinTemp - 273f).ToString("0")).Append(" " + Strings.To.ToLower() + " ").Append((planetStat.MaxTemp - 273f).ToString("0")).Append(" C");

        TextBlock geoText = new()
        {
            Text = geo.ToString(),
            FontSize = 14,
            FontWeight = FontWeights.Bold
        };
        s.Children.Add(geoText);

        TextBlock a = new()
        {
            Foreground = SEColors.LawnGreen.ToBrushColor(),
            Text = "Atmosphere:"
        };
        s.Children.Add(a);

        StringBuilder atm = new();
        foreach (var kvp in planetStat.Atmosphere)
        {
            // Keys of six characters or fewer get an extra tab so their values line up with those
            // of longer keys; a three-letter key gets two tabs and a nine-letter key gets one.
            atm.Append(kvp.Key).Append(":\t").Append((kvp.Key.ToString().Length <= 6 ? "\t" : string.Empty)).AppendLine(kvp.Value.ToString("0.00%"));
        }
        // An empty atmosphere shows the localized "none" text instead of an empty block.
        if (planetStat.Atmosphere.Count == 0)
        {
            atm.Append(Strings.None);
        }

        TextBlock atmText = new()
        {
            Text = atm.ToString(),
            Foreground = SEColors.LawnGreen.ToBrushColor(),
            FontWeight = FontWeights.Bold
        };
        s.Children.Add(atmText);

        // ZIndex 1 draws the text above the rating bars, which keep the default index of 0.
        s.SetValue(Panel.ZIndexProperty, 1);
        panel.Children.Add(s);
    }

    /// <summary>
    /// OwnerId -1 means no colony and 0 means abandoned; any other value lists the owner and, when
    /// OwnerTeamId is positive, the team. The colony name line appears only when the name is not
    /// empty.
    /// </summary>
    private static void GenerateSurveyGeneric(Panel panel, ISurveyGeneric survey)
    {
        StringBuilder sb = new();
        sb.Append(Strings.Label_Planet + "\t\t").AppendLine(survey.PlanetId).AppendLine();
        if (survey.ColonyName.Length > 0)
        {
            sb.Append(Strings.Label_ColonyName + "\t").AppendLine(survey.ColonyName);
        }
        sb.Append(Strings.Label_Population + "\t").AppendLine(survey.Population.ToString("#,0"));
        switch (survey.OwnerId)
        {
            case -1:
                sb.Append(Strings.NoColonyEstablished);
                break;
            case 0:
                sb.Append(Strings.Label_Owner + "\t\t" + Strings.Abandoned);
                break;
            default:
                sb.Append(Strings.Label_Owner + "\t\t").Append(survey.OwnerId).AppendLine()
                    .Append(Strings.Label_OwnerHandle + "\t").AppendLine(survey.OwnerHandle);
                if (survey.OwnerTeamId > 0)
                {
                    sb.Append(Strings.Label_OwnerTeam + "\t").Append(survey.OwnerTeamId).AppendLine()
                        .Append(Strings.Label_TeamHandle + "\t").AppendLine(survey.OwnerTeamHandle);
                }
                break;
        }
        TextBlock tc = new()
        {
            Text = sb.ToString()
        };
        panel.Children.Add(tc);
    }

    private static void GenerateSystemLibrary(Panel panel, ISystemLibrary systemLibrary)
    {
        // Chooses the background from star intensity: below 0.9 red, from 0.9 up to but not
        // including 1.2 yellow, 1.2 and above blue, so 1.0 gives yellow.
        if (systemLibrary.Star.Intensity < 0.9f)
        {
            panel.Background = Images.Stars.Slide.Red;
        }
        else if (systemLibrary.Star.Intensity < 1.2f)
        {
            panel.Background = Images.Stars.Slide.Yellow;
        }
        else
        {
            panel.Background = Images.Stars.Slide.Blue;
        }
        if (panel.Background is ImageBrush ib)
        {
            ib.AlignmentY = 0;
        }
        StringBuilder syslibtext = new();
        // "0.##" drops trailing zeros, so 12.50 shows as "12.5"; the text version uses "0.00" and
        // shows "12.50".
        syslibtext.Append(Strings.System + " ").Append(systemLibrary.Star.Id).AppendLine(" " + Strings.Label_Information).AppendLine()
            .Append("Location:\t(").Append(systemLibrary.Star.X.ToString("0.##")).Append(',').Append(systemLibrary.Star.Y.ToString("0.##")).AppendLine(")")
            .Append("Intensity:\t").Append(systemLibrary.Star.Intensity).AppendLine().AppendLine();

        // One line per planet with its habitability and metal ratings as percentages, in the order
        // Planets yields them.
        foreach (var pStat in systemLibrary.Planets)
        {
            syslibtext.Append(pStat.PlanetId).Append(":\tHab: ").Append(pStat.HabitabilityRating.ToString("0.00%")).Append("\tMet: ").AppendLine(pStat.MetalRating.ToString("0.00%"));
        }

        TextBlock sysInfo = new()
        {
            Text = syslibtext.ToString(),
            FontSize = 13,
            FontWeight = FontWeights.Bold
        };
        panel.Children.Add(sysInfo);
    }

    /// <summary>
    /// The planet id comes from objects[1] and filters the history list.
    /// </summary>
    private static void GenerateSurveyHistory(Panel panel, SurveyLibraryList surveyLibraryList, string planetId)
    {
        var text = GenerateSurveyHistoryText(surveyLibraryList, planetId);
        TextBlock tb = new()
        {
            Text = text,
            FontSize = 12,
            FontWeight = FontWeights.Normal
        };
        panel.Children.Add(tb);
    }

    /// <summary>
    /// Plain-text twin of GenerateGalaxyInfo for the info area; it ends without a final line break.
    /// </summary>
    private static string GenerateGalaxyInfoText(IGalaxyInfo galaxyInfo)
    {
        var sb = new StringBuilder();

        sb.Append("Galaxy Name:\t").AppendLine(galaxyInfo.Name)
            .Append("War Number:\t").Append(galaxyInfo.NamedWarNumber).AppendLine()
            .Append("Description:\t").AppendLine(galaxyInfo.Description)
            .Append("Unique ID:\t").Append(galaxyInfo.Id).AppendLine()
            .Append("Start:\t\t").Append(galaxyInfo.FlightStart.ToLocalShortDateTimeString()).AppendLine()
            .Append("End:\t\t").Append(galaxyInfo.FlightEnd.ToLocalShortDateTimeString()).AppendLine()
            .Append("Stars:\t\t").Append(galaxyInfo.NumberOfStars).AppendLine()
            .Append("Wormhole Pairs:\t").Append(galaxyInfo.WormholePairs).AppendLine()
            .Append("System Planets:\t").Append(galaxyInfo.MaxPlanetsPerSystem).AppendLine(" (Max)")
            .Append("Ratio:\t\t").Append(galaxyInfo.RatioMultiplier.ToString("0")).AppendLine("x")
            .Append("Training Galaxy:\t").AppendLine(galaxyInfo.IsTrainingGalaxy.ToYesNoString())
            .Append("Imps:\t\t").AppendLine(galaxyInfo.ImpListString.Replace(",", " , "))
            .Append("Star Entrance:\t").Append(galaxyInfo.StarEntranceDistance.ToString("0.00")).AppendLine(" AU")
            .AppendLine("Rules:")
            .Append("Planet Attacks Allowed:\t").AppendLine(galaxyInfo.AllowPlanetAttacks.ToYesNoString())
            .Append("Combat Allowed:\t\t").AppendLine(galaxyInfo.AllowCombat.ToYesNoString())
            .Append("Imp Combat Allowed:\t").AppendLine(galaxyInfo.AllowImpCombat.ToYesNoString())
            .Append("Imp Bases Allowed:\t").AppendLine(galaxyInfo.AllowImpBases.ToYesNoString())
            .Append("Imp Attacks Allowed:\t").AppendLine(galaxyInfo.AllowImpAttacks.ToYesNoString())
            .Append("Max Planets:\t\t").Append(galaxyInfo.MaxPlanetsPerPlayer).AppendLine()
            .Append("Scoring Planets:\t\t").Append(galaxyInfo.PlanetsToScore).AppendLine()
            .Append("Number of Radio Channels:\t").Append(galaxyInfo.NumberOfRadioChannels).AppendLine()
            .Append("Max Radio Channel Number:\t").Append(galaxyInfo.MaxRadioChannelNumber).AppendLine()
            .Append("Team Combat Allowed:\t\t").AppendLine(galaxyInfo.AllowTeamCombat.ToYesNoString())
            .Append("Team Combat Scoring:\t\t").AppendLine(galaxyInfo.AllowTeamCombatScoring.ToYesNoString())
            .Append("Team Base Attacks Allowed:\t").Append(galaxyInfo.AllowTeamBaseAttacks.ToYesNoString());

        return sb.ToString();
    }

    /// <summary>
    /// Plain-text planet stats for the info area; unlike the slide it has a header line and English
    /// labels, and it has no atmosphere section.
    /// </summary>
    private static string GeneratePlanetStatsText(PlanetStat planet)
    {
        StringBuilder geo = new();

        geo.Append("Stats for ").AppendLine(planet.PlanetId).AppendLine("Geology:")
            .Append("Habitability:\t").AppendLine(planet.HabitabilityRating.ToString("0.00%"))
            .Append("Metal:\t\t").AppendLine(planet.MetalRating.ToString("0.00%"))
            .Append("Orbit:\t\t").Append(planet.Orbit.ToString("0.00")).AppendLine(" AU")
            .Append("Mass:\t\t").Append(planet.Mass.ToString("#,##0.00")).AppendLine(" e")
            .Append("Radius:\t\t").Append(planet.Radius.ToString("0.00")).AppendLine(" e")
            .Append("Gravity:\t\t").AppendLine(planet.Gravity.ToString("0.00"))
            .Append("Pressure:\t\t").AppendLine(planet.Pressure.ToString("#,##0.00"))
            .Append("Day Length:\t").Append(planet.DayLength.ToString("#,##0.00")).AppendLine(" Hours")
            .Append("Year Length:\t").Append(planet.YearLength.ToString("#,##0.00")).AppendLine(" Earth Days")
            .Append("Temperature:\t").Append((planet.MinTemp - 273f).ToString("0")).Append(" to ").Append((planet.MaxTemp - 273f).ToString("0")).Append(" C");
        
        return geo.ToString();
    }

    /// <summary>
    /// Plain-text twin of GenerateSurveyGeneric with the same owner cases: -1 no colony, 0
    /// abandoned, otherwise owner and optional team.
    /// </summary>
    private static string GenerateSurveyGenericText(ISurveyGeneric survey)
    {
        StringBuilder sb = new();
        sb.Append(Strings.Label_Planet + "\t\t").AppendLine(survey.PlanetId).AppendLine();
        if (survey.ColonyName.Length > 0)
        {
            sb.Append(Strings.Label_ColonyName + "\t").AppendLine(survey.ColonyName);
        }
        sb.Append(Strings.Label_Population + "\t").AppendLine(survey.Population.ToString("#,0"));
        switch (survey.OwnerId)
        {
            case -1:
                sb.Append(Strings.NoColonyEstablished);
                break;
            case 0:
                sb.Append(Strings.Label_Owner + "\t\t" + Strings.Abandoned);
                break;
            default:
                sb.Append(Strings.Label_Owner + "\t\t").Append(survey.OwnerId).AppendLine()
                    .Append(Strings.Label_OwnerHandle + "\t").AppendLine(survey.OwnerHandle);
                if (survey.OwnerTeamId > 0)
                {
                    sb.Append(Strings.Label_OwnerTeam + "\t").Append(survey.OwnerTeamId).AppendLine()
                        .Append(Strings.Label_TeamHandle + "\t").AppendLine(survey.OwnerTeamHandle);
                }
                break;
        }
        return sb.ToString();
    }

    /// <summary>
    /// Plain-text system summary; coordinates always carry two decimals, unlike the slide.
    /// </summary>
    private static string GenerateSystemLibraryText(ISystemLibrary systemLibrary)
    {
        StringBuilder syslibtext = new();
        syslibtext.Append("System Information for System ").Append(systemLibrary.Star.Id).AppendLine(":")
            .Append("Location:\t\t(").Append(systemLibrary.Star.X.ToString("0.00")).Append(',').Append(systemLibrary.Star.Y.ToString("0.00")).AppendLine(")")
            .Append("Intensity:\t\t").Append(systemLibrary.Star.Intensity).AppendLine();

        foreach (var pStat in systemLibrary.Planets)
        {
            syslibtext.Append(pStat.PlanetId).Append(":\tHab: ").Append(pStat.HabitabilityRating.ToString("0.00%")).Append("\tMet: ").AppendLine(pStat.MetalRating.ToString("0.00%"));
        }
        return syslibtext.ToString();
    }

    private static string GenerateSurveyHistoryText(SurveyLibraryList surveyLibraryList, string planetId)
    {
        StringBuilder sb = new();
        // Keeps only entries for the requested planet and sorts them oldest first by LastUpdate.
        var surveyLibraries = surveyLibraryList.SurveyLibraries.Where(sl => sl.PlanetId == planetId).OrderBy(sl => sl.LastUpdate).ToList();
        // With no entries it returns a single "no history" line that names the requested planet.
        if (surveyLibraries.Count == 0)
        {
            sb.Append("No history results found for ").Append(planetId).AppendLine(".");
        }
        else
        {
            // The header takes the id from the first entry, which equals planetId because of the
            // filter.
            sb.Append("Survey History for ").Append(surveyLibraries[0].PlanetId).AppendLine(":");
            foreach (var sl in surveyLibraries)
            {
                sb.Append(sl.LastUpdate.ToLocalShortDateTimeString()).AppendLine(":")
                    .Append("Owner: ").Append(sl.OwnerId).Append(" - Population: ").AppendFormat("{0:#,##0}", sl.Population).AppendLine();
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Reads the delay in seconds from the preferences each time. A value of zero or less turns
    /// auto-clear off; the method then returns without touching an earlier timer, which can still
    /// fire.
    /// </summary>
    private Task StartRightPanelTimer()
    {
        var seconds = PriroLin.Common.Client.WPFClient.Settings.Preferences.RightPanelClearDelay;
        if (seconds <= 0)
        {
            return Task.CompletedTask;
        }
        // Disposing the previous timer means that only the countdown for the latest slide is left
        // running.
        _rightPanelTimer?.Dispose();
        // A delay of 15 seconds becomes 15000 milliseconds; AutoReset false below makes the timer
        // fire only once.
        _rightPanelTimer = new System.Timers.Timer(new TimeSpan(0, 0, seconds).TotalMilliseconds);
        _rightPanelTimer.Elapsed += TimerRightPanelElapsed;
        _rightPanelTimer.AutoReset = false;
        _rightPanelTimer.Enabled = true;
        _rightPanelTimer.Start();

        return Task.CompletedTask;
    }

    #region Generate Infos

    /// <summary>
    /// Builds the slide for the player's own status: identity, radio channels, autodump and, when a
    /// current ship exists, ship stock against the configured maximums.
    /// </summary>
    private void GeneratePlayerStatusSelf(Panel panel, IPlayerStatusSelf player)
    {
        StringBuilder sb = new();
        sb.AppendLine("Your Status:");
        sb.AppendLine();
        sb.Append("Ship Number:\t").Append(player.Id).AppendLine();
        sb.Append("Handle:\t\t").AppendLine(player.Handle);
        sb.Append("Team:\t\t").Append(player.TeamId).AppendLine();
        sb.Append("Team Handle:\t").AppendLine(player.TeamHandle);
        // Radio channels are marked as damaged unless the radio is active or the ship
        // configuration id is -1.
        sb.AppendLine(player.RadioActive || player.ShipConfigurationId == -1 ? "Radio Channels:\t" : "Radio Channels [Radio Damaged!]:\t");
        for (var i = 0; i < player.Radio.Count; i++)
        {
            // Channels are labelled A, B, C and so on by index. A line break follows index 3, 6
            // and so on, and the last one, so eight channels print as A–D, E–G, H.
            sb.Append(((char)('a' + i)).ToString().ToUpper()).Append(':').Append(player.Radio[i]).Append(' ');
            if (i == player.Radio.Count - 1 || i > 0 && i % 3 == 0)
            {
                sb.AppendLine();
            }
        }
        // AutoDump at zero or below shows "Off". A positive value shows "On" with the count, so 5
        // gives "On (5)", and int.MaxValue gives "On (Auto)".
        var addInfo = player.AutoDump <= 0 ? string.Empty : player.AutoDump < int.MaxValue ? " (" + player.AutoDump + ")" : " (Auto)";
        sb.Append("Autodump:\t").Append(player.AutoDump > 0 ? "On" : "Off").AppendLine(addInfo);
        sb.AppendLine();

        // The ship section appears only when a current ship is set. Single then requires exactly
        // one configuration with the player's id and throws otherwise, whereas the text version
        // falls back to "Unknown Ship".
        if (Client.ClientData.GalaxyData.CurrentShip != null)
        {
            ShipConfiguration ssc = Client.ClientData.GalaxyData.GalaxyShips.Single(i => i.Id == player.ShipConfigurationId);

            sb.AppendLine("Ship Information:")
                .Append("Class:\t\t").AppendLine(ssc.LongName)
                .Append("Max Safe Warp:\t").Append(player.MaxSafeWarp.ToString("0.00")).AppendLine(player.MaxSafeWarp != ssc.MaxWarp ? $" [{ssc.MaxWarp:0.00}]" : string.Empty)
                .Append("Hull Damage:\t").AppendLine(player.HullDamage.ToString("0.00%"))
                .Append("Fore Shields:\t").Append(player.ShieldForeActive.ToString("0.##")).Append('/').Append(player.ShieldForeAvailable).AppendLine(player.ShieldForeAvailable != ssc.MaxShieldFore ? $" [{ssc.MaxShieldFore}]" : string.Empty)
                .Append("Aft Shields:\t").Append(player.ShieldAftActive.ToString("0.##")).Append('/').Append(player.ShieldAftAvailable).AppendLine(player.ShieldAftAvailable != ssc.MaxShieldAft ? $" [{ssc.MaxShieldAft}]" : string.Empty)
                .Append("Fore Lasers:\t").Append(player.LaserFore).Append('/').Append(ssc.MaxLaserFore).AppendLine()
                .Append("Aft Lasers:\t").Append(player.LaserAft).Append('/').Append(ssc.MaxLaserAft).AppendLine()
                .Append("Torpedoes:\t").Append(player.StockTorpedo).Append('/').Append(ssc.MaxTorpedo).AppendLine()
                .Append("Missiles:\t\t").Append(player.StockMissile).Append('/').Append(ssc.MaxMissile).AppendLine()
                .Append("Probes:\t\t").Append(player.StockProbe).Append('/').Append(ssc.MaxProbe).AppendLine()
                .Append("Troops:\t\t").Append(player.StockTroops).Append('/').Append(ssc.MaxTroop).AppendLine()
                .Append("Fighters:\t").Append(player.StockFighter).Append('/').Append(ssc.MaxFighter).AppendLine()
                .Append("Guns:\t\t").Append(player.StockGun).Append('/').Append(ssc.MaxGun);
        }
        TextBlock tc = new()
        {
            Text = sb.ToString()
        };
        panel.Children.Add(tc);
    }

    /// <summary>
    /// The background is the Images.Ships.Slide property named after the ship's LongName. The
    /// Single lookup runs for each property and throws if the configuration is missing or
    /// duplicated. WinBoard must hold at least six entries, and each is left-aligned in six
    /// characters, three per line.
    /// </summary>
    private void GeneratePlayerWho(Panel panel, PlayerWho playerWho)
    {
        foreach (var pi in Images.Ships.Slide.GetType().GetProperties().Where(pi => pi.Name == Client.ClientData.GalaxyData.GalaxyShips.Single(sh => sh.Id == playerWho.ShipConfigurationId).LongName))
        {
            if (pi.GetValue(Images.Ships.Slide) is ImageBrush ib)
            {
                ib.AlignmentY = 0;
                panel.Background = ib;
            }
        }

        StringBuilder sb = new();

        sb.Append("Ship Number:\t").Append(playerWho.Id).AppendLine()
            .Append("Handle:\t\t").AppendLine(playerWho.Handle)
            .Append("Title:\t\t").AppendLine(playerWho.Title)
            .Append("Team:\t\t").AppendLine(playerWho.TeamName)
            .Append("Team Handle:\t").AppendLine(playerWho.TeamHandle)
            .Append("Ship:\t\t").AppendLine(Client.ClientData.GalaxyData.GalaxyShips.Single(s => s.Id == playerWho.ShipConfigurationId).LongName)
            .Append("Wins:\t\t").Append(playerWho.Wins).AppendLine()
            .Append("Losses:\t\t").Append(playerWho.Losses).AppendLine()
            .Append("Recent Wins:\t").AppendFormat("{0,-6}", playerWho.WinBoard[0]).Append('\t')
            .AppendFormat("{0,-6}", playerWho.WinBoard[1]).Append('\t').AppendFormat("{0,-6}", playerWho.WinBoard[2]).AppendLine()
            .Append("\t\t").AppendFormat("{0,-6}", playerWho.WinBoard[3]).Append('\t')
            .AppendFormat("{0,-6}", playerWho.WinBoard[4]).Append('\t').AppendFormat("{0,-6}", playerWho.WinBoard[5]).AppendLine()
            .Append("Status:\t\t").Append(playerWho.IsOnline ? "Online" : "Offline");
        TextBlock tb = new()
        {
            Text = sb.ToString()
        };
        panel.Children.Add(tb);
    }

    /// <summary>
    /// Shows a surveyed colony that is open for repair. The troops line appears only when the
    /// selected galaxy allows trading troops, and ammunition counts pass through
    /// FloorToPrecision(0) before they are formatted with "#,0".
    /// </summary>
    private void GenerateSurveyOpen(Panel panel, ISurveyOpen survey)
    {
        StringBuilder sb = new();
        sb.Append("Planet:\t\t").AppendLine(survey.PlanetId)
            .Append("Colony Name:\t").AppendLine(survey.ColonyName)
            .Append("Owner:\t\t").Append(survey.OwnerId).AppendLine()
            .Append("Owner Handle:\t").AppendLine(survey.OwnerHandle)
            .Append("Owner Team:\t").Append(survey.OwnerTeamId).AppendLine()
            .Append("Team Handle:\t").AppendLine(survey.OwnerTeamHandle)
            .Append("Population:\t").AppendLine(survey.Population.ToString("#,0"))
            .AppendLine().AppendLine("Available Surplus:");
        if (Client.ClientData.GalaxyData.SelectedGalaxy.AllowTradeTroops)
        {
            sb.Append("Troops:\t\t").AppendLine(survey.Troops.ToString("#,0"));
        }
        sb.Append("Torpedoes:\t").AppendLine(survey.Torpedoes.FloorToPrecision(0).ToString("#,0"))
            .Append("Missiles:\t\t").AppendLine(survey.Missiles.FloorToPrecision(0).ToString("#,0"))
            .Append("Probes:\t\t").AppendLine(survey.Probes.FloorToPrecision(0).ToString("#,0"))
            .Append("Status:\t\tOpen for repair");
        TextBlock tb = new()
        {
            Text = sb.ToString()
        };
        panel.Children.Add(tb);
    }

    /// <summary>
    /// Also lists ship stock for each active configuration with a positive ShipyardShipId.
    /// Reflection looks for a property "Ship" plus that id, so id 3 reads "Ship3", and the line is
    /// written only when the property exists and holds a double.
    /// </summary>
    private void GenerateSurveySelf(Panel panel, ISurveySelf survey)
    {
        StringBuilder sb = new();
        sb.Append("Planet:\t\t").AppendLine(survey.PlanetId)
            .Append("Colony Name:\t").AppendLine(survey.ColonyName)
            .AppendLine("Owner:\t\tYour Colony")
            .Append("Population:\t").AppendLine(survey.Population.ToString("#,0"))
            .Append("Troops:\t\t").AppendLine(survey.Troops.ToString("#,0"))
            .Append("Guns:\t\t").AppendLine(survey.Guns.FloorToPrecision(2).ToString("#,0.##"))
            .Append("Torpedoes:\t").AppendLine(survey.Torpedoes.FloorToPrecision(2).ToString("#,0.##"))
            .Append("Missiles:\t\t").AppendLine(survey.Missiles.FloorToPrecision(2).ToString("#,0.##"))
            .Append("Probes:\t\t").AppendLine(survey.Probes.FloorToPrecision(2).ToString("#,0.##"))
            .Append("Fighters:\t").AppendLine(survey.Fighters.FloorToPrecision(2).ToString("#,0.##"));
        foreach (var ssc in Client.ClientData.GalaxyData.GalaxyShips.Where(scc => scc.Active && scc.ShipyardShipId > 0))
        {
            if (survey.GetType().GetProperty("Ship" + ssc.ShipyardShipId) is { } prop &&
                prop.GetValue(survey) is double s)
            {
                sb.Append(ssc.LongName).Append("s:\t")
                    .AppendLine(s.FloorToPrecision(2).ToString("0.00"));
            }
        }
        TextBlock tb = new()
        {
            Text = sb.ToString()
        };
        panel.Children.Add(tb);
    }

    /// <summary>
    /// A probe in a star system shows that system, otherwise hyperspace. The target line with its
    /// distance appears only when Target is positive and differs from the current system; Target is
    /// used directly as the index into the star list.
    /// </summary>
    private void GenerateProbeStatus(Panel panel, Projectile projectile)
    {
        StringBuilder sb = new();
        sb.AppendLine("Probe Status:").AppendLine();
        if (projectile.InStarspace)
        {
            sb.Append("Location:\tSystem ").Append(projectile.InStar).AppendLine();
        }
        else
        {
            sb.AppendLine("Location:\tHyperspace");
        }
        if (projectile.Target != projectile.InStar && projectile.Target > 0)
        {
            var target = Client.ClientData.GalaxyData.GalaxyStars.Stars[projectile.Target];
            var distanceLy = SEMath.CalcDistance(projectile.X, projectile.Y, target.X, target.Y);

            sb.Append("Target:\t\t").Append(projectile.Target)
                .Append(" (").AppendFormat("{0:0.##}", distanceLy).AppendLine(" LY)");
        }
        sb.Append("Energy:\t\t").Append(projectile.Energy).AppendLine()
            .Append("Velocity:\t").Append(projectile.Velocity);
        TextBlock tb = new()
        {
            Text = sb.ToString()
        };
        panel.Children.Add(tb);
    }

    #endregion

    #region Generate Info Text

    /// <summary>
    /// Dispatches on the runtime type's simple name rather than on pattern matches, so a derived
    /// type with another name, or a Projectile, gets an empty string. A null first element throws
    /// here.
    /// </summary>
    private string ConvertInfoToText(object?[] objects)
    {
        switch (objects[0]!.GetType().Name)
        {
            case "GalaxyInfo":
                return GenerateGalaxyInfoText(Client.ClientData.GalaxyData.SelectedGalaxy);
            case "PlanetStat":
                return GeneratePlanetStatsText((PlanetStat)objects[0]!);
            case "PlayerStatusSelf":
                return GeneratePlayerStatusSelfText((PlayerStatusSelf)objects[0]!);
            case "PlayerWho":
                return GeneratePlayerWhoText((PlayerWho)objects[0]!);
            case "SurveyGeneric":
                return GenerateSurveyGenericText((SurveyGeneric)objects[0]!);
            case "SurveyLibraryList":
                return GenerateSurveyHistoryText((SurveyLibraryList)objects[0]!, (string)objects[1]!);
            case "SurveyOpen":
                return GenerateSurveyOpenText((SurveyOpen)objects[0]!);
            case "SurveySelf":
                return GenerateSurveySelfText((SurveySelf)objects[0]!);
            case "SystemLibrary":
                if (Client.ClientData.GalaxyData.UI.ProvinceMap.IsVisible)
                {
                    Client.ClientData.GalaxyData.UI.ProvinceMap.UpdateMap();
                }
                return GenerateSystemLibraryText((SystemLibrary)objects[0]!);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Plain-text status. It always writes the ship header, always brackets MaxWarp, and prints
    /// "Unknown Ship" when no configuration matches, instead of throwing.
    /// </summary>
    private string GeneratePlayerStatusSelfText(IPlayerStatusSelf player)
    {
        StringBuilder sb = new();
        sb.AppendLine("Your Status:").AppendLine()
            .Append("Ship Number:\t").Append(player.Id).AppendLine()
            .Append("Handle:\t\t").AppendLine(player.Handle)
            .Append("Team:\t\t").Append(player.TeamId).AppendLine()
            .Append("Team Handle:\t").AppendLine(player.TeamHandle)
            .AppendLine(player.RadioActive || player.ShipConfigurationId == -1 ? "Radio Channels:\t" : "Radio Channels [Radio Damaged!]:\t");

        for (var i = 0; i < player.Radio.Count; i++)
        {
            sb.Append(((char)('a' + i)).ToString().ToUpper()).Append(':').Append(player.Radio[i]).Append(' ');
            if (i == player.Radio.Count - 1 || i > 0 && i % 3 == 0)
            {
                sb.AppendLine();
            }
        }
        var addInfo = player.AutoDump <= 0 ? string.Empty : player.AutoDump < int.MaxValue ? " (" + player.AutoDump + ")" : " (Auto)";
        sb.Append("Autodump:\t").Append(player.AutoDump > 0 ? "On" : "Off").AppendLine(addInfo)
            .AppendLine().AppendLine("Ship Information:");
        var ssc = Client.ClientData.GalaxyData.GalaxyShips.FirstOrDefault(i => i.Id == player.ShipConfigurationId);
        if (ssc != null)
        {
            sb.Append("Class:\t\t").AppendLine(ssc.LongName)
                .Append("Max Safe Warp:\t").Append(player.MaxSafeWarp.ToString("0.00")).Append(" [").Append(ssc.MaxWarp.ToString("0.00")).AppendLine("]")
                .Append("Hull Damage:\t").AppendLine(player.HullDamage.ToString("0.00%"))
                .Append("Fore Shields:\t").Append(player.ShieldForeActive).Append('/').Append(player.ShieldForeAvailable).AppendLine()
                .Append("Aft Shields:\t").Append(player.ShieldAftActive).Append('/').Append(player.ShieldAftAvailable).AppendLine()
                .Append("Fore Lasers:\t").Append(player.LaserFore).Append('/').Append(ssc.MaxLaserFore).AppendLine()
                .Append("Aft Lasers:\t").Append(player.LaserAft).Append('/').Append(ssc.MaxLaserAft).AppendLine()
                .Append("Torpedoes:\t").Append(player.StockTorpedo).Append('/').Append(ssc.MaxTorpedo).AppendLine()
                .Append("Missiles:\t\t").Append(player.StockMissile).Append('/').Append(ssc.MaxMissile).AppendLine()
                .Append("Probes:\t\t").Append(player.StockProbe).Append('/').Append(ssc.MaxProbe).AppendLine()
                .Append("Troops:\t\t").Append(player.StockTroops).Append('/').Append(ssc.MaxTroop).AppendLine()
                .Append("Fighters:\t\t").Append(player.StockFighter).Append('/').Append(ssc.MaxFighter).AppendLine()
                .Append("Guns:\t\t").Append(player.StockGun).Append('/').Append(ssc.MaxGun);
        }
        else
        {
            sb.AppendLine("Class:\t\tUnknown Ship");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Plain-text twin of GeneratePlayerWho without the background lookup; it still needs exactly
    /// one matching configuration and six WinBoard entries.
    /// </summary>
    private string GeneratePlayerWhoText(PlayerWho playerWho)
    {
        StringBuilder sb = new();
        sb.Append("Ship Number:\t").Append(playerWho.Id).AppendLine()
            .Append("Handle:\t\t").AppendLine(playerWho.Handle)
            .Append("Title:\t\t").AppendLine(playerWho.Title)
            .Append("Team:\t\t").AppendLine(playerWho.TeamName)
            .Append("Team Handle:\t").AppendLine(playerWho.TeamHandle)
            .Append("Ship:\t\t").AppendLine(Client.ClientData.GalaxyData.GalaxyShips.Single(s => s.Id == playerWho.ShipConfigurationId).LongName)
            .Append("Wins:\t\t").Append(playerWho.Wins).AppendLine()
            .Append("Losses:\t\t").Append(playerWho.Losses).AppendLine()
            .Append("Recent Wins:\t").AppendFormat("{0,-6}", playerWho.WinBoard[0]).Append('\t')
            .AppendFormat("{0,-6}", playerWho.WinBoard[1]).Append('\t').AppendFormat("{0,-6}", playerWho.WinBoard[2]).AppendLine()
            .Append("\t\t").AppendFormat("{0,-6}", playerWho.WinBoard[3]).Append('\t')
            .AppendFormat("{0,-6}", playerWho.WinBoard[4]).Append('\t').AppendFormat("{0,-6}", playerWho.WinBoard[5]).AppendLine()
            .Append("Status:\t\t").Append(playerWho.IsOnline ? "Online" : "Offline");
        return sb.ToString();
    }

    private string GenerateSurveyOpenText(ISurveyOpen survey)
    {
        StringBuilder sb = new();
        sb.Append("Planet:\t\t").AppendLine(survey.PlanetId)
            .Append("Colony Name:\t").AppendLine(survey.ColonyName)
            .Append("Owner:\t\t").Append(survey.OwnerId).AppendLine()
            .Append("Owner Handle:\t").AppendLine(survey.OwnerHandle)
            .Append("Owner Team:\t").Append(survey.OwnerTeamId).AppendLine()
            .Append("Team Handle:\t").AppendLine(survey.OwnerTeamHandle)
            .Append("Population:\t").AppendLine(survey.Population.ToString("#,0"))
            .AppendLine().AppendLine("Available Surplus:");
        // Troops are converted to float before FloorToPrecision here, whereas the slide version
        // formats them directly.
        if (Client.ClientData.GalaxyData.SelectedGalaxy.AllowTradeTroops)
        {
            sb.Append("Troops:\t\t").AppendLine(((float)survey.Troops).FloorToPrecision(0).ToString("#,0"));
        }
        sb.Append("Torpedoes:\t").AppendLine(survey.Torpedoes.FloorToPrecision(0).ToString("#,0"))
            .Append("Missiles:\t\t").AppendLine(survey.Missiles.FloorToPrecision(0).ToString("#,0"))
            .Append("Probes:\t\t").AppendLine(survey.Probes.FloorToPrecision(0).ToString("#,0"))
            .Append("Status:\t\tOpen for repair");
        return sb.ToString();
    }

    private string GenerateSurveySelfText(ISurveySelf survey)
    {
        StringBuilder sb = new();
        sb.Append("Planet:\t\t").AppendLine(survey.PlanetId)
            .Append("Colony Name:\t").AppendLine(survey.ColonyName)
            .AppendLine("Owner:\t\tYour Colony")
            .Append("Population:\t").AppendLine(survey.Population.ToString("#,0"))
            .Append("Troops:\t\t").AppendLine(((float)survey.Troops).FloorToPrecision(0).ToString("#,0"))
            .Append("Guns:\t\t").AppendLine(survey.Guns.FloorToPrecision(2).ToString("#,0.##"))
            .Append("Torpedoes:\t").AppendLine(survey.Torpedoes.FloorToPrecision(2).ToString("#,0.##"))
            .Append("Missiles:\t\t").AppendLine(survey.Missiles.FloorToPrecision(2).ToString("#,0.##"))
            .Append("Probes:\t\t").AppendLine(survey.Probes.FloorToPrecision(2).ToString("#,0.##"))
            .Append("Fighters:\t\t").AppendLine(survey.Fighters.FloorToPrecision(2).ToString("#,0.##"));

        foreach (var ssc in Client.ClientData.GalaxyData.GalaxyShips.Where(scc => scc.Active && scc.ShipyardShipId > 0))
        {
            // Unlike the slide, any existing property is used: a null value shows as 0.00, and a
            // value that is not a double makes the cast throw. Names under eight characters get an
            // extra tab for alignment.
            if (survey.GetType().GetProperty("Ship" + ssc.ShipyardShipId) is { } prop)
            {
                sb.Append(ssc.LongName).Append("s:\t")
                    .Append(ssc.LongName.Length < 8 ? "\t" : string.Empty)
                    .AppendLine(((double?)prop.GetValue(survey)).GetValueOrDefault().FloorToPrecision(2).ToString("0.00"));
            }
        }
        return sb.ToString();
    }

    #endregion

    /// <summary>
    /// Right click anywhere on the content clears a slide; when only the ship list is shown,
    /// ClearRightPanel does nothing.
    /// </summary>
    private async void MainContentRightMouseDown(object sender, MouseButtonEventArgs e)
    {
        await ClearRightPanel();
    }

    /// <summary>
    /// Elapsed is raised on a thread-pool thread, so the clear is posted to the UI synchronization
    /// context; MainContent is passed as state but not read. The firing timer disposes itself
    /// afterwards because, with AutoReset off, it will not fire again.
    /// </summary>
    private void TimerRightPanelElapsed(object? sender, ElapsedEventArgs e)
    {
        UIThread.UISyncContext.Post(state =>
        {
            ClearRightPanel();
        }, MainContent);
        (sender as IDisposable)?.Dispose();
    }
}
