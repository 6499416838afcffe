using System;

namespace ObteTix.Net
{
    /// <summary>
    /// Time received event args.
    /// </summary>
    public class TimeReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes an instance of <see cref="TimeReceivedEventArgs"/>.
        /// </summary>
        /// <param name="timestamp">Unix time stamp in seconds</param>
        public TimeReceivedEventArgs(long timestamp)
        {
            // Ticks are 100 ns, so seconds * 10,000,000 are added to the
            // 1970 epoch, e.g. 0 gives 1970-01-01 UTC.
            ReceivedTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddTicks(timestamp * 10000000);
        }

        /// <summary>
        /// Actual time received.
        /// </summary>
        public DateTime ReceivedTime { get; private set; }
    }
}
