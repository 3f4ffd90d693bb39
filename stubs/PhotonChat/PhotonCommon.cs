// Stand-in for the two Photon client enums that Photon Chat's API takes (ExitGames.Client.Photon); not the real library.
// Only CT_Chat uses them. The Photon PUN stand-in (stubs/Photon) keeps Hashtable and must not define these again.
namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte { Udp = 0, Tcp = 1, WebSocket = 4, WebSocketSecure = 5 }

    public enum DebugLevel : byte { OFF = 0, ERROR = 1, WARNING = 2, INFO = 3, ALL = 5 }
}
