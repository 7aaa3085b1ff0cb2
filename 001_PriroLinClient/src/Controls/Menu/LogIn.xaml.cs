/*
 * A WPF login panel that passes the typed username and password to the flight service client's
 * Connect when the Log In button is clicked or Enter is released in the password box. If Connect
 * throws, the exception message is used as a resource key, and the localized text is shown in the
 * status line and its tooltip. One tooltip, built in the constructor, warns while Caps Lock is
 * toggled. It is re-checked when the password box gains focus or gets a key up, and closed when
 * the box loses focus. Hyperlinks tagged "SignUp" or "ForgotPassword" open the matching website
 * pages.
 */
using PriroLin.Client.Classes;
using PriroLin.Client.Classes.Converters;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.Resources.Text;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace PriroLin.Client.Controls.Menu
{
    /// <summary>
    /// Interaction logic for LogIn.xaml
    /// </summary>
    internal partial class LogIn
    {
        private readonly ToolTip _passwordToolTip = new();

        /// <summary>
        /// The Caps Lock tooltip is built once and reused, and is anchored below the password box.
        /// </summary>
        public LogIn()
        {
            this.InitializeComponent();
            // Password
            this._passwordToolTip.Content = Strings.CapsWarning;
            this._passwordToolTip.Background = SEColors.Yellow.ToBrushColor();
            this._passwordToolTip.Foreground = SEColors.Black.ToBrushColor();
            this._passwordToolTip.FontWeight = FontWeights.Bold;
            this._passwordToolTip.BorderBrush = SEColors.Red.ToBrushColor();
            this._passwordToolTip.BorderThickness = new Thickness(2);

            this._passwordToolTip.Placement = PlacementMode.Bottom;
            this._passwordToolTip.PlacementTarget = this.Password;
        }

        private IPriroLinClient Client => this.GetParentClient();

        private async void ProcessLogin()
        {
            // The status text is cleared before each attempt, so an error from an earlier try is
            // not left showing during a new one.
            this.LogInStatus.ToolTip = this.LogInStatus.Text = string.Empty;
            App.DoEvents();

            try
            {
                // Connect is always asked not to remember the login.
                bool rememberMe = false;
                await this.Client.ClientData.FlightServiceClient.Connect(this.Username.Text, this.Password.Password, rememberMe);
            }
            catch (Exception ex)
            {
                // The exception message is treated as a key into the string resources rather than
                // shown as is, and the same text fills both the status text and its tooltip.
                this.LogInStatus.ToolTip = this.LogInStatus.Text = Strings.ResourceManager.GetString(ex.Message, CultureInfo.CurrentCulture)!;
            }
        }

        private void ShowCapsWarning()
        {
            // Only the exact Toggled state opens the warning; while Caps Lock itself is held down
            // the state also carries Down, so the check waits for the key up.
            this._passwordToolTip.IsOpen = Keyboard.GetKeyStates(Key.CapsLock) == KeyStates.Toggled;
            // The tooltip is attached only while open, so hovering the box shows nothing when Caps
            // Lock is off.
            this.Password.ToolTip = this._passwordToolTip.IsOpen ? this._passwordToolTip : null;
        }

        private void LoginClick(object? sender, RoutedEventArgs e) => this.ProcessLogin();

        /// <summary>
        /// This runs on every key up, so pressing Caps Lock updates the warning at once.
        /// </summary>
        private void PasswordKeyUp(object? sender, KeyEventArgs e)
        {
            this.ShowCapsWarning();
            if (e.Key == Key.Enter)
            {
                this.ProcessLogin();
            }
        }

        /// <summary>
        /// Both input boxes share this handler, and selecting all lets new typing replace the old
        /// entry.
        /// </summary>
        private void TextBoxGotFocus(object? sender, RoutedEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                textBox.SelectAll();
            }
            else if (sender is PasswordBox passwordBox)
            {
                this.ShowCapsWarning();
                passwordBox.SelectAll();
            }
        }

        private void LogInLoaded(object sender, RoutedEventArgs e) => this.Username.Focus();

        /// <summary>
        /// The link's Tag string chooses the page, and any other tag is ignored.
        /// </summary>
        private void HyperlinkClick(object? sender, RoutedEventArgs e)
        {
            if (sender is Hyperlink link)
            {
                if (link.Tag is string url)
                {
                    switch (url)
                    {
                        case "SignUp":
                            UrlHelper.LaunchUrl(Website.SignUp);
                            break;
                        case "ForgotPassword":
                            UrlHelper.LaunchUrl(Website.ForgotPassword);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The tooltip is closed and detached, so it cannot reappear on hover once focus has left
        /// the box.
        /// </summary>
        private void PasswordLostFocus(object sender, RoutedEventArgs e)
        {
            this._passwordToolTip.IsOpen = false;
            this.Password.ToolTip = null;
        }
    }
}
