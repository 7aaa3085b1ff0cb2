using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using PriroLin.Client.Classes;
using PriroLin.Client.Classes.Converters;
using PriroLin.Common;
using PriroLin.Common.Client;
using PriroLin.Common.GalaxyData;

namespace PriroLin.Client.Controls
{
	sealed partial class ProvinceMap : Window, IProvinceMap
	{
		/// <summary>
		/// Side length of the whole galaxy in map units; with _provinceBase it fixes each province's
		/// size.
		/// </summary>
		private readonly int _galaxyWidthHeight;
		/// <summary>
		/// Provinces per side: the galaxy is a _provinceBase by _provinceBase grid, numbered 1 to
		/// _provinceBase * _provinceBase.
		/// </summary>
		private readonly int _provinceBase;
		private int _province;
		private bool _dispose;

		/// <summary>
		/// Built hidden and reused, starting at province 1. ShowProvinceMap and ChangeToProv make it
		/// visible.
		/// </summary>
		public ProvinceMap()
		{
			InitializeComponent();
			// The background follows the display preferences: ResourcesClient rebuilds it when they
			// change.
			ProvCanvas.SetBinding(Panel.BackgroundProperty, new Binding(nameof(ResourcesClient.ProvinceMapBackground)) { Source = Classes.Resources.Images.Client });
			_galaxyWidthHeight = Client.ClientData.GalaxyData.SelectedGalaxy.GalaxyWidthHeight;
			_provinceBase = Client.ClientData.GalaxyData.SelectedGalaxy.ProvinceBase;
			_province = 1;
			DrawMap();
			Visibility = Visibility.Hidden;
			Activate();
		}

		/// <summary>
		/// Sets the flag first so WindowClosing lets this close go through instead of hiding.
		/// </summary>
		public void Dispose()
		{
			_dispose = true;
			Close();
		}

		private IPriroLinClient Client => this.GetParentClient();

		private void DrawMap()
		{
			ProvCanvas.Children.Clear();
			Title = string.Format("Province {0} Map", _province);
			// Only stars whose X and Y fall inside this province's bounds, edges included, become
			// clickable markers.
			foreach(var hs in Client.ClientData.GalaxyData.GalaxyStars.Stars.Values.Where(s => s.X >= MinPoint.X && s.X <= MaxPoint.X && s.Y >= MinPoint.Y && s.Y <= MaxPoint.Y).Select(s => new HyperspaceStar(s)))
			{
				hs.MouseDown += StarClick;
				ProvCanvas.Children.Add(hs);
			}
			// Stars must be on the canvas before sizing, since UpdateSize places every
			// HyperspaceStar child.
			UpdateSize();
			UpdateLocationCircles();
		}

		/// <summary>
		/// Zero-based column. With _provinceBase 4, province 6 gives (6-1)%4 = 1.
		/// </summary>
		private int Column { get { return (_province - 1) % _provinceBase; } }
		/// <summary>
		/// Zero-based row. With _provinceBase 4, province 6 gives (6-1)/4 = 1.
		/// </summary>
		private int Row { get { return (_province - 1) / _provinceBase; } }

		/// <summary>
		/// Lower corner in galaxy units. With _galaxyWidthHeight 400 and _provinceBase 4, province 6
		/// spans (100,100) to (200,200).
		/// </summary>
		private Point MinPoint { get { return new Point(Column * (_galaxyWidthHeight / _provinceBase), Row * (_galaxyWidthHeight / _provinceBase)); } }
		private Point MaxPoint { get { return new Point((Column * (_galaxyWidthHeight / _provinceBase)) + (_galaxyWidthHeight / _provinceBase), (Row * (_galaxyWidthHeight / _provinceBase)) + (_galaxyWidthHeight / _provinceBase)); } }

