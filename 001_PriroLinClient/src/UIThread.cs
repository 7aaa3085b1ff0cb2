/*
 * Holds the SynchronizationContext current at type initialization for UI-thread work; reading it
 * throws if none existed.
 */
using System;

namespace PriroLin.Client
{
    internal static class UIThread
    {
        internal static System.Threading.SynchronizationContext UISyncContext => _uiSyncContext ?? throw new Exception("Unrecoverable error: Unable to get UI thread context.");

        private static readonly System.Threading.SynchronizationContext? _uiSyncContext = System.Threading.SynchronizationContext.Current;
    }
}
