using System.Windows;
using System.Windows.Controls;

using PriroLin.Client.Classes;


namespace PriroLin.Client.Controls.Flight {

  partial class FlightCollection2 : FlightCollectionBase {

    internal FlightCollection2()
    {
      InitializeComponent();
      MapButtons.SetOrientation(Orientation.Vertical);
    }

    private void GridSizeChanged(object sender, SizeChangedEventArgs e)
    {
      ChatBox.Height += ChatSizer.ActualHeight;
    }
  }
}
