/*
 * Draws one star on the hyperspace map as a 65 by 30 canvas. The canvas layers a highlight disc, a
 * selection ring, the star image and an id label, all centred on its middle. The constructor
 * builds these layers and calls Update once. Later Update calls restyle the ring, highlight and
 * label from the client's galaxy data. PlaceTextLabel needs completed layout, because it uses
 * ActualWidth and ActualHeight to move the label left or up when it would overflow the host
 * canvas. The client is looked up on every access, so before the star is in the tree it resolves
 * to the main window.
 */
using PriroLin.Client.Classes.Converters;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.StarData;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Rectangle = System.Windows.Shapes.Rectangle;
using WPFClient = PriroLin.Common.Client.WPFClient;

namespace PriroLin.Client.Classes;

internal sealed class HyperspaceStar : Canvas
{
	/// <summary>
	/// Set only in the constructor, and only while the client is in the Galaxy state; otherwise it
	/// stays false.
	/// </summary>
	private readonly bool _isImpBase;

	/// <summary>
	/// These two flags remember which label styling has already been applied, so Update changes the
	/// label only on a transition. Once _isVisited is set, no code here clears it.
	/// </summary>
	private bool _isMyBase;
	private bool _isVisited;

	/// <summary>
	/// When isSmall is true, the small yellow image is used and the label is hidden.
	/// </summary>
	public HyperspaceStar(Star star, bool isSmall = false)
	{
		Info = star;
		Width = 65;
		Height = 30;

		if (Client.ClientData.GeneralState == ClientGeneralState.Galaxy)
		{
			_isImpBase = ImpList.GetImpNumList(Client.ClientData.GalaxyData.SelectedGalaxy.ImpList).Contains(
				Info.Id);
		}

		Image = new Rectangle
		{
			ToolTip = star.Id.ToString()
		};
		Image.IsHitTestVisible = true;

		if (!isSmall)
		{
			// When the image resource is null, a 3 by 3 dot is drawn instead.
			if (PriroLin.Client.Classes.Resources.Images.Stars.Hyperspace.Normal is null)
			{
				Image.Height = Image.Width = 3;
				Image.Fill = SEColors.AntiqueWhite.ToBrushColor();
			}
			else
			{
				Image.Height = PriroLin.Client.Classes.Resources.Images.Stars.Hyperspace.Normal.ImageSource.Height;
				Image.Width = PriroLin.Client.Classes.Resources.Images.Stars.Hyperspace.Normal.ImageSource.Width;
				Image.Fill = PriroLin.Client.Classes.Resources.Images.Stars.Hyperspace.Normal;
			}
		}
		else
		{
			if (PriroLin.Client.Classes.Resources.Images.Stars.Hyperspace.SmallYellow is null)
			{
				Image.Height = Image.Width = 3;
				Image.Fill = SEColors.Yellow.ToBrushColor();
			}
			else
			{
				Image.Height = PriroLin.Client.Classes.Resources.Images.Stars.Hyperspace.SmallYellow.ImageSource.Height;
				Image.Width = PriroLin.Client.Classes.Resources.Images.Stars.Hyperspace.SmallYellow.ImageSource.Width;
				Image.Fill = PriroLin.Client.Classes.Resources.Images.Stars.Hyperspace.SmallYellow;
			}
		}

		// The shift by half the image size, together with Left and Top at (32.5, 15), centres the
		// image on the canvas. For example, the fallback dot is moved by (-1.5, -1.5).
		Image.RenderTransform = new TranslateTransform(-Image.Width / 2.0, -Image.Height / 2.0);

		SetLeft(Image, Width / 2.0);
		SetTop(Image, Height / 2.0);

		// Update fills this disc, and it ignores hits so that clicks reach the image.
		Highlight = new Ellipse
		{
			Height = 16,
			Width = 16,
			IsHitTestVisible = false
		};

		Highlight.RenderTransform = new TranslateTransform(-Highlight.Width / 2.0, -Highlight.Height / 2.0);

		SetLeft(Highlight, Width / 2.0);
		SetTop(Highlight, Height / 2.0);

		SelectedCircle = new Ellipse
		{
			Height = 26,
			Width = 26,
			Stroke = SEColors.LawnGreen.ToBrushColor(),
			StrokeThickness = 2,
			IsHitTestVisible = false,
			Visibility = Client.ClientData.GalaxyData.SelectedItem == SelectedItem.Star &&
				Client.ClientData.GalaxyData.SelectedStar == star.Id
					? Visibility.Visible
					: Visibility.Hidden
		};

		SelectedCircle.RenderTransform = new TranslateTransform(-SelectedCircle.Width / 2.0,
			-SelectedCircle.Height / 2.0);

		SetLeft(SelectedCircle, Width / 2.0);
		SetTop(SelectedCircle, Height / 2.0);

		Label = new TextBlock
		{
			Text = Info.Id.ToString(),
			ToolTip = Info.Id.ToString(),
			FontSize = 11,
			Foreground = SEColors.AntiqueWhite.ToBrushColor(),
			Background = SEColors.TransparentBlackWithHitDetection.ToBrushColor(),
			IsHitTestVisible = true
		};

		if (!isSmall)
		{
			Label.Arrange(new Rect());

			SetLeft(Label, Width / 2.0 + 8);
			SetTop(Label, Height / 2.0);
		}
		else
		{
			Label.Visibility = Visibility.Hidden;
		}

		// Applies the initial highlight and label style before the layers are added.
		Update();

		// The order of addition sets the z-order: highlight at the back, then ring, then image,
		// with the label on top.
		Children.Add(Highlight);
		Children.Add(SelectedCircle);
		Children.Add(Image);
		Children.Add(Label);

		// Shifts the whole canvas by half its size, so the Left and Top it receives on the map
		// mark the star's centre.
		RenderTransform = new TranslateTransform(-Width / 2.0, -Height / 2.0);
	}

