/*
 * Info display: append colored text, clear, scroll, refresh focus, and raise an info event for
 * text.
 */
using System.Threading.Tasks;

namespace PriroLin.Common.Client;

public interface IInfoBox
{
    bool IsInfoFocused { get; }

    Task AddInfoText(string text, SEColor? color = null);

    Task ClearInfoText();

    Task ScrollToEnd();

    Task TriggerInfoEvent(string text);
    Task UpdateFocus();
}
