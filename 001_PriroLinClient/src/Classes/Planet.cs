/*
 * Draws one planet as a 38 by 38 canvas centred on its position. The icon chosen by planet type
 * sits over a selection ring. The constructor compares the selected planet with planetStat
 * directly, while Update compares PlanetId values. The client is looked up on every access, so
 * during construction it resolves to the main window.
 */
using PriroLin.Client.Classes.Converters;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.PlanetaryData;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace PriroLin.Client.Classes;

internal sealed class Planet : Canvas
{
	public Planet(PlanetStat planetStat)
	{
		Info = planetStat;
		Height = Width = 38;

		// With this shift, the Left and Top set on the planet mark its centre.
		RenderTransform = new TranslateTransform(-Width / 2.0, -Height / 2.0);

		Image = new Rectangle { ToolTip = planetStat.PlanetLetter };

		// The ring matches the canvas size, so it encircles the icon. It ignores hits so that
		// clicks reach the image.
		SelectedCircle = new Ellipse
		{
			Stroke = SEColors.LawnGreen.ToBrushColor(),
			StrokeThickness = 2,
			IsHitTestVisible = false,
			Height = Height,
			Width = Height,
			Visibility = Client.ClientData.GalaxyData.SelectedItem == SelectedItem.Planet &&
				Client.ClientData.GalaxyData.SelectedPlanet == planetStat
					? Visibility.Visible
					: Visibility.Hidden
		};

		// Added before the image, so the ring is drawn beneath it.
		Children.Add(SelectedCircle);

		// This must run before the centring below, because it sets the image's Width and Height;
		// before that they are unset.
		SetType();

		// Centres the image. For example, the 32 by 32 fallback sits at offset (3, 3).
		SetLeft(Image, Width / 2 - Image.Width / 2);
		SetTop(Image, Height / 2 - Image.Height / 2);

		Children.Add(Image);
	}

	public PlanetStat Info { get; }
	public Rectangle Image { get; set; }
	private Ellipse SelectedCircle { get; }
	private IPriroLinClient Client => this.GetParentClient();

	public void Update()
	{
		// When no planet is selected, the null-conditional comparison fails and the ring stays
		// hidden.
		SelectedCircle.Visibility =
			Client.ClientData.GalaxyData.SelectedItem == SelectedItem.Planet &&
			this.GetParentClient().ClientData.GalaxyData.SelectedPlanet?.PlanetId == Info.PlanetId
				? Visibility.Visible
				: Visibility.Hidden;
	}

	private void SetType()
	{
		// Types that are not listed fall to the default case and get the fallback. A listed type
		// whose resource brush is null gets the same fallback through SetImage.
		switch (Info.Type)
		{
			case PlanetType.Arctic:
				SetImage(PriroLin.Client.Classes.Resources.Images.Planets.Icon.Arctic);
				break;

			case PlanetType.Barren:
				SetImage(PriroLin.Client.Classes.Resources.Images.Planets.Icon.Barren);
				break;

			case PlanetType.BlueGasGiant:
				SetImage(PriroLin.Client.Classes.Resources.Images.Planets.Icon.BlueGasGiant);
				break;

			case PlanetType.Desert:
				SetImage(PriroLin.Client.Classes.Resources.Images.Planets.Icon.Desert);
				break;

			case PlanetType.Hostile:
				SetImage(PriroLin.Client.Classes.Resources.Images.Planets.Icon.Hostile);
				break;

			case PlanetType.Hostile2:
				SetImage(PriroLin.Client.Classes.Resources.Images.Planets.Icon.Hostile2);
				break;

			case PlanetType.Jungle:
				SetImage(PriroLin.Client.Classes.Resources.Images.Planets.Icon.Jungle);
				break;

			case PlanetType.RedGasGiant:
				SetImage(PriroLin.Client.Classes.Resources.Images.Planets.Icon.RedGasGiant);
				break;

			case PlanetType.TempDry:
				SetImage(PriroLin.Client.Classes.Resources.Images.Planets.Icon.TempDry);
				break;

			case PlanetType.TempWet:
				SetImage(PriroLin.Client.Classes.Resources.Images.Planets.Icon.TempWet);
				break;

			case PlanetType.Water:
				SetImage(PriroLin.Client.Classes.Resources.Images.Planets.Icon.Water);
				break;

			default:
				SetImage(null);
				break;
		}
	}

	/// <summary>
	/// Sizes the rectangle from the brush's image source. A null brush gives a 32 by 32 radial
	/// gradient that fades from blue to transparent.
	/// </summary>
	private void SetImage(ImageBrush imageBrush)
	{
		if (imageBrush is not null)
		{
			Image.Height = imageBrush.ImageSource.Height;
			Image.Width = imageBrush.ImageSource.Width;
			Image.Fill = imageBrush;
		}
		else
		{
			Image.Height = Image.Width = 32;
			Image.Fill = new RadialGradientBrush(SEColors.Blue.ToMediaColor(),
				SEColors.TransparentBlack.ToMediaColor());
		}
	}
}
