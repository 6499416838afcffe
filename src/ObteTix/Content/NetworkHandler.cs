/*
 * Sends requests to a game server as HTTP POSTs and dispatches the replies. Each public method
 * builds a protobuf request, and its iterator is meant to run as a Unity coroutine. Results do not
 * come back from the call; they arrive through the events raised for each decoded reply.
 * SendRequest frames the message as a one-byte type signature followed by a length-prefixed body,
 * posts it with retries, and hands the response bytes to Receive, which decodes every framed reply
 * in them. Most requests need SetPlayerId first; Register and RequestServerTime do not.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using EvreRio.Net.Protocol;
using ObteTix.Net;
using ProtoBuf;
using ProtoBuf.Meta;
using UnityEngine;

namespace ObteTix.Content
{
    public partial class NetworkHandler
    {
        private readonly PrecompiledSerializer serializer;

        private readonly string serverUrl;

        /// <summary>
        /// Maps each request type to the signature byte written first on the wire. A type missing
        /// here makes SendRequest fail, and the failure is reported through ErrorOccured. Receive
        /// expects most replies under the same numbers as their requests.
        /// </summary>
        private readonly Dictionary<Type, byte> typesLookup = new Dictionary<Type, byte>()
                                                         {
                                                             { typeof(STime), 1 },
                                                             { typeof(SLeaderboard), 2 },
                                                             { typeof(SRegister), 3 },
                                                             { typeof(SUpdateProfile), 4 },
                                                             { typeof(SRequestPresents), 5 },
                                                             { typeof(SSendPresent), 6 },
                                                             { typeof(SRequestPresentsSentByMe), 7 },
                                                             { typeof(SAddFriends), 10 },
                                                             { typeof(SSubmitResults), 9 }
                                                         };

        private int delayBetweenRetries = 1000;
        private int playerId;
        private int retries = 5;
        private byte[] secureId;

        public NetworkHandler(string serverUrl)
        {
            serializer = new PrecompiledSerializer();
            if (!serverUrl.StartsWith("http://") && !serverUrl.StartsWith("https://"))
            {
                serverUrl = "http://" + serverUrl;
            }
            this.serverUrl = serverUrl;
        }

        /// <summary>
        /// Clears the flag that CheckPlayerId tests. The values themselves are stored without any
        /// check.
        /// </summary>
        public void SetPlayerId(int id, byte[] secureId)
        {
            playerId = id;
            this.secureId = secureId;
            playerIdIsNotSetUp = false;
        }

        /// <summary>
        /// retries is the total number of attempts, so 0 sends nothing; the delay is in
        /// milliseconds.
        /// </summary>
        public void SetRetryPolitics(int retries = 5, int delayBetweenRetries = 1000)
        {
            this.retries = retries;
            this.delayBetweenRetries = delayBetweenRetries;
        }

        private bool playerIdIsNotSetUp = true;
        /// <summary>
        /// Because the callers are iterator methods, this throws when the coroutine first advances,
        /// not when the method is called.
        /// </summary>
        private void CheckPlayerId()
        {
            if (playerIdIsNotSetUp)
                throw new Exception("You should set up player id and secure id using SetPlayerId method");
        }


        public IEnumerator RequestServerTime()
        {
            var message = new STime { timeitneedstimetowinbackyourloveagain = true };
            // Forwarding each yielded value lets the coroutine wait on the WWW download and on the
            // retry delay.
            foreach (var p in SendRequest(message))
                yield return p;
        }

        public IEnumerator RequestLeaderboard(int limit = 20, LeaderboardType leaderboardType = LeaderboardType.Local)
        {
            CheckPlayerId();

            var message = new SLeaderboard { id = playerId, secureId = secureId, top = limit, type = leaderboardType };
            foreach (var p in SendRequest(message))
                yield return p;
        }

        public IEnumerator Register()
        {
            var message = new SRegister { hereiam = true };
            foreach (var p in SendRequest(message))
                yield return p;
        }

        public IEnumerator UpdateProfile(string appleToken = "", string googleToken = "", string facebookId ="", string facebookName="", string facebookToken = "")
        {
            CheckPlayerId();

            var message = new SUpdateProfile
                              {
                                  id = playerId,
                                  secureId = secureId,
                                  appleToken = appleToken,
                                  googleToken = googleToken,
                                  facebookId = facebookId,
                                  facebookToken = facebookToken,
                                  facebookName = facebookName
                              };
            foreach (var p in SendRequest(message))
                yield return p;
        }

        public IEnumerator RequestPresentsSentToMe()
        {
            CheckPlayerId();

            var message = new SRequestPresents { myId = playerId, secureId = secureId };

            foreach (var p in SendRequest(message))
                yield return p;
        }

        public IEnumerator SendPresent(int presentId, int receiverId)
        {
            CheckPlayerId();
            var message = new SSendPresent { myId = playerId, secureId = secureId, presentId = presentId, receiverId = receiverId};

            foreach (var p in SendRequest(message))
                yield return p;
        }

        public IEnumerator RequestPresentsSentByMe()
        {
            CheckPlayerId();

            var message = new SRequestPresentsSentByMe { myId = playerId, secureId = secureId };

            foreach (var p in SendRequest(message))
                yield return p;
        }

        public IEnumerator AddFacebookFriends(List<string> ids, FriendType friendTypes)
        {
            CheckPlayerId();

            var message = new SAddFriends() {myId = playerId, secureId = secureId, friendType = friendTypes};
            // The ids are appended to the list the message already holds rather than replacing it.
            message.ids.AddRange(ids);

            foreach (var p in SendRequest(message))
                yield return p;
        }

        public IEnumerator SubmitResult(int points)
        {
            CheckPlayerId();

            var message = new SSubmitResults() { myId = playerId, secureId = secureId, points = points };

            foreach (var p in SendRequest(message))
                yield return p;
        }

        private IEnumerable SendRequest(object message)
        {
            byte[] postData;
            try
            {
                // Any serialization failure, including a type absent from typesLookup, is reported
                // through ErrorOccured, and no request is sent.
                postData = SerializePostData(message, message.GetType(), typesLookup[message.GetType()]);
            }
            catch (Exception e)
            {
                ErrorOccured(this, new NetworkErrorEventArgs(e.Message, e));
                yield break;
            }

            // Every attempt posts the same bytes. A successful decode breaks out of the loop, and
            // any failure is reported before the delay and the next attempt.
            for (int i = 0; i < retries; i++)
            {
                using (var versionRequest = new WWW(serverUrl, postData))
                {
                    // Yielding the WWW suspends the coroutine until the download completes.
                    yield return versionRequest;
                    try
                    {
                        // An HTTP error or a missing body counts as a failed attempt.
                        if (!string.IsNullOrEmpty(versionRequest.error) || versionRequest.bytes == null)
                            throw new Exception(string.Format("Exception while sending request {1}: {0}", versionRequest.error, message.GetType()));

                        var responseData = versionRequest.bytes;
                        using (var stream = new MemoryStream(responseData))
                        {
                            Receive(stream);
                            // Leaves the retry loop only after Receive has decoded the whole
                            // response. A NetworkException from Receive is caught below, so a bad
                            // reply also triggers a resend.
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        ErrorOccured(this, new NetworkErrorEventArgs(e.Message, e));
                    }
                }
                // Runs after every failed attempt, including the last. With the defaults of 5
                // attempts and 1000 ms, that means up to five posts and five one-second waits.
                Debug.LogWarning(string.Format("Retrying to sent request {1} in {0} ms", delayBetweenRetries, message.GetType()));
                yield return new WaitForSeconds(delayBetweenRetries/1000f);
            }
        }

        /// <summary>
        /// Frame layout is the signature byte, then a 4-byte big-endian length, then the protobuf
        /// body. Example: a 10-byte body becomes a 15-byte post.
        /// </summary>
        private byte[] SerializePostData(object message, Type messageType, byte signature)
        {
            byte[] postData;
            using (var buffer = new MemoryStream(1024))
            {
                using (var writer = new BinaryWriter(buffer))
                {
                    writer.Write(signature);
                    serializer.SerializeWithLengthPrefix(buffer, message, messageType, PrefixStyle.Fixed32BigEndian,
                                                         0);
                    // ToArray copies the whole buffer contents no matter where the stream position
                    // is.
                    postData = buffer.ToArray();
                }
            }
            return postData;
        }


        /// <summary>
        /// Reads frames back to back until the stream ends, so one response may carry several
        /// replies. Each signature byte selects the reply type to deserialize and the handler that
        /// raises its event. Every failure leaves as a NetworkException.
        /// </summary>
        private void Receive(Stream networkStream)
        {
            while (true)
            {
                var signature = networkStream.ReadByte();
                // A clean end of stream is detected only at a frame boundary, where ReadByte
                // returns -1.
                if (signature == -1)
                    break;

                try
                {
                    switch (signature)
                    {
                        case 1:
                            {
                                var obj = serializer.DeserializeWithLengthPrefix(networkStream, null, typeof(CTime), PrefixStyle.Fixed32BigEndian, 0);
                                OnReceiveTime((CTime)obj);
                                break;
                            }
                        case 2:
                            {
                                var obj = serializer.DeserializeWithLengthPrefix(networkStream, null, typeof(CLeaderboard), PrefixStyle.Fixed32BigEndian, 0);
                                OnReceiveLeaderboard((CLeaderboard)obj);
                                break;
                            }
                        case 3:
                            {
                                var obj = serializer.DeserializeWithLengthPrefix(networkStream, null, typeof(CRegister), PrefixStyle.Fixed32BigEndian, 0);
                                OnReceiveRegistrationData((CRegister)obj);
                                break;
                            }
                        case 5:
                            {
                                var obj = serializer.DeserializeWithLengthPrefix(networkStream, null, typeof(CPresents), PrefixStyle.Fixed32BigEndian, 0);
                                OnReceivePresents((CPresents)obj);
                                break;
                            }
                        case 6:
                            {
                                var obj = serializer.DeserializeWithLengthPrefix(networkStream, null, typeof(CSendPresent), PrefixStyle.Fixed32BigEndian, 0);
                                OnSendPresentResult((CSendPresent)obj);
                                break;
                            }
                        case 7:
                            {
                                var obj = serializer.DeserializeWithLengthPrefix(networkStream, null, typeof(CPresentsSentByMe), PrefixStyle.Fixed32BigEndian, 0);
                                OnReceivePresentsSentByMe((CPresentsSentByMe)obj);
                                break;
                            }
                        case 9:
                            {
                                // The reply is decoded only to consume its bytes, so the next
                                // signature read lines up with the next frame.
                                var obj = serializer.DeserializeWithLengthPrefix(networkStream, null, typeof(CDefaultResponce), PrefixStyle.Fixed32BigEndian, 0);
                                OnDefaultResponseReceived();
                                break;
                            }
                        default:
                            // Example: signature 10 is reported as "0xA".
                            throw new NetworkException(string.Format("Wrong packet signature: 0x{0}", signature.ToString("X")));
                    }
                }
                catch (NetworkException)
                {
                    // Lets the unknown-signature exception pass through without being wrapped
                    // again.
                    throw;
                }
                catch (Exception e)
                {
                    // Only the message text of the original exception is carried into the new one.
                    throw new NetworkException(string.Format("Exception while deserializing packet 0x{1}: {0}", e.Message, signature.ToString("X")));
                }
            }
        }

    }
}
