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
            // Ticks are 100 ns, so seconds * 10,000,000; adding 1969 years moves year 1 to the
            // 1970 epoch, e.g. 0 gives 1970-01-01 UTC.
            ReceivedTime = new DateTime(timestamp * 10000000, DateTimeKind.Utc).AddYears(1969);
        }

        /// <summary>
        /// Actual time received.
        /// </summary>
        public DateTime ReceivedTime { get; private set; }
    }
}
