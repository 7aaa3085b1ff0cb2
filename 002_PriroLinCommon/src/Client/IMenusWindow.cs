/*
 * Menu window: switches ClientState screens with info and a data item, shows a MainMenu, and
 * refreshes its message button.
 */
using System;
using System.Threading.Tasks;

namespace PriroLin.Common.Client;

public interface IMenusWindow: IDisposable
{
    string Title { get; set; }

    Task ChangeState(ClientState newState, string info, object dataItem);

    void Close();

    Task ShowMenu(MainMenu menu);

    Task UpdateMessageButton();
}
