/*
 * Gives a ConfigureAwait(false) wrapper for each of Task, Task<T>, ValueTask and ValueTask<T>,
 * with the overload chosen by the argument's type.
 */
using System.Runtime.CompilerServices;

namespace PriroLin.Common
{
    /// <summary>
    /// Helpers that configure awaitables not to resume on the captured synchronization context.
    /// </summary>
    internal static class ConfigureAwaitExtensions
    {
        internal static ConfiguredTaskAwaitable GetAwaitable(Task t)
        {
            return t.ConfigureAwait(false);
        }

        internal static ConfiguredTaskAwaitable<T> GetAwaitable<T>(Task<T> t)
        {
            return t.ConfigureAwait(false);
        }

        /// <summary>
        /// As with any ValueTask, the argument should be awaited just once, through this returned
        /// awaitable and not again directly.
        /// </summary>
        internal static ConfiguredValueTaskAwaitable GetAwaitable(ValueTask vt)
        {
            return vt.ConfigureAwait(false);
        }

        internal static ConfiguredValueTaskAwaitable<T> GetAwaitable<T>(ValueTask<T> vt)
        {
            return vt.ConfigureAwait(false);
        }
    }
}