		private void UpdateSize()
		{
			// Width is NaN only until first sized, so the window is placed just once and user
			// resizes are kept.
			if(double.IsNaN(Width))
			{
				var width = (double)500;
				// If the main window is not the client, this returns before the stars are positioned.
				if(Application.Current.MainWindow is not PriroLinClient main) return;
				if(Client.UI.FlightCollection?.FlightView is FrameworkElement flightView && flightView.ActualWidth > 0) width = flightView.ActualWidth;
				Width = width;
				// Adds the caption height so the canvas area stays about square.
				Height = Width + SystemParameters.CaptionHeight;
				Top = Math.Max(main.Top, 0);
				Left = Math.Max(main.Left, 0) + (main.Width / 2) - (Width / 2);
			}
			foreach(var c in ProvCanvas.Children.OfType<HyperspaceStar>().Select(u => u))
			{
				Canvas.SetLeft(c, (c.Info.X - MinPoint.X) * (ProvCanvas.ActualWidth / ((double)_galaxyWidthHeight / _provinceBase)));
				// Y is flipped: higher galaxy Y is nearer the canvas top, so the offset is taken
				// from MaxPoint.Y.
				Canvas.SetTop(c, (MaxPoint.Y - c.Info.Y) * (ProvCanvas.ActualHeight / ((double)_galaxyWidthHeight / _provinceBase)));
				c.PlaceTextLabel(ProvCanvas);
			}
			UpdateLocationCircles();
			UpdateShips();
		}

		private void UpdateSize(object sender, SizeChangedEventArgs e)
		{
			UpdateSize();
		}

		private void ChangeProv(object sender, KeyEventArgs e)
		{
			switch (e.Key)
			{
				case Key.Up:
					_province += _provinceBase;
					break;
				case Key.Down:
					_province -= _provinceBase;
					break;
				case Key.Left:
					_province--;
					break;
				case Key.Right:
					_province++;
					break;
				default:
					return;
			}
			// Wraps across the grid edge. With _provinceBase 4, Left from province 1 gives 0, then 16.
			if (_province < 1) _province += _provinceBase * _provinceBase;
			else if (_province > (_provinceBase * _provinceBase)) _province -= _provinceBase * _provinceBase;
			// Runs on key up, so holding an arrow moves one province per release.
			DrawMap();
		}

		async void ProvMapPreviewKeyDown(object sender,KeyEventArgs e)
		{
			// A toggles always-on-top with or without modifiers.
			if(e.Key == Key.A) Topmost = !Topmost;
			switch(Keyboard.Modifiers)
			{
				case ModifierKeys.Control:
					var selectedStar = Client.ClientData.GalaxyData.SelectedStar;
					if(selectedStar > 0)
					{
						var colorsList = Client.ClientData.GalaxyData.ColorsList;
						switch(e.Key)
						{
							case Key.B:
								await colorsList.Add(new ColorItem(selectedStar, ColorType.Star, SEColors.Blue));
								break;
							case Key.Space:
								await colorsList.Remove(ColorType.Star, selectedStar);
								break;
							case Key.R:
								await colorsList.Add(new ColorItem(selectedStar, ColorType.Star, SEColors.Red));
								break;
							case Key.O:
								await colorsList.Add(new ColorItem(selectedStar, ColorType.Star, SEColors.Orange));
								break;
							case Key.Y:
								await colorsList.Add(new ColorItem(selectedStar, ColorType.Star, SEColors.Yellow));
								break;
							case Key.G:
								await colorsList.Add(new ColorItem(selectedStar, ColorType.Star, SEColors.Green));
								break;
							case Key.T:
								await colorsList.Add(new ColorItem(selectedStar, ColorType.Star, SEColors.Turquoise));
								break;
							case Key.P:
								await colorsList.Add(new ColorItem(selectedStar, ColorType.Star, SEColors.Purple));
								break;
							case Key.W:
								await colorsList.Add(new ColorItem(selectedStar, ColorType.Star, SEColors.White));
								break;
						}
						// The colour list saves itself to the galaxy database; this refreshes after
						// every Ctrl key while a star is selected, including keys with no colour case.
						await UpdateMap();
						// Keeps the galaxy map's colour tags in step when it is showing.
						if(Client.ClientData.GalaxyData.UI.GalaxyMap.IsVisible) await Client.ClientData.GalaxyData.UI.GalaxyMap.DrawNeededStars();
					}
					break;
			}
		}

