/*
 * Single hook to enable or disable the hyper button.
 */
using System.Threading.Tasks;

namespace PriroLin.Common.Client;

public interface INavButtons
{
    Task SetHyperButtonState(bool enabled);
}
