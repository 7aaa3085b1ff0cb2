using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using PriroLin.Client.Classes;
using PriroLin.Common;
using PriroLin.Common.GalaxyData;
using PriroLin.Common.StarData;

namespace PriroLin.Client.Controls
{
	sealed partial class ProvMap
	{
		/// <summary>
		/// Side length of the whole galaxy in map units; with _pbase it fixes each province's size.
		/// </summary>
		private readonly int _gwh = CData.SelectedGalaxy.GalaxyWidthHeight;
		/// <summary>
		/// Provinces per side: the galaxy is a _pbase by _pbase grid, numbered 1 to _pbase *
		/// _pbase.
		/// </summary>
		private readonly int _pbase = CData.SelectedGalaxy.ProvinceBase;
		private int _prov;
		private bool _dispose;

		/// <summary>
		/// Built hidden and reused. ShowProvMap and ChangeToProv make it visible.
		/// </summary>
		public ProvMap(int prov)
		{
			InitializeComponent();
			_prov = prov;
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

		private void DrawMap()
		{
			ProvCanvas.Children.Clear();
			Title = string.Format("Province {0} Map", _prov);
			// Only stars whose X and Y fall inside this province's bounds, edges included, become
			// clickable markers.
			foreach(var hs in CData.GalaxyStars.StarLocs.Where(s => s.X >= MinPoint.X && s.X <= MaxPoint.X && s.Y >= MinPoint.Y && s.Y <= MaxPoint.Y).Select(s => new HyperspaceStar(s)))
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
		/// Zero-based column. With _pbase 4, province 6 gives (6-1)%4 = 1.
		/// </summary>
		private int Over { get { return (_prov - 1) % _pbase; } }
		/// <summary>
		/// Zero-based row. With _pbase 4, province 6 gives (6-1)/4 = 1.
		/// </summary>
		private int Up { get { return (_prov - 1) / _pbase; } }

		/// <summary>
		/// Lower corner in galaxy units. With _gwh 400 and _pbase 4, province 6 spans (100,100) to
		/// (200,200).
		/// </summary>
		private Point MinPoint { get { return new Point(Over * (_gwh / _pbase), Up * (_gwh / _pbase)); } }
		private Point MaxPoint { get { return new Point((Over * (_gwh / _pbase)) + (_gwh / _pbase), (Up * (_gwh / _pbase)) + (_gwh / _pbase)); } }

		private void UpdateSize()
		{
			// Width is NaN only until first sized, so the window is placed just once and user
			// resizes are kept.
			if(double.IsNaN(Width))
			{
				var sz = (double)500;
				// If the main window is not Main, this returns before the stars are positioned.
				if(!(Application.Current.MainWindow is Main)) return;
				var main = (Main)Application.Current.MainWindow;
				if(main.MainContent.Children[0] is Flight.FlightCollection) sz = CData.StaticClient.FlightCollection.pnlFlightView.ActualWidth;
				Width = sz;
				// Adds the caption height so the canvas area stays about square.
				Height = Width + SystemParameters.CaptionHeight;
				Top = Math.Max(main.Top, 0);
				Left = Math.Max(main.Left, 0) + (main.Width / 2) - (Width / 2);
			}
			foreach(var c in ProvCanvas.Children.OfType<HyperspaceStar>().Select(u => u))
			{
				Canvas.SetLeft(c, (c.Info.X - MinPoint.X) * (ProvCanvas.ActualWidth / ((double)_gwh / _pbase)));
				// Y is flipped: higher galaxy Y is nearer the canvas top, so the offset is taken
				// from MaxPoint.Y.
				Canvas.SetTop(c, (MaxPoint.Y - c.Info.Y) * (ProvCanvas.ActualHeight / ((double)_gwh / _pbase)));
				c.PlaceTextLabel(ProvCanvas);
			}
			UpdateLocationCircles();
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
					_prov += _pbase;
					break;
				case Key.Down:
					_prov -= _pbase;
					break;
				case Key.Left:
					_prov--;
					break;
				case Key.Right:
					_prov++;
					break;
				default:
					return;
			}
			// Wraps across the grid edge. With _pbase 4, Left from province 1 gives 0, then 16.
			if (_prov < 1) _prov += _pbase * _pbase;
			else if (_prov > (_pbase * _pbase)) _prov -= _pbase * _pbase;
			// Runs on key up, so holding an arrow moves one province per release.
			DrawMap();
		}

		void ProvMapPreviewKeyDown(object sender,KeyEventArgs e)
		{
			// A toggles always-on-top with or without modifiers.
			if(e.Key == Key.A) Topmost = !Topmost;
			switch(Keyboard.Modifiers)
			{
				case ModifierKeys.Control:
					if(CData.SelectedStar > 0)
					{
						switch(e.Key)
						{
							case Key.B:
								CData.ColorsList.ColorItems.Add(new ColorItem(CData.SelectedStar, ColorType.Star, SEColors.Blue));
								break;
							case Key.Space:
								CData.ColorsList.ColorItems.RemoveAll(ci => ci.Id == CData.SelectedStar && ci.Type == ColorType.Star);
								break;
							case Key.R:
								CData.ColorsList.ColorItems.Add(new ColorItem(CData.SelectedStar, ColorType.Star, SEColors.Red));
								break;
							case Key.O:
								CData.ColorsList.ColorItems.Add(new ColorItem(CData.SelectedStar, ColorType.Star, SEColors.Orange));
								break;
							case Key.Y:
								CData.ColorsList.ColorItems.Add(new ColorItem(CData.SelectedStar, ColorType.Star, SEColors.Yellow));
								break;
							case Key.G:
								CData.ColorsList.ColorItems.Add(new ColorItem(CData.SelectedStar, ColorType.Star, SEColors.Green));
								break;
							case Key.I:
								CData.ColorsList.ColorItems.Add(new ColorItem(CData.SelectedStar, ColorType.Star, SEColors.Indigo));
								break;
							case Key.P:
								CData.ColorsList.ColorItems.Add(new ColorItem(CData.SelectedStar, ColorType.Star, SEColors.Purple));
								break;
							case Key.W:
								CData.ColorsList.ColorItems.Add(new ColorItem(CData.SelectedStar, ColorType.Star, SEColors.White));
								break;
						}
						// Saves and refreshes after every Ctrl key while a star is selected,
						// including keys with no colour case.
						CData.ColorsList.Serialize(CData.DataPath + @"\Colors.Xml");
						UpdateMap();
						// Keeps the galaxy map's colour tags in step when it is showing.
						if(Main.GalaxyMap.Visibility == Visibility.Visible) Main.GalaxyMap.DrawNeededStars();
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

		private void StarClick(object sender, MouseButtonEventArgs e)
		{
			var star = sender as HyperspaceStar;
			if(star != null) CData.SelectedStar = star.Info.Star;
			// Sci menu is switched only at Star state or beyond.
			if(CData.State >= ClientState.Star) CData.StaticClient.ChangeComputerMenu(Flight.ComputerMenuEnum.Sci);
			UpdateMap();
		}

		public void ShowProvMap()
		{
			// When hidden, jumps to the province holding the ship. When already shown, it only
			// redraws the current one.
			if(Visibility == Visibility.Hidden)
			{
				Point pp;
				StarLoc ps;
				if(CData.PSS.InStar > 0)
				{
					ps = CData.GalaxyStars.StarLocs.First(star => star.Star == CData.PSS.InStar);
					pp = new Point(ps.X, ps.Y);
				}
				else pp = new Point(CData.PSS.X, CData.PSS.Y);
				// Position as a whole percentage of the galaxy, bucketed into rows. With _gwh 400
				// and _pbase 4, Y 250 gives 62 / 25 = 2, so 8.
				var y = (((int)((pp.Y / _gwh) * 100)) / (100 / _pbase)) * _pbase;
				// Same for columns, plus 1 for numbering from 1. X 150 gives 37 / 25 + 1 = 2, so
				// province 10.
				var x = ((int)((pp.X / _gwh) * 100)) / (100 / _pbase) + 1;
				ChangeToProv(y + x);
			}
			else ChangeToProv(_prov);
		}

		public void ChangeToProv(int newProv)
		{
			_prov = newProv;
			DrawMap();
			Visibility = Visibility.Visible;
			Focus();
		}

		public void UpdateMap()
		{
			foreach(var c in ProvCanvas.Children.OfType<HyperspaceStar>())
			{
				c.Update();
			}
		}

		public void UpdateLocationCircles()
		{
			// Range rings exist only in Flight state and are removed in any other state.
			if(CData.State != ClientState.Flight)
			{
				var circles = ProvCanvas.Children.OfType<Ellipse>().Where(u => u.Name == "RangeCircle").ToList();
				foreach(var c in circles) ProvCanvas.Children.Remove(c);
				return;
			}
			// Canvas pixels per galaxy unit across one province.
			var cellx = ProvCanvas.ActualWidth / (_gwh / (double)_pbase);
			var celly = ProvCanvas.ActualHeight / (_gwh / (double)_pbase);
			double x = CData.PSS.X;
			double y = CData.PSS.Y;
			// Inside a star, the star's coordinates are used instead of the ship's.
			if(CData.PSS.InStar > 0)
			{
				x = CData.CurrentStar.X;
				y = CData.CurrentStar.Y;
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
						range = CData.CurrentShip.MaxSystemShipDetectionRange;
						brush = new RadialGradientBrush(SEColors.TransparentBlack.MediaColor,SEColors.SystemRangeColor.MediaColor);
						break;
					case 1:
						name = "Torpedo";
						range = CData.CurrentShip.MaxTorpedoRange;
						brush = new RadialGradientBrush(SEColors.TransparentBlack.MediaColor, SEColors.TorpedoRangeColor.MediaColor);
						break;
					case 2:
						name = "Shields";
						range = CData.CurrentShip.VisDist1;
						brush = new RadialGradientBrush(SEColors.TransparentBlack.MediaColor,SEColors.ShieldRangeColor.MediaColor);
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
					Canvas.SetLeft(circle, (x - (Over * (_gwh / _pbase))) * cellx);
					Canvas.SetTop(circle, ((Up + 1) * (_gwh / _pbase) - y) * celly);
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
					Canvas.SetLeft(circle, (x - (Over * (_gwh / _pbase))) * cellx);
					Canvas.SetTop(circle, ((Up + 1) * (_gwh / _pbase) - y) * celly);
				}
			}
		}
	}
}
