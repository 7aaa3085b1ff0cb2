using PriroLin.Client.Classes.Converters;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.PlayerData;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace PriroLin.Client.Classes;

/// <summary>
/// A ship drawn on a square canvas: colour highlight, selection ring, fore and aft shield arcs and
/// the ship image, turned to the ship's heading. 30 by 30, or 40 by 40 with the header image.
/// </summary>
internal sealed class ShipIcon : Canvas
{
	private readonly bool _isHeader;
	private int _shipConfigurationId = -1;

	public ShipIcon(IPlayerStatusOther ship, bool isHeader = false)
	{
		_isHeader = isHeader;
		Height = Width = isHeader ? 40 : 30;
		RenderTransformOrigin = new Point(0.5, 0.5);

		HighlightColor = new Ellipse { Height = Height, Width = Width, IsHitTestVisible = false };
		SelectedCircle = new Ellipse
		{
			Height = Height,
			Width = Width,
			Stroke = SEColors.LawnGreen.ToBrushColor(),
			StrokeThickness = 2,
			IsHitTestVisible = false,
			Visibility = Visibility.Hidden
		};
		// The shields are arcs over the bow and under the stern; the icon turns with the heading,
		// so they stay fore and aft of the ship.
		ForeShield = NewShield(string.Create(CultureInfo.InvariantCulture, $"M{Width * 0.15},{Height * 0.35} A{Width * 0.45},{Height * 0.45} 0 0 1 {Width * 0.85},{Height * 0.35}"));
		AftShield = NewShield(string.Create(CultureInfo.InvariantCulture, $"M{Width * 0.15},{Height * 0.65} A{Width * 0.45},{Height * 0.45} 0 0 0 {Width * 0.85},{Height * 0.65}"));
		Image = new Rectangle();

		Children.Add(HighlightColor);
		Children.Add(SelectedCircle);
		Children.Add(ForeShield);
		Children.Add(AftShield);
		Children.Add(Image);

		Update(ship);
	}

	public Ellipse HighlightColor { get; }
	public Ellipse SelectedCircle { get; }
	public Path ForeShield { get; }
	public Path AftShield { get; }
	public Rectangle Image { get; }
	private IPriroLinClient Client => this.GetParentClient();

	/// <summary>
	/// Refreshes heading, shields and colour highlight; the image is changed only when the ship
	/// configuration changes.
	/// </summary>
	public void Update(IPlayerStatusOther ship)
	{
		if (ship.ShipConfigurationId != _shipConfigurationId)
		{
			_shipConfigurationId = ship.ShipConfigurationId;
			SetImage();
		}

		// Directions are in gradians, 400 to the full turn.
		RenderTransform = new RotateTransform(ship.Direction / 400d * 360d);
		ForeShield.Visibility = ship.ShieldForeActive > 0 ? Visibility.Visible : Visibility.Hidden;
		AftShield.Visibility = ship.ShieldAftActive > 0 ? Visibility.Visible : Visibility.Hidden;

		var colorItem = Client.ClientData.GalaxyData.ColorsList.ColorItems.LastOrDefault(cim =>
			cim.ColorItemObjectId == ship.Id && cim.Type == ColorType.Ship);
		HighlightColor.Fill = colorItem is null
			? null
			: new SolidColorBrush(Settings.Preferences.UseAlphaHighlights
				? Color.FromArgb(192, colorItem.Red, colorItem.Green, colorItem.Blue)
				: Color.FromRgb(colorItem.Red, colorItem.Green, colorItem.Blue));
	}

	/// <summary>
	/// The image is the Icon (or Header) brush named after the configuration's LongName, as the
	/// right panel picks slides. Without one, an arrow pointing to the heading is drawn.
	/// </summary>
	private void SetImage()
	{
		var longName = Client.ClientData.GalaxyData.GalaxyShips.SingleOrDefault(s => s.Id == _shipConfigurationId)?.LongName;
		object images = _isHeader ? Classes.Resources.Images.Ships.Header : Classes.Resources.Images.Ships.Icon;
		var imageBrush = longName is null ? null : images.GetType().GetProperty(longName)?.GetValue(images) as ImageBrush;

		if (imageBrush is not null)
		{
			Image.Height = imageBrush.ImageSource.Height;
			Image.Width = imageBrush.ImageSource.Width;
			Image.Fill = imageBrush;
		}
		else
		{
			Image.Height = Image.Width = Width * 0.6;
			Image.Fill = new DrawingBrush(new GeometryDrawing(SEColors.AntiqueWhite.ToBrushColor(), null,
				Geometry.Parse("M5,0 L10,10 L5,7 L0,10 Z")));
		}

		SetLeft(Image, Width / 2 - Image.Width / 2);
		SetTop(Image, Height / 2 - Image.Height / 2);
	}

	private static Path NewShield(string data) => new()
	{
		Data = Geometry.Parse(data),
		Stroke = SEColors.ShieldDisplayGreenMid.ToBrushColor(),
		StrokeThickness = 2,
		IsHitTestVisible = false
	};
}
