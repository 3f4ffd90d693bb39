// Stand-in for the Photon Chat client SDK: a loopback chat server inside this process; not the real SDK.
// Every ChatClient connected here shares that server: channels with history, private messages,
// presence and friend lists. Answers reach the listener from Service(), one round trip later.
// As with the SDK's default DebugOut (ERROR), only errors go to DebugReturn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon.Chat
{
    public interface IChatClientListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnDisconnected();
        void OnConnected();
        void OnChatStateChange(ChatState state);
        void OnGetMessages(string channelName, string[] senders, object[] messages);
        void OnPrivateMessage(string sender, object message, string channelName);
        void OnSubscribed(string[] channels, bool[] results);
        void OnUnsubscribed(string[] channels);
        void OnStatusUpdate(string user, int status, bool gotMessage, object message);
    }

    /// <summary>
    /// Only four states here; the Photon Chat SDK's ChatState also has name-server and
    /// authentication steps, which a listener there sees go by in OnChatStateChange before
    /// ConnectedToFrontEnd.
    /// </summary>
    public enum ChatState { Uninitialized, ConnectingToFrontEnd, ConnectedToFrontEnd, Disconnected }

    public enum ChatDisconnectCause { None, DisconnectByServer, InvalidAuthentication }

    public static class ChatUserStatus
    {
        public const int Offline = 0;
        public const int Invisible = 1;
        public const int Online = 2;
        public const int Away = 3;
        public const int DND = 4;
        public const int LFG = 5;
        public const int Playing = 6;
    }

    public class AuthenticationValues
    {
        public string UserId { get; set; }

        public AuthenticationValues(string userId) { UserId = userId; }
    }

    public class ChatClient
    {
        const int MaxHistory = 100;
        static readonly Dictionary<string, ChatClient> online = new Dictionary<string, ChatClient>();
        static readonly Dictionary<string, List<KeyValuePair<string, object>>> history = new Dictionary<string, List<KeyValuePair<string, object>>>();

        readonly IChatClientListener listener;
        readonly Queue<Action> incoming = new Queue<Action>();
        readonly HashSet<string> channels = new HashSet<string>();
        readonly HashSet<string> friends = new HashSet<string>();
        int status;

        public string ChatRegion { get; set; } = "EU";
        public ChatState State { get; private set; } = ChatState.Uninitialized;
        public ChatDisconnectCause DisconnectedCause { get; private set; }
        public string UserId { get; private set; }
        public bool CanChat { get { return State == ChatState.ConnectedToFrontEnd; } }

        // A fresh loopback server for a new run of the engine (Engine.Reset).
        internal static void ResetServer() { online.Clear(); history.Clear(); }

        /// <summary>
        /// The protocol argument is ignored in this stub, whereas Photon Chat uses it to choose the
        /// transport (UDP, TCP or WebSockets) its connection runs on.
        /// </summary>
        public ChatClient(IChatClientListener listener, ConnectionProtocol protocol = ConnectionProtocol.Udp)
        {
            this.listener = listener;
        }

        /// <summary>
        /// appId and appVersion are ignored here, so any values connect; Photon Chat sends them to
        /// its name server, where an unknown app id makes the connection fail.
        /// </summary>
        public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
        {
            if (State == ChatState.ConnectingToFrontEnd || CanChat) return false;
            if (authValues == null || string.IsNullOrEmpty(authValues.UserId))
            {
                listener.DebugReturn(DebugLevel.ERROR, "Connect() failed: the AuthenticationValues carry no UserId.");
                return false;
            }
            UserId = authValues.UserId;
            DisconnectedCause = ChatDisconnectCause.None;
            State = ChatState.ConnectingToFrontEnd;
            incoming.Enqueue(() =>
            {
                if (State != ChatState.ConnectingToFrontEnd) return;
                if (online.TryGetValue(UserId, out ChatClient earlier) && earlier != this)
                    earlier.Drop(ChatDisconnectCause.DisconnectByServer);
                online[UserId] = this;
                status = ChatUserStatus.Online;
                State = ChatState.ConnectedToFrontEnd;
                listener.OnChatStateChange(State);
                listener.OnConnected();
                Announce();
            });
            return true;
        }

        public void Service()
        {
            for (int n = incoming.Count; n > 0 && incoming.Count > 0; n--)
                incoming.Dequeue()();
        }

        public void Disconnect()
        {
            if (State == ChatState.Disconnected || State == ChatState.Uninitialized) return;
            Drop(ChatDisconnectCause.None);
        }

        public bool Subscribe(string[] channelNames, int messagesFromHistory = 0)
        {
            if (!Ready("Subscribe") || channelNames == null || channelNames.Length == 0) return false;
            foreach (string c in channelNames) channels.Add(c);
            string[] names = (string[])channelNames.Clone();
            incoming.Enqueue(() =>
            {
                listener.OnSubscribed(names, names.Select(c => true).ToArray());
                if (messagesFromHistory == 0) return;
                foreach (string c in names)
                {
                    if (!history.TryGetValue(c, out var past) || past.Count == 0) continue;
                    var last = messagesFromHistory < 0 ? past : past.Skip(Math.Max(0, past.Count - messagesFromHistory)).ToList();
                    listener.OnGetMessages(c, last.Select(m => m.Key).ToArray(), last.Select(m => m.Value).ToArray());
                }
            });
            return true;
        }

        public bool Unsubscribe(string[] channelNames)
        {
            if (!Ready("Unsubscribe") || channelNames == null || channelNames.Length == 0) return false;
            foreach (string c in channelNames) channels.Remove(c);
            string[] names = (string[])channelNames.Clone();
            incoming.Enqueue(() => listener.OnUnsubscribed(names));
            return true;
        }

        /// <summary>
        /// forwardAsWebhook is ignored in this stub; in Photon Chat it asks the server to pass the
        /// message on to the app's configured webhook.
        /// </summary>
        public bool PublishMessage(string channelName, object message, bool forwardAsWebhook = false)
        {
            if (!Ready("PublishMessage")) return false;
            if (string.IsNullOrEmpty(channelName) || message == null) return false;
            CheckSerializable(message);
            if (!history.TryGetValue(channelName, out var past)) history[channelName] = past = new List<KeyValuePair<string, object>>();
            past.Add(new KeyValuePair<string, object>(UserId, message));
            if (past.Count > MaxHistory) past.RemoveAt(0);
            string sender = UserId;
            foreach (ChatClient c in online.Values.Where(c => c.channels.Contains(channelName)).ToList())
                c.incoming.Enqueue(() => c.listener.OnGetMessages(channelName, new[] { sender }, new[] { message }));
            return true;
        }

        /// <summary>
        /// forwardAsWebhook is ignored here as well, unlike in Photon Chat.
        /// </summary>
        public bool SendPrivateMessage(string target, object message, bool forwardAsWebhook = false)
        {
            if (!Ready("SendPrivateMessage")) return false;
            if (string.IsNullOrEmpty(target) || message == null) return false;
            CheckSerializable(message);
            string sender = UserId;
            incoming.Enqueue(() => listener.OnPrivateMessage(sender, message, sender + ":" + target));
            // A message to one's own id arrives once, as the echo.
            if (target != sender && online.TryGetValue(target, out ChatClient to))
                to.incoming.Enqueue(() => to.listener.OnPrivateMessage(sender, message, target + ":" + sender));
            return true;
        }

        public bool SetOnlineStatus(int status)
        {
            if (!Ready("SetOnlineStatus")) return false;
            this.status = status;
            Announce();
            return true;
        }

        public bool AddFriends(string[] friendIds)
        {
            if (!Ready("AddFriends") || friendIds == null) return false;
            foreach (string f in friendIds)
            {
                if (string.IsNullOrEmpty(f) || !friends.Add(f)) continue;
                if (online.TryGetValue(f, out ChatClient friend) && friend.PublicStatus != ChatUserStatus.Offline)
                {
                    int s = friend.PublicStatus;
                    incoming.Enqueue(() => listener.OnStatusUpdate(f, s, false, null));
                }
            }
            return true;
        }

        public bool RemoveFriends(string[] friendIds)
        {
            if (!Ready("RemoveFriends") || friendIds == null) return false;
            foreach (string f in friendIds) friends.Remove(f);
            return true;
        }

        int PublicStatus { get { return CanChat && status != ChatUserStatus.Invisible ? status : ChatUserStatus.Offline; } }

        // Tells every connected client that has this user as a friend (itself included) its status.
        void Announce()
        {
            string user = UserId;
            int s = PublicStatus;
            foreach (ChatClient c in online.Values.Where(c => c.friends.Contains(user)).ToList())
                c.incoming.Enqueue(() => c.listener.OnStatusUpdate(user, s, false, null));
        }

        void Drop(ChatDisconnectCause cause)
        {
            bool wasOnline = UserId != null && online.TryGetValue(UserId, out ChatClient me) && me == this;
            State = ChatState.Disconnected;
            DisconnectedCause = cause;
            channels.Clear();
            friends.Clear();
            if (wasOnline)
            {
                Announce();
                online.Remove(UserId);
            }
            incoming.Clear();
            incoming.Enqueue(() =>
            {
                listener.OnChatStateChange(ChatState.Disconnected);
                listener.OnDisconnected();
            });
        }

        bool Ready(string operation)
        {
            if (CanChat) return true;
            listener.DebugReturn(DebugLevel.ERROR, operation + "() called while not connected to the chat server. State: " + State);
            return false;
        }

        // Photon sends only the types its protocol knows; anything else fails as it does there.
        static void CheckSerializable(object value)
        {
            if (value == null || value is string || value.GetType().IsPrimitive) return;
            if (value is IDictionary dict)
            {
                foreach (DictionaryEntry e in dict) { CheckSerializable(e.Key); CheckSerializable(e.Value); }
                return;
            }
            if (value is Array array)
            {
                foreach (object o in array) CheckSerializable(o);
                return;
            }
            throw new Exception("cannot serialize(): " + value.GetType());
        }
    }
}
