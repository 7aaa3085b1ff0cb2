/*
 * Event data describing a socket error as text plus an exception, where each constructor fills one
 * or both.
 */
using System;

namespace PriroLin.Common.Networking
{
    public class SocketErrorEventArgs : EventArgs
    {
        /// <summary>
        /// These defaults apply when a constructor leaves a property unset, so the string-only
        /// constructor keeps a blank Exception.
        /// </summary>
        public string Error { get; set; } = string.Empty;
        public Exception Exception { get; set; } = new Exception();

        public SocketErrorEventArgs(string error)
        {
            Error = error;
        }

        public SocketErrorEventArgs(Exception exception)
        {
            // Error falls back to the exception's full ToString text.
            Error = exception.ToString();
            Exception = exception;
        }

        public SocketErrorEventArgs(string error, Exception exception)
        {
            Error = error;
            Exception = exception;
        }
    }
}
