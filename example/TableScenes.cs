// The dealer picker ("ChooseDealer") and the table (LevelManager.CUTTHROAT): the objects that the
// single-player table's scripts find there by name, tag or inspector field.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        GameObject go = Make(name, components);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    // A panel that the scene holds hidden until the code shows it, set on the component's field.
    static GameObject Hidden(Component owner, string field)
    {
        GameObject panel = Child(owner.gameObject, field);
        panel.SetActive(false);
        Set(owner, field, panel);
        return panel;
    }

    // A seat's name plate: the label, its PlayerName and (at the picker) its tourney coins.
    static PlayerName NamePlate(GameObject parent, string name, params System.Type[] more)
    {
        GameObject plate = Child(parent, name, typeof(Text), typeof(PlayerName));
        foreach (System.Type t in more) plate.AddComponent(t);
        return plate.GetComponent<PlayerName>();
    }

    // The house-rule badges; the bag badge shows its numbers in a label below it.
    static void RulesPanel()
    {
        CustomRulesPanel rules = Make("CustomRulesPanel", typeof(CustomRulesPanel)).GetComponent<CustomRulesPanel>();
        rules.noBags = Child(rules.gameObject, "NoBags");
        Child(rules.noBags, "Text", typeof(Text));
    }

    static void BuildChooseDealer()
    {
        Make("Canvas");
        Make("Dealer", typeof(Dealer));
        DealerPicker picker = Make("DealerPicker", typeof(DealerPicker)).GetComponent<DealerPicker>();
        // The instruction bubble, which blocks the draw while it shows.
        Hidden(picker, "CommentBubble3");
        Make("TableTop", typeof(SpriteRenderer), typeof(TableTopChooser));
        RulesPanel();

        GameObject panel1 = Make("PlayerPanel1");
        Child(panel1, "Player1", typeof(WidgetDealerCoins));
        NamePlate(Child(panel1, "LocalPlayer"), "LocalPlayerName");
        GameObject player2 = NamePlate(Make("PlayerPanel2", typeof(Animator)), "Player2", typeof(WidgetDealerCoins)).gameObject;
        GameObject player3 = NamePlate(Make("PlayerPanel3", typeof(Animator)), "Player3", typeof(WidgetDealerCoins)).gameObject;
        picker.PlayerPanel1 = panel1;
        picker.PlayerPanel2 = player2.transform.parent.gameObject;
        picker.PlayerPanel3 = player3.transform.parent.gameObject;
        picker.Player2 = player2;
        picker.Player3 = player3;

        // The draw deck: one card of each rank under the deck art.
        GameObject cardObjects = Make("CardObjects", typeof(CardModel));
        for (int i = 0; i < Dealer.NUM_CARDS_IN_SUIT; i++)
        {
            GameObject card = Child(cardObjects, "PickCard" + i, typeof(SpriteRenderer), typeof(DealerPickerCard));
            card.tag = "Card";
        }
        Set(Make("CardDeckChooser", typeof(CardDeckChooser)).GetComponent<CardDeckChooser>(), "cardObjects", cardObjects);
    }

    static void BuildTable()
    {
        Make("Canvas");
        Make("Dealer", typeof(Dealer));

        // The tutorial's panels, which it destroys by their tag when it is over. The tutorial starts
        // (and registers itself) before InitialManager starts play, which asks it for the first lines.
        Tutorial tutorial = Make("Tutorial", typeof(Tutorial)).GetComponent<Tutorial>();
        GameObject[] helpPanels = new GameObject[12];
        for (int i = 0; i < helpPanels.Length; i++)
        {
            helpPanels[i] = Child(tutorial.gameObject, "HelpPanel" + i, typeof(Animator));
            helpPanels[i].tag = "TapHere";
        }
        helpPanels[2].AddComponent<Button>();
        Set(tutorial, "HelpPanels", helpPanels);

        // Game starts before InitialManager, which starts play with what Game.Start sets.
        GameObject gameObject = Make("Game", typeof(Game), typeof(InitialManager), typeof(FinalizeGame));
        Make("TableTop", typeof(SpriteRenderer), typeof(TableTopChooser));
        RulesPanel();
        Game game = gameObject.GetComponent<Game>();
        game.SummaryPanel = Child(Make("SummaryCanvas"), "SummaryPanel", typeof(Summary), typeof(Animator));
        game.SummaryPanel.SetActive(false);
        // The award panel's gems (diamonds, spades): blank placeholders.
        Set(game.SummaryPanel.GetComponent<Summary>(), "gemSprites", new[] { new Sprite { name = "DiamondsGem" }, new Sprite { name = "SpadesGem" } });
        game.StoryBoardPanel = Child(Make("StoryCanvas"), "StoryBoardPanel", typeof(StoryBoard));
        game.StoryBoardPanel.SetActive(false);
        // Where the played cards stop, mid-table: a card of another seat ends its throw on touching it.
        game.cardStopper = Make("CardStopper", typeof(Collider2D));
        game.cardStopper.transform.position = new Vector3(11.5f, 6.5f, 0f);
        game.cardStopper.GetComponent<Collider2D>().isTrigger = true;
        Hidden(game, "bidpanel");
        // The bid buttons, nil (0) to shoot the moon (14), each with the bid it shows, which the
        // tutorial's limits read.
        for (int bid = 0; bid <= Dealer.SHOOT_MOON_BID; bid++)
            Set(Child(game.bidpanel, "Bid" + bid, typeof(Button), typeof(BidButton)).GetComponent<BidButton>(), "showBidValue", bid);
        Hidden(game, "blindbidpanel");
        // The last trick's cards, one image a seat.
        game.lastCardImages = new GameObject[Dealer.MAXPLAYERS];
        for (int i = 0; i < Dealer.MAXPLAYERS; i++)
        {
            game.lastCardImages[i] = Child(gameObject, "LastCard" + (i + 1), typeof(Image));
            Child(game.lastCardImages[i], "Rank", typeof(Text));
        }

        // The CardPlayer prefab that InitialManager spawns for every seat.
        GameObject cardPlayer = Resources.Load<GameObject>("CardPlayer");
        if (cardPlayer.GetComponent<Player>() == null) cardPlayer.AddComponent<Player>();
        gameObject.GetComponent<InitialManager>().CardPlayer = cardPlayer;

        // The table's cards: the 51 that Dealer gathers by tag, under the deck art that the
        // CardDeckChooser holds as its child "_cardObjects".
        CardDeckChooser chooser = Make("CardDeckChooser", typeof(CardDeckChooser)).GetComponent<CardDeckChooser>();
        GameObject cardObjects = Child(chooser.gameObject, "_cardObjects", typeof(CardModel));
        Set(chooser, "cardObjects", cardObjects);
        for (int i = 0; i < Dealer.MAX_NUM_CARDS; i++)
        {
            GameObject card = Child(cardObjects, "Card" + i, typeof(SpriteRenderer), typeof(Collider2D), typeof(PlayerCard));
            card.tag = "Card";
        }

        // Name plates and tourney coins of the three seats.
        PlayerTaunts taunts = Make("PlayerTaunts", typeof(PlayerTaunts)).GetComponent<PlayerTaunts>();
        GameObject plates = Make("PlayerNames");
        taunts.Pos1Player = NamePlate(plates, "Player1");
        taunts.Pos2Player = NamePlate(plates, "Player2");
        taunts.Pos3Player = NamePlate(plates, "Player3");
        GameObject[] indicators = new GameObject[Dealer.MAXPLAYERS];
        for (int i = 0; i < Dealer.MAXPLAYERS; i++)
        {
            indicators[i] = Child(plates, "PlayerTurnIndicator" + (i + 1));
            Child(indicators[i], "TurnIndicator", typeof(Image), typeof(TurnTimer));
            Make("TourneyCoins" + (i + 1), typeof(WidgetCoins));
        }
        taunts.playerTurnIndicator = indicators;
        // The seat widgets: the dealer's highlight and the turn marker at each seat, the local
        // seat's turn animation.
        for (int i = 0; i < Dealer.MAXPLAYERS; i++)
        {
            Child(plates, "LeadPlayer" + (i + 1), typeof(CanvasGroup), typeof(Animator), typeof(LeadPlayer)).GetComponent<LeadPlayer>().PositionID = i + 1;
            Child(plates, "PlayerTurn" + (i + 1), typeof(PlayerTurn)).GetComponent<PlayerTurn>().PositionID = i + 1;
        }
        Child(plates, "AnimatePlayerTurn", typeof(CanvasGroup), typeof(Animator), typeof(AnimatePlayerTurn));
        // The turn-timer fuses, each in a holder that is hidden on tables without the timer.
        GameObject[] fuses = new GameObject[Dealer.MAXPLAYERS];
        for (int i = 0; i < fuses.Length; i++) fuses[i] = Child(Child(plates, "FuseHolder" + (i + 1)), "BombFuse");
        Set(taunts, "BombFuses", fuses);
        Hidden(taunts, "EmotePos2");
        Hidden(taunts, "EmotePos3");
        Child(Hidden(taunts, "LeftAdjustingChat"), "LeftAdjustingChatText", typeof(Text));
        Child(Hidden(taunts, "RightAdjustingChat"), "RightAdjustingChatText", typeof(Text));

        ButtonManager buttons = Make("ButtonManager", typeof(ButtonManager), typeof(FriendOptions)).GetComponent<ButtonManager>();
        foreach (string menu in new[] { "InfoPanels", "ConnectionPanel", "StrikeConfirm", "LeaderBoardScoreList", "AchievementPanel" }) Hidden(buttons, menu);
        TableOptions(buttons, buttons.transform.Find("InfoPanels").gameObject);
        // The stats page of the info panels, with its text.
        GameObject stats = Child(buttons.gameObject, "PlayerStats");
        Child(stats, "StatsText", typeof(Text));
        Set(buttons, "PlayerStats", stats);
        // The forfeit ("strike your colors") button, shown while a game is played.
        buttons.StrikeColors = Child(buttons.gameObject, "StrikeColors");
        Child(buttons.StrikeColors, "Button", typeof(Button));
        Make("ScoreKeeper", typeof(ScoreKeeper));
        // The screen fade that an ad and a recall hint put behind them.
        buttons.BackGroundFade = Child(buttons.gameObject, "BackGroundFade", typeof(Image), typeof(FadeIn));
        Make("UnityAds", typeof(CT_UnityAds));
        // The gem store, opened from the menu, with its raise and lower bid buttons.
        GameObject gems = Make("CurrencySystem", typeof(CurrencySystem));
        GameObject gemItems = Child(Child(Child(Child(gems, "CurrencyMenu"), "Scroll View"), "Viewport"), "Content");
        foreach (string item in new[] { "RaiseBid", "LowerBid" }) Child(gemItems, item, typeof(Button));
        gems.SetActive(false);
        Hidden(Make("ChatButtons", typeof(ChatButtons)).GetComponent<ChatButtons>(), "ChatPanel");
        Make("SocialAPI", typeof(SocialAPI), typeof(CTAchievement));
    }
}
