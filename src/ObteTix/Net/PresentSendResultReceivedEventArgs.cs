using System;

namespace ObteTix.Net
{
    /// <summary>
    /// Send present operation result.
    /// </summary>
    public class PresentSendResultReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes an instance of <see cref="PresentSendResultReceivedEventArgs"/>
        /// </summary>
        /// <param name="status">Operation result</param>
        public PresentSendResultReceivedEventArgs(bool status)
        {
            Status = status;
        }

        /// <summary>
        /// Operation result.
        /// </summary>
        public bool Status { get; private set; }
    }
}
