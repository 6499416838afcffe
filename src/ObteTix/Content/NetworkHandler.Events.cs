/*
 * Turns decoded server replies into public events. Each private handler takes one reply message,
 * wraps the fields it needs in its event-args type and raises the matching event. The handlers are
 * called from Receive in the other part of this class. Every event starts with an empty delegate,
 * so raising one needs no null check even when nobody has subscribed.
 */
using System;
using EvreRio.Net.Protocol;
using ObteTix.Net;
using UnityEngine;

namespace ObteTix.Content
{
    public partial class NetworkHandler
    {
        /// <summary>
        /// Raised for serialization, transport and decoding failures; a request that is retried can
        /// raise it several times.
        /// </summary>
        public event EventHandler<NetworkErrorEventArgs> ErrorOccured = delegate { };
        public event EventHandler<TimeReceivedEventArgs> TimeReceived = delegate { };
        public event EventHandler<LeaderBoardReceivedEventArgs> LeaderBoardReceived = delegate { };
        public event EventHandler<RegistrationDataReceivedEventArgs> RegistrationDataReceived = delegate { };
        public event EventHandler<PresentsSentToMeReceivedEventArgs> PresentsSentToMeReceived = delegate { };
        public event EventHandler<PresentsSentByMeReceivedEventArgs> PresentsSentByMeReceived = delegate { };
        public event EventHandler<PresentSendResultReceivedEventArgs> PresentSendResultReceived = delegate { };

        private void OnSendPresentResult(CSendPresent cSendPresent)
        {
            PresentSendResultReceived(this, new PresentSendResultReceivedEventArgs(cSendPresent.status));
        }

        private void OnReceiveTime(CTime cTime)
        {
            // unixTime is divided by 1000, so a millisecond count is passed on as whole seconds,
            // with the remainder dropped by integer division.
            TimeReceived(this, new TimeReceivedEventArgs(cTime.unixTime/1000L));
        }

        private void OnReceiveLeaderboard(CLeaderboard cLeaderboard)
        {
            LeaderBoardReceived(this, new LeaderBoardReceivedEventArgs(cLeaderboard.records));
        }

        private void OnReceiveRegistrationData(CRegister cRegister)
        {
            // Subscribers receive the id and secureId that SetPlayerId expects for authenticated
            // requests.
            RegistrationDataReceived(this, new RegistrationDataReceivedEventArgs(cRegister.id, cRegister.secureId));
        }

        private void OnReceivePresents(CPresents cPresents)
        {
            PresentsSentToMeReceived(this, new PresentsSentToMeReceivedEventArgs(cPresents.presents));
        }

        private void OnReceivePresentsSentByMe(CPresentsSentByMe cPresentsSentByMe)
        {
            PresentsSentByMeReceived(this, new PresentsSentByMeReceivedEventArgs(cPresentsSentByMe.sentPresents));
        }

        /// <summary>
        /// The default reply carries nothing to report, so no event is raised.
        /// </summary>
        private void OnDefaultResponseReceived()
        {
        }
    }
}
