/*
 * Draws a computer menu, tracks which one is selected, and acts on a numbered option press.
 */
using System;
using System.Threading.Tasks;

namespace PriroLin.Common.Client;

public interface IComputerMenu: IDisposable
{
    ComputerMenuItem SelectedComputer { get; }
    Task UpdateComputerMenu();
    Task DrawComputer(ComputerMenuItem computerMenu);
    void SelectMenuOption(int numberPressed);
}
