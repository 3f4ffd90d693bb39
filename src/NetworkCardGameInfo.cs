/*
 * Serializable record holding the network room name, password and the disconnect time of a
 * multiplayer card game.
 */
using System;

[Serializable]
public class NetworkCardGameInfo {

    public int versionFlag;

    public string networkRoomName;
    public string networkPassword;

    public int cutthroatID;

    // Multi player card game  
    public string multiDisconnectTime = string.Empty;
}
