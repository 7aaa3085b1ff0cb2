/*
 * Runs a modal prompt built around one combo box whose filling and checking depend on an
 * InputType. On load, InputDialogLoaded fills the choices for that type: star numbers, player or
 * team lists fetched asynchronously, number ranges, team permission names, quick chat phrases or
 * archived galaxies. ValidateInput then applies that type's rule to the typed or selected value.
 * OK sets DialogResult only when validation passes. Enter closes once validation passes but leaves
 * DialogResult unset, so the Validated flag records the outcome. For chat prompts, the radio
 * channel buttons are rebuilt from the player's channel list, and rebuilt again after retuning.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PriroLin.Client.Classes;
using PriroLin.Client.Classes.Converters;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlayerData;
using PriroLin.Common.Resources.Text;
using PriroLin.Common.Client;

namespace PriroLin.Client.Controls;

internal sealed partial class InputDialog : Window
{
    /// <summary>
    /// Selects both the fill in InputDialogLoaded and the rule in ValidateInput. A value missing
    /// from either switch throws NotSupportedException.
    /// </summary>
    internal enum InputType : byte
    {
        Text,
        Star,
        Player,
        Team,
        Drydock,
        TeamPermission,
        YesNo,
        Attack,
        Chat,
        Command,
        Import,
        ArchivedGalaxyList
    }

    readonly InputType _inputType;
    /// <summary>
    /// Its meaning depends on the type. For Drydock it is the range bound and preset text, for
    /// Attack the largest ship count and preset text, and for TeamPermission the flags value, cast
    /// to byte.
    /// </summary>
    readonly int _defaultValue;

    bool validated;

    public bool Validated
    {
        get => validated;
        private set => validated = value;
    }

    /// <summary>
    /// Resolved again on every access through GetParentClient rather than cached.
    /// </summary>
    IPriroLinClient Client => this.GetParentClient();

    public InputDialog(InputType inputType, string title, string statement, int defaultValue)
    {
        InitializeComponent();
        _inputType = inputType;
        InputStatement.Text = statement;
        WindowStyle = WindowStyle.SingleBorderWindow;
        Title = title;
        Topmost = true;
        _defaultValue = defaultValue;
    }

    public InputDialog(InputType inputType, string title, string statement) : this(inputType, title, statement, 0) { }

    public InputDialog(InputType inputType, string statement) : this(inputType, string.Empty, statement, 0) { }

    /// <summary>
    /// Blocks until the dialog closes. Only a DialogResult of true maps to Yes, so Cancel, Escape
    /// or an Enter close, which all leave it null, give No.
    /// </summary>
    public static MessageBoxResult Show(InputType inputType, string message, string title, bool showWarningIcon = false)
    {
        var input = new InputDialog(inputType, title, message);

        if (showWarningIcon)
        {
            input.InputIcon.Source = Imaging.CreateBitmapSourceFromHIcon(System.Drawing.SystemIcons.Warning.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            input.InputIcon.Visibility = Visibility.Visible;
        }

        input.ShowDialog();

        return input.DialogResult == true ? MessageBoxResult.Yes : MessageBoxResult.No;
    }

    private void FocusTextBox(bool? selectAll)
    {
        Input.ApplyTemplate();
        // The editable text box lives inside the combo box template. ApplyTemplate is called first
        // so the named part exists before FindName looks it up.
        var textBox = (TextBox)Input.Template.FindName("PART_EditableTextBox", Input);

        if (selectAll == true)
        {
            textBox.SelectAll();
        }

        textBox.Focus();
    }

    private bool ValidateInput()
    {
        // A visible, editable, empty box fails before any type rule runs. Hidden inputs, as for
        // YesNo and Import, skip this check.
        if (Input.IsVisible && Input.IsEditable && Input.Text.Length == 0)
        {
            return false;
        }

        switch (_inputType)
        {
            case InputType.Text or InputType.TeamPermission or InputType.YesNo or InputType.Chat or InputType.Command or InputType.Import or InputType.ArchivedGalaxyList:
                Validated = true;
                break;

            case InputType.Star:
                // A failed parse leaves starNumber at 0, so non-numeric text passes only if the
                // galaxy has a star keyed 0.
                int.TryParse(Input.Text, out int starNumber);

                if (Client.ClientData.GalaxyData.GalaxyStars.Stars.ContainsKey(starNumber))
                {
                    Validated = true;
                }

                break;

            case InputType.Player or InputType.Team:
                // When the user typed rather than picked, the text is matched case-insensitively
                // against number, then handle, then name, and the first kind that matches wins.
                // For example, typing "0" in a Player prompt becomes the player's own Id. In a
                // Team prompt it becomes the own TeamId only when that is above 0, and otherwise
                // stays "0".
                if (Input.SelectedIndex == -1)
                {
                    var match = Input.Text.ToLower();

                    if (match == "0")
                    {
                        if (_inputType == InputType.Player)
                        {
                            match = Client.ClientData.GalaxyData.PlayerStatusSelf.Id.ToString();
                        }
                        else if (_inputType == InputType.Team && Client.ClientData.GalaxyData.PlayerStatusSelf.TeamId > 0)
                        {
                            match = Client.ClientData.GalaxyData.PlayerStatusSelf.TeamId.ToString();
                        }
                    }

                    var threePartIds = (IEnumerable<ThreePartId>)Input.ItemsSource;

                    if (threePartIds.Any(tpi => tpi.Number.ToString() == match))
                    {
                        // Single throws if more than one item shares the matched number. The same
                        // holds for handle and name below.
                        Input.SelectedItem = threePartIds.Single(tpi => tpi.Number.ToString() == match);
                    }

                    if (Input.SelectedItem == null && threePartIds.Any(tpi => tpi.Handle.ToLower() == match))
                    {
                        Input.SelectedItem = threePartIds.Single(tpi => tpi.Handle.ToLower() == match);
                    }

                    if (Input.SelectedItem == null && threePartIds.Any(tpi => tpi.Name.ToLower() == match))
                    {
                        Input.SelectedItem = threePartIds.Single(tpi => tpi.Name.ToLower() == match);
                    }
                }

                if (Input.SelectedItem != null)
                {
                    Validated = true;
                }

                break;

            case InputType.Attack:
                // Attacks need a positive count. Drydock below accepts any integer, including zero
                // and negatives, matching its range running below zero.
                if (int.TryParse(Input.Text, out int ships) && ships > 0)
                {
                    Validated = true;
                }

                break;

            case InputType.Drydock:
                if (int.TryParse(Input.Text, out int amount))
                {
                    Validated = true;
                }

                break;

            default:
                throw new NotSupportedException();
        }

        return Validated;
    }

    /// <summary>
    /// Disables the box and shows one placeholder item while a remote list loads. The box is only
    /// enabled again when the fetch returns a list, so a null result leaves the placeholder showing
    /// and the box disabled.
    /// </summary>
    private void SetLoading()
    {
        Input.IsEnabled = false;

        Input.ItemsSource = new List<ThreePartId>
        {
            new(0, Strings.Loading, Strings.PleaseWait)
        };
        Input.SelectedIndex = 0;
    }

    private void OkClick(object sender, RoutedEventArgs e)
    {
        if (ValidateInput())
        {
            DialogResult = true;
            Close();
        }
        else
        {
            FocusTextBox(true);
        }
    }

    private void CancelClick(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private void CheckForEnter(object sender, System.Windows.Input.KeyEventArgs e)
    {
        switch (e.Key)
        {
            // Enter falls through to the shared Close only when validation passes, and a failing
            // Enter does nothing here. Escape closes without validating.
            case System.Windows.Input.Key.Enter when ValidateInput():
            case System.Windows.Input.Key.Escape:
                Close();
                break;
        }
    }

    /// <summary>
    /// Also called again by TuneRadioChannelClick to rebuild the chat channel buttons.
    /// TeamPermission and YesNo return early and skip the final focus, since their box is read-only
    /// or hidden. Every other branch ends by focusing the text box without selecting it.
    /// </summary>
    private async void InputDialogLoaded(object sender, RoutedEventArgs e)
    {
        switch (_inputType)
        {
            case InputType.Star:
                Input.ItemsSource = Client.ClientData.GalaxyData.GalaxyStars.Stars.OrderBy(s => s.Key).Select(s => s.Key);

                if (string.IsNullOrWhiteSpace(Title))
                {
                    Title = Strings.EnterAStar;
                }

                break;

            case InputType.Player:
                SetLoading();

                var players = await Client.ClientData.FlightServiceClient.GetPlayersList();

                if (players != null)
                {
                    Input.ItemsSource = players.OrderBy(p => p.Number);
                    Input.IsEnabled = true;
                }

                break;

            case InputType.Team:
                SetLoading();

                var teams = await Client.ClientData.FlightServiceClient.GetTeamsList();

                if (teams != null)
                {
                    Input.ItemsSource = teams.OrderBy(t => t.Number);
                    Input.IsEnabled = true;
                }

                break;

            case InputType.Drydock:
                Title = Strings.Drydock + " " + Title;
                var availableDrydockOperations = new List<int>();

                // Runs from the negative bound up to the positive one. For example, a default of 3
                // gives the seven choices -3 through 3, with "3" preset in the text.
                for (var i = 0 - _defaultValue; i <= _defaultValue; i++)
                {
                    availableDrydockOperations.Add(i);
                }

                Input.ItemsSource = availableDrydockOperations;
                Input.Text = _defaultValue.ToString();
                FocusTextBox(true);
                break;

            case InputType.Attack:
                var attackShips = new List<int>();

                // Offers 0 up to the default ship count, e.g. 0 to 5 for a default of 5.
                for (var i = 0; i <= _defaultValue; i++)
                {
                    attackShips.Add(i);
                }

                Input.ItemsSource = attackShips;
                Input.Text = _defaultValue.ToString();
                FocusTextBox(true);
                break;

            case InputType.TeamPermission:
                Input.IsEditable = false;
                var converter = new TeamControlFlagsConverter();

                // Each flag value is shown through the converter's text. SelectedValue is
                // converted the same way so that it equals one of those items.
                Input.ItemsSource = Enum.GetValues(typeof(TeamControlFlags)).Cast<object>().Select(tcf => converter.Convert(tcf, typeof(TeamControlFlags), null, null));
                Input.SelectedValue = converter.Convert((TeamControlFlags)(byte)_defaultValue, typeof(TeamControlFlags), null, null);

                return;

            case InputType.YesNo:
                Input.Visibility = Visibility.Hidden;
                OkButton.Content = Strings.Yes;
                CancelButton.Content = Strings.No;
                CancelButton.Focus();
                return;

            case InputType.Text or InputType.Command:
                MinWidth = 300;
                // Falls back to 1024 when the dialog's Parent is not a Window.
                MaxWidth = (Parent as Window)?.ActualWidth ?? 1024;
                break;

            case InputType.Chat:
                MinWidth = MaxWidth = 650;
                RadioChoices.Visibility = Visibility.Visible;

                var letter = 'a';
                // Uses the galaxy player's radio channels when a galaxy is selected and its status
                // is present, otherwise the global channels.
                var lastKnownRadioChannels = Client.ClientData.SelectedGalaxyId > 0 && Client.ClientData.GalaxyData.PlayerStatusSelf != null ? Client.ClientData.GalaxyData.PlayerStatusSelf.Radio : Client.ClientData.GlobalData.GlobalSelf.GlobalRadioChannels;
                var selectedChannel = 'a';
                // Remembers the checked letter before the buttons are rebuilt, so a reload after
                // tuning keeps the same channel. The first load defaults to 'a'.
                var currentChannel = RadioChannels.Children.OfType<RadioButton>().SingleOrDefault(r => r.IsChecked == true);

                if (currentChannel != null)
                {
                    selectedChannel = (char)currentChannel.Tag;
                }

                RadioChannels.Children.Clear();

                foreach (var channel in lastKnownRadioChannels)
                {
                    // Letters are assigned in channel order, so the first channel is tagged 'a'
                    // and labelled "A:" followed by its number.
                    RadioChannels.Children.Add(new RadioButton
                    {
                        Content = $"{letter.ToString().ToUpper()}:{channel}",
                        Tag = letter++
                    });
                }

                // Single throws if no rebuilt button carries the remembered letter, for example
                // when the list is shorter than before.
                RadioChannels.Children.OfType<RadioButton>().Single(r => (char)r.Tag == selectedChannel).IsChecked = true;
                Input.ItemsSource = new[] { Strings.Yes, Strings.No, Strings.OnMyWay, Strings.AFK, Strings.BRB };
                // Pins the box at its current height.
                Input.MaxHeight = Input.ActualHeight;
                break;

            case InputType.Import:
                Title = Strings.SelectItemsToImport;
                Input.Visibility = Visibility.Hidden;
                ImportDisplay.Visibility = Visibility.Visible;
                break;

            case InputType.ArchivedGalaxyList:
                Title = Strings.Label_SelectAGalaxy;
                Input.ItemsSource = await Client.ClientData.FlightServiceClient.GetArchivedGalaxies();
                break;

            default:
                throw new NotSupportedException();
        }

        FocusTextBox(false);
    }

    private async void TuneRadioChannelClick(object sender, RoutedEventArgs e)
    {
        var tuneDialog = new TuneDialog(((char)RadioChannels.Children.OfType<RadioButton>().Single(r => r.IsChecked == true).Tag))
        {
            Topmost = true
        };

        if (tuneDialog.ShowDialog() == true)
        {
            // After the tune is confirmed, waits in 1 ms steps until the channel list at the
            // chosen letter's index reports the entered number. It then reloads so the button
            // labels show the new channel.
            while ((Client.ClientData.SelectedGalaxyId > 0 && Client.ClientData.GalaxyData.PlayerStatusSelf != null ? Client.ClientData.GalaxyData.PlayerStatusSelf.Radio : Client.ClientData.GlobalData.GlobalSelf.GlobalRadioChannels)[tuneDialog.ChannelLetters.SelectedIndex] != int.Parse(tuneDialog.ChannelNumber.Text))
            {
                // ReSharper disable once MethodSupportsCancellation
                await Task.Delay(1);
            }

            InputDialogLoaded(this, null);
        }
    }

    private void SendSecureMessageClick(object sender, RoutedEventArgs e)
    {
        // Opens the message dialog without blocking and closes this prompt.
        new SendMessageDialog().Show();
        Close();
    }
}
