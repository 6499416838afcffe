using System;
using System.Collections.Generic;
using EvreRio.Net.Protocol;

namespace ObteTix.Net
{
    /// <summary>
    /// Sent by me presents received event args.
    /// </summary>
    public class PresentsSentByMeReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes an instance of <see cref="PresentsSentByMeReceivedEventArgs"/>.
        /// </summary>
        /// <param name="presents">Presents enumeration</param>
        public PresentsSentByMeReceivedEventArgs(List<SentPresent> presents)
        {
            // Stored by reference with a private setter, but the list itself can still be changed.
            Presents = presents;
        }

        /// <summary>
        /// Presents enumeration.
        /// </summary>
        public List<SentPresent> Presents { get; private set; }
    }
}
