/*
 * Chat display contract: append optionally colored text, clear it, and scroll to the end.
 */
using System.Threading.Tasks;

namespace PriroLin.Common.Client;

public interface IChatBox
{
    bool IsChatFocused { get; }

    Task AddChatText(string text, SEColor? color = null);

    Task ClearChatText();

    Task ScrollToEnd();
}
