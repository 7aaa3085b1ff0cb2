/*
 * A starting-ship picker that builds its buttons at runtime, one per given ShipConfiguration,
 * under an instruction line. Each button is labelled with the configuration's LongName and tagged
 * with its Id. A click sends that Id to the flight service's SelectStartingShip, and the client
 * moves to Flight state only when the call returns true; otherwise the screen stays up.
 */
using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.Resources.Text;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PriroLin.Client.Controls.Menu
{
    /// <summary>
    /// Interaction logic for SelectShipConfiguration.xaml
    /// </summary>
    internal partial class SelectShipConfiguration
    {
        public SelectShipConfiguration(IEnumerable<ShipConfiguration> list)
        {
            this.InitializeComponent();
            StackPanel sp = new();
            // Tab order is resolved inside the panel, so Tab walks the buttons in list order.
            KeyboardNavigation.SetTabNavigation(sp, KeyboardNavigationMode.Local);
            KeyboardNavigation.SetTabIndex(sp, 1);

            TextBlock instructionTextBlock = new()
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                Text = Strings.Label_SelectAStartingShip + Environment.NewLine,
            };
            _ = sp.Children.Add(instructionTextBlock);

            // Select is lazy, so the buttons are created as the foreach below enumerates. That
            // single pass makes the buttons that get handlers the same ones added to the panel.
            IEnumerable<Button> buttons = list.Select(sc =>
            {
                Button retval = new()
                {
                    Content = sc.LongName,
                    Tag = sc.Id,
                };
                return retval;
            });
            foreach (Button button in buttons)
            {
                button.Click += this.ShipClick;
                _ = sp.Children.Add(button);
            }
            _ = this.MainContent.Children.Add(sp);
        }

        private IPriroLinClient Client => this.GetParentClient();

        private async void ShipClick(object? sender, RoutedEventArgs e)
        {
            App.DoEvents();
            if (sender is Button button)
            {
                // The Id was stored as a boxed int, so a Tag holding anything else is skipped.
                if (button.Tag is int id)
                {
                    if (await this.Client.ClientData.FlightServiceClient.SelectStartingShip(id))
                    {
                        await this.Client.ChangeState(this, ClientState.Flight);
                    }
                }
            }
        }
    }
}
