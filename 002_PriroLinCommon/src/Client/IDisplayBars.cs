/*
 * Single asynchronous refresh hook for the display bars.
 */
using System.Threading.Tasks;

namespace PriroLin.Common.Client;

public interface IDisplayBars
{
    Task UpdateDisplayBars();
}
