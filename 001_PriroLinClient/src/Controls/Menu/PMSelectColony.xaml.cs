/*
 * Builds a colony picker at run time: each base in CData.MyBases gets its own grid row, with a
 * button in column 0 showing the planet string and a label in column 1 listing habitability, metal
 * rating and colony name. A Cancel button fills the row after the last colony. Picking a colony
 * stores that base in CData.SelectedPMPlanetBase and returns the client to the main menu state;
 * Cancel returns without storing anything.
 */
using System.Text;
using System.Windows;

using System.Windows.Controls;
using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.PlanetaryData;
using PriroLin.Common.Stateful;

namespace PriroLin.Client.Controls.Menu {
    internal sealed partial class PMSelectColony {
        public PMSelectColony() {
            InitializeComponent();

            // Generated rows start after any rows already defined in the XAML, so they appear
            // below them.
            int row = MainContent.RowDefinitions.Count;

            foreach (var newBase in CData.MyBases) {
                MainContent.RowDefinitions.Add(new RowDefinition());

                // Tag carries the Base, so the one shared click handler can tell which colony was
                // picked.
                var newButton = new Button {
                    Margin = new Thickness(15),
                    Content = newBase.PlanetString,
                    Tag = newBase
                };

                newButton.SetValue(Grid.RowProperty, row);
                newButton.SetValue(Grid.ColumnProperty, 0);
                newButton.Click += BtnPlanetClick;
                MainContent.Children.Add(newButton);

                var newLabel = new Label {
                    VerticalContentAlignment = VerticalAlignment.Center,
                    Foreground = SEColors.Yellow.BrushColor
                };

                newLabel.SetValue(Grid.RowProperty, row);
                newLabel.SetValue(Grid.ColumnProperty, 1);

                var sb = new StringBuilder();

                // The percent format multiplies by 100, so a Hab of 0.8 shows as 80.00%.
                sb.AppendLine(string.Format("Habitability: {0:0.00%}", newBase.Hab));
                sb.AppendLine(string.Format("Metal Rating: {0:0.00%}", newBase.Met));
                sb.AppendLine(string.Format("Colony Name:  {0}", newBase.ColonyName));

                newLabel.Content = sb.ToString();

                MainContent.Children.Add(newLabel);
                row++;
            }

            // Cancel sits in column 1 on its own row after the colonies; with no bases it lands in
            // the first generated row.
            var cancelButton = new Button {Margin = new Thickness(15), Content = "Cancel"};
            MainContent.RowDefinitions.Add(new RowDefinition());
            cancelButton.SetValue(Grid.RowProperty, row);
            cancelButton.SetValue(Grid.ColumnProperty, 1);
            cancelButton.Click += BtnCancelClick;
            MainContent.Children.Add(cancelButton);
        }

        private static void BtnPlanetClick(object sender, RoutedEventArgs e) {
            // PMShips reads this selection in its constructor, so it must be set before the state
            // change.
            CData.SelectedPMPlanetBase = (Base)((Button)sender).Tag;

            CData.StaticClient.ChangeState(ClientState.MainMenu);


        }

        private static void BtnCancelClick(object sender, RoutedEventArgs e) {
            CData.StaticClient.ChangeState(ClientState.MainMenu);
        }
    }
}
