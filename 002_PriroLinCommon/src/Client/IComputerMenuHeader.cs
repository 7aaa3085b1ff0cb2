/*
 * Single refresh hook for the header shown above the computer menu.
 */
using System.Threading.Tasks;

namespace PriroLin.Common.Client;

public interface IComputerMenuHeader
{
    Task UpdateComputerMenuHeader();
}
