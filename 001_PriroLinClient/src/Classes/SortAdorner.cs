using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace PriroLin.Client.Classes;

/// <summary>
/// The small arrow drawn at the right end of a sorted column header: pointing up when the column
/// sorts ascending, down when descending. It is drawn in the interface's base text colour.
/// </summary>
internal sealed class SortAdorner : Adorner
{
    private static readonly Geometry AscendingGeometry = Geometry.Parse("M 0,5 L 4,0 L 8,5 Z");
    private static readonly Geometry DescendingGeometry = Geometry.Parse("M 0,0 L 4,5 L 8,0 Z");

    public SortAdorner(UIElement element, ListSortDirection direction) : base(element)
    {
        Direction = direction;
    }

    public ListSortDirection Direction { get; }

    protected override void OnRender(DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);

        // A header too narrow for its text and the arrow gets no arrow.
        if (AdornedElement.RenderSize.Width < 20)
        {
            return;
        }

        drawingContext.PushTransform(new TranslateTransform(AdornedElement.RenderSize.Width - 14, (AdornedElement.RenderSize.Height - 5) / 2));
        drawingContext.DrawGeometry(Classes.Resources.UI.TextBaseColor, null, Direction == ListSortDirection.Ascending ? AscendingGeometry : DescendingGeometry);
        drawingContext.Pop();
    }
}
