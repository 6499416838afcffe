using System;
using System.Collections.Generic;
using EvreRio.Net.Protocol;


namespace ObteTix.Net
{
    using LeaderboardRecord = EvreRio.Net.Protocol.LeaderboardRecord;
    /// <summary>
    /// Leaderboard received event args.
    /// </summary>
    public class LeaderBoardReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes an instance of <see cref="LeaderBoardReceivedEventArgs"/>.
        /// </summary>
        public LeaderBoardReceivedEventArgs(List<LeaderboardRecord> records)
        {
            // The list is stored by reference and may be null.
            Records = records;
        }

        /// <summary>
        /// Records.
        /// </summary>
        public List<LeaderboardRecord> Records { get; private set; }
    }
}
