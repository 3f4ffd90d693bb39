// Stand-in for the Photon PUN client: in-process rooms for this one local client; not the real SDK.
// Online operations answer on a later frame (Engine.Later), as a server would; offline mode acts at once.
// No other client exists: a room holds only the local player (so it is always the master) and
// vanishes when that player leaves; a room made for more humans waits for them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public PhotonMessageInfo(PhotonPlayer sender) { this.sender = sender; }
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
    public bool IsVisible = true;
    public byte MaxPlayers;
    // Kept as given: with one client an emptied room has no one left to wait for.
    public int EmptyRoomTtl, PlayerTtl;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby;
}

public class RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    public string Name { get; internal set; }
    public int MaxPlayers { get; internal set; }
    public bool IsOpen { get; set; } = true;
    public bool IsVisible { get; set; } = true;
    public int PlayerCount => players.Count;
    public Hashtable CustomProperties { get; } = new Hashtable();
}

public class Room : RoomInfo
{
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        PhotonNetwork.Merge(CustomProperties, propertiesToSet);
        PhotonNetwork.Callback("OnPhotonCustomRoomPropertiesChanged", propertiesToSet);
    }
}

public class PhotonPlayer
{
    public string NickName { get; set; }
    public Hashtable CustomProperties { get; } = new Hashtable();

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        PhotonNetwork.Merge(CustomProperties, propertiesToSet);
        if (PhotonNetwork.inRoom) PhotonNetwork.Callback("OnPhotonPlayerPropertiesChanged", this, propertiesToSet);
    }
}

public static class PhotonNetwork
{
    static bool offline, online, lobby, busy;
    static int session;
    static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();

    public static bool autoJoinLobby = true;
    public static bool automaticallySyncScene;
    public static readonly PhotonPlayer player = new PhotonPlayer();
    public static Room room { get; private set; }
    public static string playerName { get => player.NickName; set => player.NickName = value; }
    public static bool connected => offline || online;
    public static bool insideLobby => online && lobby;
    public static bool inRoom => room != null;
    public static bool isMasterClient => offline || inRoom;
    /// <summary>
    /// This is local time since the app started, not the server-synchronised time PUN gives, so no
    /// other client shares it.
    /// </summary>
    public static double time => Time.realtimeSinceStartup;
    public static PhotonPlayer[] playerList => room != null ? room.players.ToArray() : new[] { player };

    public static bool offlineMode
    {
        get => offline;
        set
        {
            if (value == offline) return;
            if (value && connected) { Debug.LogWarning("offlineMode set while connected: disconnecting first."); Disconnect(); }
            Drop();
            offline = value;
            if (value) Callback("OnConnectedToMaster");
        }
    }

