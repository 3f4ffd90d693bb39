// The custom game's options on the start screen: the rule labels as the panel first shows them
// (300 points, 3 wins, no bags, no blind sixes) and the sliders and toggles under them, each wired
// to its CustomGameOptions handler.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void CustomGameInputs(CustomGameOptions options)
    {
        string[,] labels = { { "WinningScore", "300" }, { "TourneyWins", "3" }, { "BagsText", "No Bags" }, { "Blind6Text", "None" } };
        for (int i = 0; i < labels.GetLength(0); i++)
        {
            Text label = LobbyPart(options.gameObject, labels[i, 0], true, typeof(Text)).GetComponent<Text>();
            label.text = labels[i, 1];
            Set(options, labels[i, 0], label);
        }
        // Points in hundreds, tourney wins, bags (0 none, 1 five, 2 ten), blind sixes (-1 any, 0 none).
        RuleSlider(options, "WinningScoreSlider", 1, 10, 3, options.changeWinningScore);
        RuleSlider(options, "TourneyWinsSlider", 1, 5, 3, options.changeTourneyWins);
        RuleSlider(options, "TourneyBagsSlider", 0, 2, 0, options.changeTourneyBags);
        RuleSlider(options, "Blind6Slider", -1, 3, 0, options.changeBlind6);
        RuleToggle(options, "BagToggle", options.toggleBagPenalty);
        RuleToggle(options, "JackClubs", options.toggleJackClubs);
        RuleToggle(options, "JackDiamonds", options.toggleJackDiamonds);
        RuleToggle(options, "JackHearts", options.toggleJackHearts);
    }
}
