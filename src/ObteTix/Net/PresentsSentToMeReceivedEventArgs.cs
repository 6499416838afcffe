using System;
using System.Collections.Generic;
using EvreRio.Net.Protocol;

namespace ObteTix.Net
{
    /// <summary>
    /// Sent to me presents received event args.
    /// </summary>
    public class PresentsSentToMeReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Presents.
        /// </summary>
        public List<Present> Presents;

        /// <summary>
        /// Initializes an instance of <see cref="PresentsSentToMeReceivedEventArgs"/>.
        /// </summary>
        /// <param name="presents">Presents enumeration</param>
        public PresentsSentToMeReceivedEventArgs(List<Present> presents)
        {
            // Stored by reference; handlers that change the list also change it for other
            // subscribers.
            Presents = presents;
        }
    }
}
