// The multiplayer lobby's inputs on the start screen: the player's name field, the table's name
// field, the house-rule sliders with their ranges and the rule toggles, each wired to its
// MultiLobbyButtons handler, the room list and the saved-game button prefab.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void MultiLobbyInputs(MultiLobbyButtons multi, PhotonNetworkManager network)
    {
        // The name is typed into a field whose text component is the UserName label.
        InputField nameField = LobbyPart(multi.gameObject, "UserNameField", true, typeof(InputField)).GetComponent<InputField>();
        Text userName = LobbyPart(nameField.gameObject, "UserName", true, typeof(Text)).GetComponent<Text>();
        nameField.onValueChanged.AddListener(text => userName.text = text);
        nameField.onEndEdit.AddListener(text => multi.SetUsersName());
        Set(multi, "UserName", userName);

        // The create-table panel, shut until opened; the table's name, checked once typed: a name
        // enables the panel's Create button.
        Set(multi, "CreateTablePanel", LobbyPart(multi.gameObject, "CreateTablePanel", false));
        InputField tableName = LobbyPart(multi.gameObject, "IF_NameTheRoom", true, typeof(InputField)).GetComponent<InputField>();
        tableName.onEndEdit.AddListener(text => multi.RoomNameChanged());
        Set(multi, "IF_NameTheRoom", tableName);

        // Points in hundreds (300), tourney wins (3), bags (0 none, 1 five, 2 ten), blind sixes (-1 any, 0 none).
        RuleSlider(multi, "WinningScoreSlider", 1, 10, 3, multi.changeWinningScore);
        RuleSlider(multi, "TourneyWinsSlider", 1, 5, 3, multi.changeTourneyWins);
        RuleSlider(multi, "TourneyBagsSlider", 0, 2, 0, multi.changeTourneyBags);
        RuleSlider(multi, "Blind6Slider", -1, 3, 0, multi.changeBlind6);
        RuleToggle(multi, "BagToggle", multi.toggleBagPenalty);
        RuleToggle(multi, "JackClubs", multi.toggleJackClubs);
        RuleToggle(multi, "JackDiamonds", multi.toggleJackDiamonds);
        RuleToggle(multi, "JackHearts", multi.toggleJackHearts);

        // The room list, shut until opened: the network manager makes its rows, a RoomButton (with
        // its label) for each room, in the list's content.
        GameObject roomList = LobbyPart(multi.gameObject, "RoomListScroll", false);
        Set(multi, "RoomListScroll", roomList);
        GameObject content = LobbyPart(LobbyPart(LobbyPart(LobbyPart(roomList, "RoomListScroll", true), "Scroll View", true), "Viewport", true), "Content", true);
        Engine.CodeMadeChildren(content);
        network.RoomListContent = content.transform;
        network.RoomButton = LobbyPrefab("RoomButton", typeof(Button));

        // The saved-game button (a Button with its MultiGameButton) that the load panel lists once a save file.
        GameObject saveButton = LobbyPrefab("MultiSaveGameButton", typeof(MultiGameButton));
        if (saveButton.GetComponents<Button>().Length == 0) saveButton.AddComponent<Button>();
        Set(multi, "MultiSaveGameButton", saveButton);
    }

    static void RuleSlider(Component multi, string field, float min, float max, float value, Action changed)
    {
        Slider slider = LobbyPart(multi.gameObject, field, true, typeof(Slider)).GetComponent<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        slider.wholeNumbers = true;
        slider.value = value;
        slider.onValueChanged.AddListener(v => changed());
        Set(multi, field, slider);
    }

    static void RuleToggle(Component multi, string field, Action changed)
    {
        Toggle toggle = LobbyPart(multi.gameObject, field, true, typeof(Toggle)).GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(on => changed());
        Set(multi, field, toggle);
    }
}
