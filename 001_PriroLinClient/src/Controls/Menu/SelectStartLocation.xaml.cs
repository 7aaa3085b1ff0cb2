/*
 * A start-location picker that builds one button per dictionary entry, keyed by location name,
 * with the value as an optional note, and ends with a back button. Locations listed in the
 * selected galaxy's ImpList get the imperial-base label in front. A click sends the location name
 * to SelectStartLocation, and the result decides the next step: Success moves to Flight state,
 * while LackOwnership and Failure show a message box and keep the screen. The back button and
 * Escape both go through Cancel to the galaxy main menu.
 */
using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.FlightService;
using PriroLin.Common.Resources.Text;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PriroLin.Client.Controls.Menu
{
    /// <summary>
    /// Interaction logic for SelectStartLocation.xaml
    /// </summary>
    internal partial class SelectStartLocation
    {
        public SelectStartLocation(Dictionary<string, string> startLocationList)
        {
            this.InitializeComponent();
            StackPanel sp = new();
            KeyboardNavigation.SetTabNavigation(sp, KeyboardNavigationMode.Local);
            KeyboardNavigation.SetTabIndex(sp, 1);

            TextBlock instructionTextBlock = new()
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                Text = Strings.Label_SelectAStartingLocation + Environment.NewLine,
            };
            _ = sp.Children.Add(instructionTextBlock);

            foreach (KeyValuePair<string, string> location in startLocationList)
            {
                Button button = new()
                {
                    Content = string.IsNullOrWhiteSpace(location.Value) ? location.Key : $"{location.Key} ({location.Value})",
                    Tag = location.Key,
                };
                // The ImpList check uses the key, and the prefix is added in front of the label
                // already built, including any note in parentheses.
                if (this.Client.ClientData.GalaxyData.SelectedGalaxy.ImpList.Contains(location.Key))
                {
                    button.Content = $"{Strings.ImperialBase} {button.Content}";
                }
                button.Click += this.LocationClick;
                _ = sp.Children.Add(button);
            }

            // The back button is added after every location, so it is always last in the panel and
            // in tab order.
            Button backToMenusButton = new()
            {
                Content = Strings.BackToMenus
            };
            backToMenusButton.Click += this.BackToMenusClick;
            _ = sp.Children.Add(backToMenusButton);

            _ = this.MainContent.Children.Add(sp);
        }

        private IPriroLinClient Client => this.GetParentClient();

        /// <summary>
        /// The back button and Escape share this, so both leave the same way.
        /// </summary>
        private async Task Cancel()
        {
            await this.Client.ChangeState(this, ClientState.MenuGalaxyMain);
        }

        private async void LocationClick(object? sender, RoutedEventArgs e)
        {
            App.DoEvents();
            if (sender is Button button)
            {
                // The Tag holds the bare location key, which is what the service expects, not the
                // displayed label.
                if (button.Tag is string location)
                {
                    // SuccessNeedShip does nothing here (the ship choice follows) and leaves the
                    // screen up; result values not listed here are ignored.
                    switch (await this.Client.ClientData.FlightServiceClient.SelectStartLocation(location))
                    {
                        case SelectStartLocationResult.SuccessNeedShip:
                            // no op
                            break;
                        case SelectStartLocationResult.LackOwnership:
                            // The location name is followed by the resource text, which is
                            // lowercased so it reads as the rest of one sentence.
                            MessageBox.Show($"{location} {Strings.IsNoLongerAvailableForStarting.ToLower()}.");
                            break;
                        case SelectStartLocationResult.Failure:
                            MessageBox.Show($"{Strings.FailureSelecting} {location}.");
                            break;
                        case SelectStartLocationResult.Success:
                            await this.Client.ChangeState(this, ClientState.Flight);
                            break;
                    }
                }
            }
        }

        private async void BackToMenusClick(object? sender, RoutedEventArgs e)
        {
            await this.Cancel();
        }

        /// <summary>
        /// Escape behaves the same as the back button and returns to the galaxy main menu.
        /// </summary>
        private async void UserControlKeyUp(object? sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                await this.Cancel();
            }
        }
    }
}