		private void WindowClosing(object sender,System.ComponentModel.CancelEventArgs e)
		{
			// Closing only hides the window unless Dispose asked for a real close, so the instance
			// can be shown again.
			if(!_dispose)
			{
				Visibility = Visibility.Hidden;
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Also called from a star's context menu, so the sender may be a starspace star.
		/// </summary>
		public void StarClick(object sender, EventArgs e)
		{
			switch(sender)
			{
				case HyperspaceStar star:
					Client.ClientData.GalaxyData.SelectedStar = star.Info.Id;
					Client.ClientData.GalaxyData.SelectedItem = SelectedItem.Star;
					break;
				case StarspaceStar star:
					Client.ClientData.GalaxyData.SelectedStar = star.Info.Star.Id;
					Client.ClientData.GalaxyData.SelectedItem = SelectedItem.Star;
					break;
			}
			// Sci menu is switched only in flight, where the computer menu exists.
			if(Client.ClientData.State >= ClientState.Flight) _ = Client.ChangeComputerMenu(ComputerMenuItem.ScienceComputer);
			UpdateMap();
		}

		public Task ShowProvinceMap()
		{
			// When hidden, jumps to the province holding the ship. When already shown, it only
			// redraws the current one.
			// Without a ship the current province is shown, province 1 at first.
			var pss = Client.ClientData.GalaxyData.PlayerStatusSelf;
			if(Visibility == Visibility.Hidden && Client.ClientData.GalaxyData.CurrentShip != null)
			{
				Point position;
				if(pss.InStar > 0)
				{
					var star = Client.ClientData.GalaxyData.GalaxyStars.Stars[pss.InStar];
					position = new Point(star.X, star.Y);
				}
				else position = new Point(pss.X, pss.Y);
				// Position scaled to the grid and kept inside it, bucketed into rows. With
				// _galaxyWidthHeight 400 and _provinceBase 4, Y 250 gives 1000 / 400 = 2, so 8.
				var y = Math.Min((int)(position.Y * _provinceBase / _galaxyWidthHeight), _provinceBase - 1) * _provinceBase;
				// Same for columns, plus 1 for numbering from 1. X 150 gives 600 / 400 + 1 = 2, so
				// province 10.
				var x = Math.Min((int)(position.X * _provinceBase / _galaxyWidthHeight), _provinceBase - 1) + 1;
				return ChangeToProv(y + x);
			}
			return ChangeToProv(_province);
		}

		public Task ChangeToProv(int newProvince)
		{
			_province = newProvince;
			DrawMap();
			if(WindowState == WindowState.Minimized) WindowState = WindowState.Normal;
			Visibility = Visibility.Visible;
			Focus();
			return Task.CompletedTask;
		}

		public async Task UpdateMap()
		{
			foreach(var c in ProvCanvas.Children.OfType<HyperspaceStar>())
			{
				await c.Update();
			}
		}

		/// <summary>
		/// Marks the other ships in hyperspace inside this province; inside a star they show with
		/// the star.
		/// </summary>
		public Task UpdateShips()
		{
			foreach(var m in ProvCanvas.Children.OfType<Ellipse>().Where(u => u.Name == "ShipMark").ToList()) ProvCanvas.Children.Remove(m);
			if(Client.ClientData.State != ClientState.Flight) return Task.CompletedTask;
			var cellx = ProvCanvas.ActualWidth / (_galaxyWidthHeight / (double)_provinceBase);
			var celly = ProvCanvas.ActualHeight / (_galaxyWidthHeight / (double)_provinceBase);
			foreach(var ship in Client.ClientData.GalaxyData.PlayerStatusOthers.Values.Where(s => s.InHyperspace && s.X >= MinPoint.X && s.X <= MaxPoint.X && s.Y >= MinPoint.Y && s.Y <= MaxPoint.Y))
			{
				var mark = new Ellipse
								{
									Name = "ShipMark",
									Width = 5,
									Height = 5,
									Fill = SEColors.Red.ToBrushColor(),
									ToolTip = ship.Handle,
									RenderTransform = new TranslateTransform(-2.5, -2.5)
								};
				Canvas.SetLeft(mark, (ship.X - MinPoint.X) * cellx);
				Canvas.SetTop(mark, (MaxPoint.Y - ship.Y) * celly);
				ProvCanvas.Children.Add(mark);
			}
			return Task.CompletedTask;
		}

		public Task UpdateLocationCircles()
		{
			// Range rings exist only in Flight state and are removed in any other state.
			if(Client.ClientData.State != ClientState.Flight)
			{
				var circles = ProvCanvas.Children.OfType<Ellipse>().Where(u => u.Name == "RangeCircle").ToList();
				foreach(var c in circles) ProvCanvas.Children.Remove(c);
				return Task.CompletedTask;
			}
			// Canvas pixels per galaxy unit across one province.
			var cellx = ProvCanvas.ActualWidth / (_galaxyWidthHeight / (double)_provinceBase);
			var celly = ProvCanvas.ActualHeight / (_galaxyWidthHeight / (double)_provinceBase);
			var pss = Client.ClientData.GalaxyData.PlayerStatusSelf;
			var ship = Client.ClientData.GalaxyData.CurrentShip;
			double x = pss.X;
			double y = pss.Y;
			// Inside a star, the star's coordinates are used instead of the ship's.
			if(pss.InStar > 0)
			{
				var star = Client.ClientData.GalaxyData.GalaxyStars.Stars[pss.InStar];
				x = star.X;
				y = star.Y;
			}
			for(var i = 0;i < 3;i++)
			{
				var name = string.Empty;
				var range = 0;
				var brush = new RadialGradientBrush();
				switch(i)
				{
					case 0:
						name = "System";
						range = ship.MaxSystemShipDetectionRange;
						brush = new RadialGradientBrush(SEColors.TransparentBlack.ToMediaColor(), SEColors.SystemRangeColor.ToMediaColor());
						break;
					case 1:
						name = "Torpedo";
						range = ship.MaxTorpedoRange;
						brush = new RadialGradientBrush(SEColors.TransparentBlack.ToMediaColor(), SEColors.TorpedoRangeColor.ToMediaColor());
						break;
					case 2:
						name = "Shields";
						range = ship.VisDist1;
						brush = new RadialGradientBrush(SEColors.TransparentBlack.ToMediaColor(), SEColors.ShieldRangeColor.ToMediaColor());
						break;
				}
				// Uid tells the three rings apart so each is reused rather than added again.
				var circle = ProvCanvas.Children.OfType<Ellipse>().FirstOrDefault(u => u.Name == "RangeCircle" && u.Uid == string.Format("rc{0}", name));
				if(circle == null)
				{
					circle = new Ellipse
										{
											Name = "RangeCircle",
											Fill = brush,
											Uid = string.Format("rc{0}", name),
											Width = range * 2 * cellx,
											Height = range * 2 * celly
										};
					// Lowest Z order keeps the rings behind the stars.
					Panel.SetZIndex(circle,int.MinValue);
					Canvas.SetLeft(circle, (x - (Column * (_galaxyWidthHeight / _provinceBase))) * cellx);
					Canvas.SetTop(circle, ((Row + 1) * (_galaxyWidthHeight / _provinceBase) - y) * celly);
					// Shifts by half the size so the ring is centred on the ship, not anchored by
					// its corner.
					circle.RenderTransform = new TranslateTransform(-circle.Width / 2, -circle.Height / 2);
					ProvCanvas.Children.Add(circle);
				}
				else
				{
					// Resized only when the whole-pixel width changes. Position is updated every
					// call.
					if((int)circle.Width != (int)(range * 2 * cellx))
					{
						circle.Width = range * 2 * cellx;
						circle.Height = range * 2 * celly;
						circle.RenderTransform = new TranslateTransform(-circle.Width / 2, -circle.Height / 2);
					}
					Canvas.SetLeft(circle, (x - (Column * (_galaxyWidthHeight / _provinceBase))) * cellx);
					Canvas.SetTop(circle, ((Row + 1) * (_galaxyWidthHeight / _provinceBase) - y) * celly);
				}
			}
			return Task.CompletedTask;
		}
	}
}
