/*
 * Command input contract: it processes a command with flags for echoing to the info box, clearing
 * input, forcing command handling and buffering, and tracks the chat action and galaxy id.
 */
using System.Threading.Tasks;

namespace PriroLin.Common.Client;

public interface IInputBox
{
    string ChatAction { get; set; }
    int GalaxyId { get; set; }
    Task ChangeInputBoxFunction(string newFunction);
    Task Clear(string command);
    Task ProcessCommand(string command, bool passToInfoBox, bool clearInput);
    Task ProcessCommand(string command, bool passToInfoBox, bool clearInput, bool forceAsCommand,
        bool addToBuffer = true);
    Task ToggleInputMethod();
    Task UpdateBuffer(int commandBufferCount);
    Task UpdateFocus();
    Task UpdateInputBox();
}
