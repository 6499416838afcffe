/*
 * Drives its own NetworkHandler from an on-screen button grid for manual testing. Start creates
 * the handler for the same host as Client and subscribes one logging method to each of seven
 * events. OnGUI starts one request coroutine per clicked button, and the results appear only in
 * the Unity log through those handlers. The registration handler alone keeps state: it stores the
 * returned id and secure id, hands them to the handler and starts a profile update with fixed test
 * values.
 */
using System;
using System.Collections.Generic;
using EvreRio.Net.Protocol;
using UnityEngine;

namespace ObteTix.Net
{
    using LeaderboardRecord = EvreRio.Net.Protocol.LeaderboardRecord;
    /// <summary>
    /// Test GUI interface for Net Test.
    /// </summary>
    public class ContentTest : MonoBehaviour
    {
        /// <summary>
        /// This handler is separate from Client's, so ids registered here are not saved to
        /// PlayerPrefs and do not change Client.Instance.
        /// </summary>
        private ObteTix.Content.NetworkHandler networkHandler;
        private int playerId;
        private byte[] secureId;

        private DateTime time = new DateTime(0);

        private void Start()
        {
            // The event handlers are attached right after construction and never removed.
            networkHandler = new ObteTix.Content.NetworkHandler("http://" + ServerAddress.Host);
            networkHandler.PresentsSentToMeReceived += NetworkHandlerOnPresentsSentToMeReceived;
            networkHandler.PresentsSentByMeReceived += NetworkHandlerOnPresentsSentByMeReceived;
            networkHandler.PresentSendResultReceived += NetworkHandlerOnPresentSendResultReceived;
            networkHandler.TimeReceived += NetworkHandlerOnTimeReceived;
            networkHandler.RegistrationDataReceived += NetworkHandlerOnRegistrationDataReceived;
            networkHandler.ErrorOccured += NetworkHandlerOnErrorOccured;
            networkHandler.LeaderBoardReceived += NetworkHandlerOnLeaderBoardReceived;
        }

        private void  NetworkHandlerOnPresentSendResultReceived(object sender, PresentSendResultReceivedEventArgs presentSendResultReceivedEventArgs)
        {
            Debug.Log(string.Format("Send present result: {0}", presentSendResultReceivedEventArgs.Status));
        }

        private void NetworkHandlerOnLeaderBoardReceived(object sender,
            LeaderBoardReceivedEventArgs leaderBoardReceivedEventArgs)
        {
            Debug.Log(" *** Leaderboard ***");

            // An empty Records list prints just the two banner lines.
            foreach (LeaderboardRecord record in leaderBoardReceivedEventArgs.Records)
            {
                Debug.Log(string.Format("Id = {0}, name = {1}, score = {2}", record.id, record.name, record.score));
            }

            Debug.Log(" *** Leaderboard Over ***");
        }

        /// <summary>
        /// Nothing is persisted: the id lives only in these fields and in the handler for this
        /// session.
        /// </summary>
        private void NetworkHandlerOnRegistrationDataReceived(object sender,
            RegistrationDataReceivedEventArgs registrationDataReceivedEventArgs)
        {
            Debug.Log("Player registered");

            playerId = registrationDataReceivedEventArgs.PlayerId;
            secureId = registrationDataReceivedEventArgs.SecureId;
            // SetPlayerId runs before the profile coroutine starts, so the handler already holds
            // the new credentials when that request begins.
            networkHandler.SetPlayerId(playerId, secureId);

            // Only the length is logged, as in Client's secret setter; a null secure id prints "0
            // bytes".
            string secureIdString = (secureId != null ? secureId.Length : 0) + " bytes";

            Debug.Log(string.Format("Player id = {0}, secure id = {1}", playerId, secureIdString));

            // The coroutine is only started here; its outcome is not awaited and shows up only
            // through the subscribed events.
            StartCoroutine(networkHandler.UpdateProfile(string.Empty, string.Empty, "01010101", "TestUser", string.Empty));

            Debug.Log("Update profile message sent");
        }

