/*
 * Shows its markup only and adds no behaviour of its own.
 */
using System.Windows.Controls;

namespace PriroLin.Client.Controls.Menu
{
	sealed partial class DownloadingStarData :UserControl
	{
		public DownloadingStarData()
		{
			InitializeComponent();
		}
	}
}
