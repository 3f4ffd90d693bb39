// The multiplayer lobby's inputs on the start screen: the player's name field, the house-rule
// sliders with their ranges and the rule toggles, each wired to its MultiLobbyButtons handler,
// and the saved-game button prefab.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void MultiLobbyInputs(MultiLobbyButtons multi)
    {
        // The name is typed into a field whose text component is the UserName label.
        InputField nameField = LobbyPart(multi.gameObject, "UserNameField", true, typeof(InputField)).GetComponent<InputField>();
        Text userName = LobbyPart(nameField.gameObject, "UserName", true, typeof(Text)).GetComponent<Text>();
        nameField.onValueChanged.AddListener(text => userName.text = text);
        nameField.onEndEdit.AddListener(text => multi.SetUsersName());
        Set(multi, "UserName", userName);

        // Points in hundreds (300), tourney wins (3), bags (0 none, 1 five, 2 ten), blind sixes (-1 any, 0 none).
        RuleSlider(multi, "WinningScoreSlider", 1, 10, 3, multi.changeWinningScore);
        RuleSlider(multi, "TourneyWinsSlider", 1, 5, 3, multi.changeTourneyWins);
        RuleSlider(multi, "TourneyBagsSlider", 0, 2, 0, multi.changeTourneyBags);
        RuleSlider(multi, "Blind6Slider", -1, 3, 0, multi.changeBlind6);
        RuleToggle(multi, "BagToggle", multi.toggleBagPenalty);
        RuleToggle(multi, "JackClubs", multi.toggleJackClubs);
        RuleToggle(multi, "JackDiamonds", multi.toggleJackDiamonds);
        RuleToggle(multi, "JackHearts", multi.toggleJackHearts);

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
