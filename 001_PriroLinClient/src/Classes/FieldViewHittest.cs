/*
 * Finds the stars, planets and ships under a point on a field view. A WPF hit-test callback maps
 * each hit visual to its owning object and records it once in a shared static list.
 * CreateContextMenu opens a menu to choose among overlapping objects, and DetectStars returns the
 * hyperspace stars. Each of these clears the list first, replacing earlier results.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using PriroLin.Client;

// ReSharper disable once CheckNamespace
namespace PriroLin.Client.Classes;

public static class FieldViewHitTest
{
    /// <summary>
    /// The stars, planets and ships found by the last hit test, each listed once.
    /// </summary>
    public static readonly List<DependencyObject> HitTestResultsList = [];

    public static HitTestResultBehavior CollectHitTestResult(HitTestResult result)
    {
        DependencyObject dependencyObject = result.VisualHit;
        if (dependencyObject is FrameworkElement fe)
        {
            // Hits land on child elements, so the owning object is recorded instead; a hit inside
            // a ship icon resolves to the icon's parent. Other visuals are added unchanged.
            if (fe.Parent is HyperspaceStar or StarspaceStar or Planet or Ship)
                dependencyObject = fe.Parent;
            else if (fe.Parent is ShipIcon icon) dependencyObject = icon.Parent;
        }


        // Continue keeps the hit test running, so objects stacked beneath the point are all
        // collected.
        if (HitTestResultsList.Any(hti => Equals(hti, dependencyObject))) return HitTestResultBehavior.Continue;

        HitTestResultsList.Add(dependencyObject);

        return HitTestResultBehavior.Continue;
    }

    public static bool CreateContextMenu(IInputElement sender, MouseButtonEventArgs? e)
    {
        if (e == null) return false;
        var point = e.GetPosition(sender);
        HitTestResultsList.Clear();
        VisualTreeHelper.HitTest(
            (Visual) sender,
            null,
            CollectHitTestResult,
            new PointHitTestParameters(point));

        // With at most one object under the point no choice is needed, so false leaves the click
        // to the caller; unmapped visuals in the list are not counted.
        if (HitTestResultsList.OfType<Planet>().Count() + HitTestResultsList.OfType<StarspaceStar>().Count() +
            HitTestResultsList.OfType<HyperspaceStar>().Count() +HitTestResultsList.OfType<Ship>().Count()<=1) return false;

        ContextMenu menu = new();
        foreach (var item in HitTestResultsList.OfType<HyperspaceStar>()) menu.Items.Add(new ContextMenuItem(item));

        foreach (var item in HitTestResultsList.OfType<StarspaceStar>()) menu.Items.Add(new ContextMenuItem(item));

        // Planets and ships are sorted by id, while stars keep hit-test order.
        foreach (var item in HitTestResultsList.OfType<Planet>().OrderBy(pl => pl.Info.PlanetId))
            menu.Items.Add(new ContextMenuItem(item));
        foreach (var item in HitTestResultsList.OfType<Ship>().OrderBy(sh => sh.Info.Id))
            menu.Items.Add(new ContextMenuItem(item));
        menu.IsOpen = true;

        return true;
    }
    internal static List<HyperspaceStar> DetectStars(
        IInputElement sender,
        System.Windows.Point point)
    {
        var result = new List<HyperspaceStar>();
        HitTestResultsList.Clear();
        VisualTreeHelper.HitTest(
            (Visual) sender,
            null,
            CollectHitTestResult,
            new PointHitTestParameters(point));
        // Returns an empty list when no hyperspace star is hit.
        if (HitTestResultsList.OfType<HyperspaceStar>().Any())
            result = HitTestResultsList.OfType<HyperspaceStar>().ToList();

        return result;
    }
   
}
