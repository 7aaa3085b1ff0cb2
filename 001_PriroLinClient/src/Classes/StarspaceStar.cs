using PriroLin.Client.Classes.Converters;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.StarData;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace PriroLin.Client.Classes;

/// <summary>
/// The star at the centre of the starspace view: star image and selection ring, centred inside a
/// 48 by 48 canvas. The starspace counterpart of HyperspaceStar.
/// </summary>
internal sealed class StarspaceStar : Canvas
{
	public StarspaceStar(SystemLibrary systemLibrary)
	{
		Info = systemLibrary;
		Height = Width = 48;

		// Centres the canvas on the star's map position.
		RenderTransform = new TranslateTransform(-Width / 2.0, -Height / 2.0);

		Image = new Rectangle { ToolTip = systemLibrary.Star.Id.ToString() };

		// Intensity picks the image as in the right panel's system library: below 0.9 red, below
		// 1.2 yellow, the rest blue.
		var (icon, color) = systemLibrary.Star.Intensity < 0.9f
			? (Classes.Resources.Images.Stars.Icon.Red, SEColors.Red)
			: systemLibrary.Star.Intensity < 1.2f
				? (Classes.Resources.Images.Stars.Icon.Yellow, SEColors.Yellow)
				: (Classes.Resources.Images.Stars.Icon.Blue, SEColors.Blue);

		if (icon is not null)
		{
			Image.Height = icon.ImageSource.Height;
			Image.Width = icon.ImageSource.Width;
			Image.Fill = icon;
		}
		else
		{
			// A missing star image falls back to a glowing circle in the star's colour.
			Image.Height = Image.Width = 40;
			Image.Fill = new RadialGradientBrush(color.ToMediaColor(), SEColors.TransparentBlack.ToMediaColor());
		}

		SetLeft(Image, Width / 2 - Image.Width / 2);
		SetTop(Image, Height / 2 - Image.Height / 2);

		SelectedCircle = new Ellipse
		{
			Stroke = SEColors.LawnGreen.ToBrushColor(),
			StrokeThickness = 2,
			IsHitTestVisible = false,
			Height = Height,
			Width = Width
		};

		Update();

		Children.Add(SelectedCircle);
		Children.Add(Image);
	}

	public SystemLibrary Info { get; }
	public Rectangle Image { get; }
	private Ellipse SelectedCircle { get; }
	private IPriroLinClient Client => this.GetParentClient();

	/// <summary>
	/// Called again after selection changes; the ring shows while this star is the selected one.
	/// </summary>
	public void Update()
	{
		SelectedCircle.Visibility = Client.ClientData.GalaxyData.SelectedItem == SelectedItem.Star &&
			Client.ClientData.GalaxyData.SelectedStar == Info.Star.Id
				? Visibility.Visible
				: Visibility.Hidden;
	}
}
