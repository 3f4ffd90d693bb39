// The start screen's small chat panel: its show/hide arrow, closed (90°) as the scene starts, and
// the auto-join toggle wired to MultiLobbyButtons.ToggleAutoConnectChat.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void LobbyChat(MultiLobbyButtons multi)
    {
        GameObject chat = LobbyPart(multi.gameObject, "SmallChatPanel", true);
        LobbyPart(chat, "ShowHide", true).transform.eulerAngles = new Vector3(0, 0, 90);
        LobbyPart(chat, "AutoJoinChatToggle", true, typeof(Toggle)).GetComponent<Toggle>().onValueChanged.AddListener(on => multi.ToggleAutoConnectChat());
        Set(multi, "SmallChatPanel", chat);
    }
}
