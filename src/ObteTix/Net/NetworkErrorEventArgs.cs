using System;

namespace ObteTix.Net
{
    /// <summary>
    /// Network error event.
    /// </summary>
    public class NetworkErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes an instance of <see cref="NetworkErrorEventArgs"/>.
        /// </summary>
        /// <param name="errorDescription">Error description</param>
        /// <param name="exception">Exception that had occurred during request processing.</param>
        public NetworkErrorEventArgs(string errorDescription, Exception exception)
        {
            ErrorDescription = errorDescription;
            Exception = exception;
        }

        /// <summary>
        /// Error description.
        /// </summary>
        public string ErrorDescription { get; private set; }

        /// <summary>
        /// Exception that had occurred during request processing.
        /// </summary>
        public Exception Exception { get; private set; }
    }
}
