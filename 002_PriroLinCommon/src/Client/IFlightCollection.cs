/*
 * Bundles the flight screen with its flight view and right panel; it routes chat and info text,
 * forwards commands to the server, switches views by ClientState, and manages focus through
 * Focusable and UpdateFocus.
 */
using System;
using System.Threading.Tasks;

namespace PriroLin.Common.Client;

public interface IFlightCollection: IDisposable
{
    IFlightView FlightView { get; }
    bool Focusable { get; set; }
    bool IsFocused { get; }
    IRightPanel RightPanel { get; }

    Task ClearChatInfoVisuals();
    Task DrawScreen();
    Task SendCommandToServer(string command, object sender);
    Task SetActiveComputerText(string activeComputerText);
    Task ToggleChat();
    Task ToggleInfo();
    Task UpdateBuffer();
    Task UpdateChat(string text, SEColor? color = null);
    Task UpdateComputerMenu(ComputerMenuItem computerMenu);
    Task UpdateFocus(bool forceFocus = false);
    Task UpdateInfo(string text, SEColor? color = null);
    Task UpdateView(ClientState clientState);
}
