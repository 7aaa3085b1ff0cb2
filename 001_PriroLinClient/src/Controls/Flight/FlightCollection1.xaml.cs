/*
 * Loads its XAML layout; everything else comes from FlightCollectionBase.
 */
using PriroLin.Client.Classes;

namespace PriroLin.Client.Controls.Flight;

internal partial class FlightCollection1 : FlightCollectionBase
{
    public FlightCollection1()
    {
        InitializeComponent();
    }
}
