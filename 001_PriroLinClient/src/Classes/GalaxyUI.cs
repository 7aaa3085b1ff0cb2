using PriroLin.Client.Controls;
using PriroLin.Common.Client;

namespace PriroLin.Client.Classes;

/// <summary>
/// The galaxy's tool windows, created hidden when a galaxy's data is loaded and closed together
/// when it is disposed. The planet library can be replaced afterwards (its column reset does that).
/// </summary>
internal sealed class GalaxyUI : IClientGalaxyUserInterface
{
	public IColorListManager ColorListManager { get; init; } = new ColorListManager();
	public IGalaxyNotes GalaxyNotes { get; init; } = new GalaxyNotes();
	public IGalaxyMap GalaxyMap { get; init; } = new GalaxyMap();
	public IMenusWindow MenusWindow { get; init; } = new MenusWindow();
	public IPlanetLibrary PlanetLibrary { get; set; } = new PlanetLibrary();
	public IProvinceMap ProvinceMap { get; init; } = new ProvinceMap();

	public void Dispose()
	{
		ColorListManager.Dispose();
		GalaxyNotes.Dispose();
		GalaxyMap.Dispose();
		MenusWindow.Dispose();
		PlanetLibrary.Dispose();
		ProvinceMap.Dispose();
	}
}