	public Star Info { get; }
	public Rectangle Image { get; }
	public Ellipse Highlight { get; }
	public Ellipse SelectedCircle { get; }
	public TextBlock Label { get; }

	private IPriroLinClient Client => this.GetParentClient();

	public Task Update()
	{
		SelectedCircle.Visibility = Client.ClientData.GalaxyData.SelectedItem == SelectedItem.Star &&
			Client.ClientData.GalaxyData.SelectedStar == Info.Id
				? Visibility.Visible
				: Visibility.Hidden;

		// A Star colour entry for this id wins, with the last matching one taken. Otherwise the
		// last MapLineWithEnds entry with this star at either end is used.
		var colorItem = Client.ClientData.GalaxyData.ColorsList.ColorItems.LastOrDefault(cim =>
			cim.ColorItemObjectId == Info.Id && cim.Type == ColorType.Star) ??
			Client.ClientData.GalaxyData.ColorsList.ColorItems.LastOrDefault(cim =>
				(cim.ColorItemObjectId == Info.Id || cim.ColorItemObjectId2 == Info.Id) &&
				cim.Type == ColorType.MapLineWithEnds);

		if (colorItem is not null)
		{
			// 192 out of 255 gives a partly transparent highlight.
			var brush = WPFClient.Settings.Preferences.UseAlphaHighlights
				? new SolidColorBrush(Color.FromArgb(192, colorItem.Red, colorItem.Green, colorItem.Blue))
				: new SolidColorBrush(Color.FromRgb(colorItem.Red, colorItem.Green, colorItem.Blue));

			if (!Equals(Highlight.Fill, brush))
				Highlight.Fill = brush;
		}
		else if (Highlight?.Fill is not null)
		{
			Highlight.Fill = null;
		}

		var hasMyBase = Client.ClientData.GalaxyData.MyBases.Any(ps => ps.StarId == Info.Id);

		// Own base styling takes precedence over everything else. Losing the base turns the label
		// green on transparent black. An Imp base tag is reapplied on every call while the star is
		// not an own base, which also means the visited branch never runs for Imp bases. The
		// visited styling is applied once, when a system library entry exists for the star.
		if (!_isMyBase & hasMyBase)
		{
			Label.Background = SEColors.BaseTagSelf.ToBrushColor();
			Label.Foreground = SEColors.White.ToBrushColor();
			Label.Padding = new Thickness(4, 1, 4, 1);
			_isMyBase = true;
		}
		else if (_isMyBase && !hasMyBase)
		{
			Label.Background = SEColors.TransparentBlack.ToBrushColor();
			Label.Foreground = SEColors.LawnGreen.ToBrushColor();
			Label.Padding = new Thickness(0);
			_isMyBase = false;
		}
		else if (!_isMyBase && _isImpBase)
		{
			Label.Background = SEColors.BaseTagImp.ToBrushColor();
			Label.Foreground = SEColors.Yellow.ToBrushColor();
			Label.Padding = new Thickness(4, 1, 4, 1);
		}
		else if (!_isMyBase && !_isVisited &&
			Client.ClientData.GalaxyData.SystemLibraryList.SystemLibraries.ContainsKey(Info.Id))
		{
			Label.Foreground = SEColors.LawnGreen.ToBrushColor();
			Label.Background = null;
			Label.Padding = new Thickness(0);
			_isVisited = true;

			// Only the small yellow image is swapped for the green one; the normal image stays as
			// it is.
			if (Image.Fill.Equals(PriroLin.Client.Classes.Resources.Images.Stars.Hyperspace.SmallYellow))
				Image.Fill = PriroLin.Client.Classes.Resources.Images.Stars.Hyperspace.SmallGreen;
		}

		return Task.CompletedTask;
	}

	public Task PlaceTextLabel(Canvas canvas)
	{
		// The star's centre lies at its Left, so the room measured is the canvas width minus Left
		// minus 32.5. For example, with an 800-wide canvas, Left 750 and a 40-wide label, 17.5 is
		// less than 40. The label then goes to Left = 32.5 - 8 - 40 = -15.5, so it ends 8 pixels
		// left of the centre.
		if (Label.ActualWidth > canvas.ActualWidth - GetLeft(this) - Width / 2)
		{
			SetLeft(Label, Width / 2 - 8 - Label.ActualWidth);
		}
		else
		{
			SetLeft(Label, Width / 2 + 8);
		}

		// If the label is taller than the room below the star, its bottom edge is placed at the
		// star's centre.
		if (Label.ActualHeight > canvas.ActualHeight - GetTop(this) - Height / 2)
		{
			SetTop(Label, Height / 2 - Label.ActualHeight);
		}
		else
		{
			SetTop(Label, Height / 2);
		}

		return Task.CompletedTask;
	}
}
