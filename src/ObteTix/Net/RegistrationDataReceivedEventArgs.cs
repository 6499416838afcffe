using System;

namespace ObteTix.Net
{
    /// <summary>
    /// Registration data.
    /// </summary>
    public class RegistrationDataReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes an instance of <see cref="RegistrationDataReceivedEventArgs"/>.
        /// </summary>
        /// <param name="id">Player Id</param>
        /// <param name="secureId">Player secure Id</param>
        public RegistrationDataReceivedEventArgs(int id, byte[] secureId)
        {
            PlayerId = id;
            // The array is not copied, so a change made by one subscriber is seen by the others.
            SecureId = secureId;
        }

        /// <summary>
        /// Player id.
        /// </summary>
        public int PlayerId { get; private set; }

        /// <summary>
        /// Player secure id.
        /// </summary>
        public byte[] SecureId { get; private set; }
    }
}
