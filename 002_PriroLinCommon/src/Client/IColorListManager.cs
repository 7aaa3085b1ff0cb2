/*
 * Shows the color list manager window and releases it through Dispose.
 */
namespace PriroLin.Common.Client;

public interface IColorListManager
{
    void Dispose();
    void ShowColorListManager();
}