        private void NetworkHandlerOnTimeReceived(object sender, TimeReceivedEventArgs timeReceivedEventArgs)
        {
            // ReceivedTime is UTC, converted from Unix seconds by TimeReceivedEventArgs; for
            // example, a timestamp of 60 shows 1970-01-01 00:01:00.
            Debug.Log(string.Format("Time is {0}", timeReceivedEventArgs.ReceivedTime));
        }

        private void NetworkHandlerOnErrorOccured(object sender, NetworkErrorEventArgs networkErrorEventArgs)
        {
            // The exception is logged rather than ErrorDescription, so a null exception prints
            // only the prefix.
            Debug.LogError("Shit! " + networkErrorEventArgs.Exception);
        }

        private void NetworkHandlerOnPresentsSentToMeReceived(object sender, PresentsSentToMeReceivedEventArgs presentsSentToMeReceivedEventArgs)
        {
            Debug.Log(" *** Presents received ***");

            foreach (Present present in presentsSentToMeReceivedEventArgs.Presents)
            {
                Debug.Log(string.Format("Present id {0} from {1} (player id {2}), quantity: {3}",
                    present.presentId, present.senderName, present.senderId, present.quantity));
            }

            Debug.Log(" *** Presents received ***");

        }

        private void NetworkHandlerOnPresentsSentByMeReceived(
            object sender,
            PresentsSentByMeReceivedEventArgs presentsSentToMeReceivedEventArgs)
        {
            Debug.Log(" *** Presents sent ***");

            foreach (SentPresent present in presentsSentToMeReceivedEventArgs.Presents)
            {
                Debug.Log(string.Format(
                    "Present sent to {0} at time {1}",
                    present.receiverId,
                    present.time));
            }

            Debug.Log(" *** Presents sent ***");
        }

        private void Update()
        {

        }

        /// <summary>
        /// OnGUI may run several times per frame, but GUI.Button returns true only for the click
        /// event, so each click starts one coroutine. Repeated clicks start overlapping requests
        /// instead of waiting for earlier ones. The buttons are 200-pixel squares on a grid with x
        /// at 0, 200, 400 or 600 and y at 0, 200 or 400.
        /// </summary>
        private void OnGUI()
        {
            if (GUI.Button(new Rect(0, 0, 200, 200), string.Format("Add friend")))
            {
                // Passes a one-element list with a literal id together with FriendType.Facebook.
                StartCoroutine(networkHandler.AddFacebookFriends(new List<string>() { "12345" }, FriendType.Facebook));
            }

            if (GUI.Button(new Rect(0, 200, 200, 200), string.Format("Get leaderboard")))
            {
                StartCoroutine(networkHandler.RequestLeaderboard(20, LeaderboardType.Global));
            }

            // A result is visible only through NetworkHandlerOnRegistrationDataReceived, which
            // then also sends the test profile.
            if (GUI.Button(new Rect(200, 200, 200, 200), string.Format("Create TestUser and register on facebook")))
            {
                StartCoroutine(networkHandler.Register());
            }

            if (GUI.Button(new Rect(400, 0, 200, 200), string.Format("Send gift No. 1 to id1294634")))
            {
                // The arguments are the same literals shown in the button label.
                StartCoroutine(networkHandler.SendPresent(1, 1294634));
            }

            if (GUI.Button(new Rect(400, 200, 200, 200), string.Format("Request sent gifts")))
            {
                StartCoroutine(networkHandler.RequestPresentsSentByMe());
            }

            if (GUI.Button(new Rect(400, 400, 200, 200), string.Format("Request my new gifts")))
            {
                StartCoroutine(networkHandler.RequestPresentsSentToMe());
            }

            if (GUI.Button(new Rect(600, 400, 200, 200), string.Format("Request time")))
            {
                // The reply is logged by NetworkHandlerOnTimeReceived; unlike
                // Client.GetServerTime, no one-shot callback is attached.
                StartCoroutine(networkHandler.RequestServerTime());
            }
        }
    }
}