    /// <summary>
    /// gameVersion is ignored here, while in PUN it keeps players of different game versions apart.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (online || busy) { Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'."); return false; }
        if (offline) { Debug.LogWarning("ConnectUsingSettings() disabled the offline mode. No longer offline."); offlineMode = false; }
        Net(() => { online = true; ToMaster(); });
        return true;
    }

    public static void Disconnect()
    {
        if (!connected && !busy) return;
        bool wasInRoom = inRoom;
        Drop();
        offline = online = false;
        if (wasInRoom) Callback("OnLeftRoom");
        Callback("OnDisconnectedFromPhoton");
    }

    public static bool CreateRoom(string roomName) => CreateRoom(roomName, new RoomOptions(), TypedLobby.Default);

    /// <summary>
    /// typedLobby is ignored and every room goes into the one list, whereas PUN keeps rooms
    /// separate per lobby.
    /// </summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!Ready("CreateRoom")) return false;
        Room made = new Room { Name = roomName ?? Guid.NewGuid().ToString(), MaxPlayers = roomOptions.MaxPlayers, IsVisible = roomOptions.IsVisible };
        Merge(made.CustomProperties, roomOptions.CustomRoomProperties);
        if (offline) { Enter(made); Callback("OnCreatedRoom"); Callback("OnJoinedRoom"); return true; }
        Net(() =>
        {
            if (rooms.ContainsKey(made.Name)) { Engine.BroadcastAll("OnPhotonCreateRoomFailed", (short)32766, "A game with the specified id already exist."); return; }
            rooms[made.Name] = made;
            Enter(made);
            Engine.BroadcastAll("OnCreatedRoom");
            Engine.BroadcastAll("OnJoinedRoom");
        });
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (!Ready("JoinRoom")) return false;
        Net(() => Join(rooms.TryGetValue(roomName, out Room found) ? found : null, "OnPhotonJoinRoomFailed", 32758, "Game does not exist"));
        return true;
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        if (!Ready("JoinRandomRoom")) return false;
        Net(() => Join(rooms.Values.FirstOrDefault(r => r.IsOpen && r.IsVisible && (r.MaxPlayers == 0 || r.PlayerCount < r.MaxPlayers)
            && (expectedMaxPlayers == 0 || r.MaxPlayers == expectedMaxPlayers)
            && (expectedCustomRoomProperties ?? new Hashtable()).All(p => Equals(r.CustomProperties[p.Key], p.Value))),
            "OnPhotonRandomJoinFailed", 32760, "No match found"));
        return true;
    }

    /// <summary>
    /// becomeInactive has no effect and the player always leaves for good, while PUN can keep an
    /// inactive player in the room for PlayerTtl.
    /// </summary>
    public static bool LeaveRoom(bool becomeInactive = true)
    {
        if (room == null) { Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one."); return false; }
        Drop();
        Callback("OnLeftRoom");
        if (online) Net(ToMaster);
        return true;
    }

    public static RoomInfo[] GetRoomList() => insideLobby ? rooms.Values.Where(r => r.IsOpen && r.IsVisible).ToArray<RoomInfo>() : new RoomInfo[0];

    /// <summary>
    /// This loads only the local scene and never reads automaticallySyncScene, while PUN with that
    /// flag also makes the other clients follow the master client's scene.
    /// </summary>
    public static void LoadLevel(string levelName) => SceneManager.LoadScene(levelName);

    // Clears the client and server state between runs of the host.
    internal static void ResetState()
    {
        Drop();
        offline = online = false;
        rooms.Clear();
        player.CustomProperties.Clear();
        autoJoinLobby = true;
        automaticallySyncScene = false;
    }

    internal static void Callback(string method, params object[] args) => Engine.Later(() => Engine.BroadcastAll(method, args));

    internal static void Merge(Hashtable into, Hashtable from)
    {
        if (from == null) return;
        foreach (KeyValuePair<object, object> kv in from)
        {
            if (kv.Value == null) into.Remove(kv.Key);
            else into[kv.Key] = kv.Value;
        }
    }

    static bool Ready(string operation)
    {
        if (connected && room == null && !busy) return true;
        Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations.");
        return false;
    }

    // A server reply: runs on a later frame unless the connection changed meanwhile.
    static void Net(Action reply)
    {
        int asked = session;
        busy = true;
        Engine.Later(() => { if (asked != session) return; busy = false; reply(); });
    }

    static void ToMaster()
    {
        if (!autoJoinLobby) { Engine.BroadcastAll("OnConnectedToMaster"); return; }
        lobby = true;
        Engine.BroadcastAll("OnJoinedLobby");
        Engine.BroadcastAll("OnReceivedRoomListUpdate");
    }

    static void Join(Room found, string failure, short code, string missing)
    {
        if (found != null && !found.IsOpen) { code = 32764; missing = "Game closed"; found = null; }
        else if (found != null && found.MaxPlayers > 0 && found.PlayerCount >= found.MaxPlayers) { code = 32765; missing = "Game full"; found = null; }
        if (found == null) { Engine.BroadcastAll(failure, code, missing); return; }
        Enter(found);
        Engine.BroadcastAll("OnJoinedRoom");
    }

    static void Enter(Room joined)
    {
        room = joined;
        lobby = false;
        joined.players.Add(player);
    }

    // Leaves the room at once (it vanishes when empty) and cancels replies still on their way.
    static void Drop()
    {
        session++;
        busy = lobby = false;
        if (room == null) return;
        room.players.Remove(player);
        if (room.players.Count == 0) rooms.Remove(room.Name);
        room = null;
    }
}

namespace Photon
{
    public class PunBehaviour : MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}
