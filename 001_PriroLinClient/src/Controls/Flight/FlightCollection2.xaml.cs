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

    /// <summary>
    /// Growth adds the sizer's height; e.g. height 100, sizer 20, shrink 30 gives 90, never below
    /// zero.
    /// </summary>
    private void GridSizeChanged(object sender, SizeChangedEventArgs e)
    {
      // A shrink is taken back off the chat box, as ChatSizer is empty by then and cannot give it.
      ChatBox.Height = Math.Max(0, ChatBox.Height + ChatSizer.ActualHeight - Math.Max(0, e.PreviousSize.Height - e.NewSize.Height));
    }
  }
}
