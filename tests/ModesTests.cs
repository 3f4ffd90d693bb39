using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The single-player modes from the start screen: the tutorial, custom and tourney tables, resumed
// games, the story board between games, the table's menus, forfeit and quit, gem bids, the AI's
// comments and turn timer, and the profile.
[Collection("engine")]
public class ModesTests
{
    static Game Table => Game.CardGame;

    static void Run(params string[] lines)
    {
        foreach (string line in lines) Assert.Equal("", Host.Run(line));
    }

    static bool Interactable(string bidButton) => GameObject.Find("Game/bidpanel/" + bidButton).GetComponent<Button>().interactable;

    [Fact]
    public void TheFirstChapterTutorialPausesPlayUntilTappedAndStartsTheBidWithItsLimits()
    {
        Play.ToTheStoryTable();
        Assert.True(Table.tutorialPause);
        Assert.Contains("you hold seventeen cards", Host.Run("texts"));
        Run("wait 10");
        Assert.False(Table.bidpanel.activeSelf);

        // Three taps: the last line raises the stage and starts the bidding.
        for (int i = 0; i < 3; i++) Run("call Tutorial.TurnOffPanels", "wait 1");
        Assert.False(Table.tutorialPause);
        Assert.Equal(Tutorial.TutorialStage.TUTORIALSTAGE_LEADPLAY, PlayerProperties.TUTORIAL_STAGE);
        Assert.True(Play.Until(() => Table.bidpanel.activeSelf, 30));
        // Grandfather's first hand: only six to eight.
        Assert.Equal(new[] { 6, 7, 8 }, Enumerable.Range(0, Dealer.SHOOT_MOON_BID + 1).Where(b => Interactable("Bid" + b)));
    }

    // From the custom options (open to a player past the first chapter) through the dealer picker.
    static void StartTheCustomGame(params string[] choices)
    {
        Run(choices);
        Run("call CustomGameOptions.StartCustomGame", "wait 5");
        Assert.Equal("ChooseDealer", SceneManager.GetActiveScene().name);
        Play.Deal();
    }

    static void ToTheCustomTable()
    {
        LobbyTests.StartAsGuest();
        // The first chapter won: the story level the game then keeps in the profile.
        PlayerProperties.SINGLE_PLAYER_LEVEL = PlayerProperties.StoryLevel.CHAPTER_1;
        StartTheCustomGame("call CustomGameOptions.openCustomGame");
    }

    [Fact]
    public void ACustomGameStartsBehindItsGateAndPlaysByTheRulesAndOpponentsPicked()
    {
        LobbyTests.StartAsGuest();
        Run("call CustomGameOptions.openCustomGame");
        Button start = GameObject.Find("Canvas/CustomOptionsPanel/StartGame").GetComponent<Button>();
        Assert.False(start.interactable);
        // The first chapter won: the story level the game then keeps in the profile.
        PlayerProperties.SINGLE_PLAYER_LEVEL = PlayerProperties.StoryLevel.CHAPTER_1;
        Run("call CustomGameOptions.closeCustomOptions", "call CustomGameOptions.openCustomGame");
        Assert.True(start.interactable);

        const string panel = "Canvas/CustomOptionsPanel/";
        // The bag limit chosen before the per-bag penalty was switched on gives way to it.
        StartTheCustomGame("set " + panel + "WinningScoreSlider 2", "set " + panel + "TourneyBagsSlider 1", "set " + panel + "BagToggle true", "set " + panel + "JackHearts true",
            "call CustomGameOptions.setOpponent1", "call CustomGameOptions.setOpponents 4",
            "call CustomGameOptions.setOpponent2", "call CustomGameOptions.setOpponents 9");
        Assert.True(PlayerProperties.PlayerProp.isCustomGame);
        Assert.Equal(new[] { "Akil", "Bat-Erdene" }, Dealer.CardDealer.gamePlayers.Where(p => !p.IsHuman).Select(p => p.GetCutthroatName()).OrderBy(n => n));
        string screen = Host.Run("texts");
        Assert.Contains("Winning Score: 200", screen);
        Assert.Contains("CustomRulesPanel/NoBags/Text: -10", screen);
        Assert.Equal((1000, 0), (Dealer.MAX_BAGS, Dealer.BAGOUT_PENALTY));
        Assert.Equal(("Jack_Hearts", 1), (Dealer.LOSE_BAG_NAME0, Dealer.MAX_JACKS));
        Assert.True(Play.Until(() => Table.SummaryPanel.activeSelf));
    }

    // A tourney (leaderboard) game from the start screen: the panel's Swabs level button, and
    // every seat `wins` games into the three-win tourney, as the profile holds a tourney under way.
    static void StartTheTourney(int wins)
    {
        LobbyTests.StartAsGuest();
        Run("call LobbyButtons.openLeaderBoardGame", "call LeaderBoardUI.StartLeaderBoardGame 0");
        string[] names = PlayerProperties.PlayerProp.PlayersName;
        PlayerProperties.PlayerProp.leaderBoardNameWins = new[] { names[1], "" + wins, names[2], "" + wins };
        PlayerProperties.PlayerProp.leaderBoardVictoryTokens = wins;
        Run("wait 5");
        Play.Deal();
        Assert.True(PlayerProperties.PlayerProp.isLeaderBoardGame);
        Assert.All(Dealer.CardDealer.gamePlayers, p => Assert.Equal(wins, p.getDoublins()));
    }

    static (string, int)[] Wins() => Dealer.CardDealer.gamePlayers.Select(p => (p.GetCutthroatName(), p.getDoublins())).OrderBy(w => w).ToArray();

    // Two wins each: this game ends the tourney and posts its scores.
    [Fact]
    public void TheGameThatEndsATourneyTalliesItsScoreAndPostsItToTheLeaderboards()
    {
        StartTheTourney(2);

        Assert.True(Play.Until(() => Table.WinningPlayer != null));
        Assert.Matches("Hand Total: |You were set", ScoreKeeper.gameScoreKeeper.GetLBHandScoreText());
        // The best and the average game score go to the Swabs boards (the signed-in Google user's).
        string boards = System.IO.File.ReadAllText(Application.persistentDataPath + "/social.json");
        Assert.Contains("\"SwabsBest\": " + PlayerProperties.PlayerProp.GetBestLeaderBoardScore(), boards);
        Assert.Contains("\"SwabsAverage\": " + PlayerProperties.PlayerProp.GetAverageLBGameScore(), boards);
    }

    // Each seat as the table holds it: name, place, score, bid, tricks, bags and its unplayed cards.
    internal static string[] Seats() => Dealer.CardDealer.gamePlayers.Select(p => string.Join(" ", p.GetCutthroatName(), p.GuiPos, p.getPlayerScore(),
        p.getMyBidString(), p.getTricks(), p.getBags(), string.Join(",", Dealer.CardDealer.Deck.Where(c => c.OwnerID == p.ID && !c.IsPlayed).Select(c => c.name).OrderBy(n => n)))).ToArray();

    // A tourney resumed from the start screen goes straight to the table, which loads its save.
    [Fact]
    public void ATourneyResumesAtTheTableWithTheSameHandScoresAndSeats()
    {
        StartTheTourney(1);
        Assert.True(Play.Until(() => Table.HandsPlayed == 1 && Dealer.CardDealer.gamePlayers.Sum(p => p.getTricks()) == 2 && Play.MyPlayableCard() != null));
        string[] seats = Seats();
        int gamesPlayed = Dealer.CardDealer.GAMESPLAYED;
        Run("quit");

        Host.Start();
        Run("call LobbyButtons.openLeaderBoardGame", "call LobbyButtons.loadLeaderBoardGame", "wait 3");
        Assert.Equal(LevelManager.CUTTHROAT, SceneManager.GetActiveScene().name);
        Assert.True(PlayerProperties.PlayerProp.isLeaderBoardGame);
        Assert.Equal(seats, Seats());
        Assert.Equal(1, Table.HandsPlayed);
        // The games that the seats' wins stand for are counted once.
        Assert.Equal(gamesPlayed, Dealer.CardDealer.GAMESPLAYED);
    }

    [Fact]
    public void TheAutosaveAndTheCloudSaveResumeFromTheStartScreenWithTheSameHandScoresAndSeats()
    {
        Play.ToTheStoryTable();
        // Into the second hand, at the human's turn to play after two tricks.
        Assert.True(Play.Until(() => Table.HandsPlayed == 1 && Dealer.CardDealer.gamePlayers.Sum(p => p.getTricks()) == 2 && Play.MyPlayableCard() != null));
        string[] seats = Seats();
        string sheet = Host.Run("texts").Split('\n').Where(l => l.StartsWith("ScoreKeeper/")).Aggregate("", (a, l) => a + l + "\n");
        // A named save of the same moment, as a save button writes it (Before.dat).
        Run("call Game.SaveGame false false Before");
        Run("quit");

        Host.Start();
        Run("call CTLobbyManager.openSingleplayer");
        Assert.Contains("Resume previous Story Mode tourney?", Host.Run("texts"));
        Run("call CTLobbyManager.loadSinglePlayer", "wait 2");
        Assert.Equal(LevelManager.CUTTHROAT, SceneManager.GetActiveScene().name);
        Assert.Equal(seats, Seats());
        Assert.Equal(1, Table.HandsPlayed);
        Assert.NotNull(Play.MyPlayableCard());
        Assert.Contains(sheet.Trim(), Host.Run("texts"));
        // The last trick's cards are shown again.
        Assert.All(Table.lastCardImages, image => Assert.True(image.activeSelf));

        Run("call ButtonManager.quiteToMainMenuNoSave", "wait 5", "call CTLobbyManager.loadSinglePlayer Before.dat", "wait 2");
        Assert.Equal(seats, Seats());
        Assert.NotNull(Play.MyPlayableCard());

        // The same moment uploaded to the cloud and loaded from the start screen.
        Run("call Game.UploadGameToCloud", "wait 2", "call ButtonManager.quiteToMainMenuNoSave", "wait 5", "call CTLobbyManager.LoadGameFromCloudSave", "wait 5");
        Assert.Equal(LevelManager.CUTTHROAT, SceneManager.GetActiveScene().name);
        Assert.Equal(seats, Seats());
        Assert.Contains(sheet.Trim(), Host.Run("texts"));
        Assert.All(Table.lastCardImages, image => Assert.True(image.activeSelf));
    }

    // The first chapter's tourney to its end, from the table: each game's story board is read and
    // closed, each next game dealt at the dealer picker; its first story board is returned.
    static string PlayTheChapterToTheStartScreen()
    {
        string firstBoard = null;
        for (int step = 0; step < 12 && SceneManager.GetActiveScene().name != LevelManager.STARTSCREEN; step++)
        {
            if (SceneManager.GetActiveScene().name == "ChooseDealer")
            {
                Play.Deal();
                continue;
            }
            Assert.True(Play.Until(() => SceneManager.GetActiveScene().name != LevelManager.CUTTHROAT || Table.StoryBoardPanel.activeSelf));
            if (SceneManager.GetActiveScene().name != LevelManager.CUTTHROAT) continue;
            firstBoard ??= string.Join("\n", Host.Run("texts").Split('\n').Where(l => l.StartsWith("StoryCanvas/StoryBoardPanel/StoryText")));
            Run("call StoryBoard.closeStoryBoard", "wait 5");
        }
        return firstBoard;
    }

    [Fact]
    public void TheStoryBoardFollowsAGameTheChapterEndAdvancesTheStoryAndTheStoryIsReread()
    {
        Play.ToTheStoryTable();
        string board = PlayTheChapterToTheStartScreen();
        Assert.Contains("StoryText1: The first game is done.", board);
        Assert.Equal(LevelManager.STARTSCREEN, SceneManager.GetActiveScene().name);
        // Two games won by anyone end Grandfather's table: the next chapter opens.
        Assert.Equal(PlayerProperties.StoryLevel.CHAPTER_1, PlayerProperties.SINGLE_PLAYER_LEVEL);
        Assert.Equal(1, PlayerProperties.PlayerProp.levelCompletes[0]);
        Run("call CTLobbyManager.openLevelSelect");
        Assert.Equal(new[] { true, true, false }, Enumerable.Range(0, 3).Select(l => GameObject.Find("Canvas/LevelSelectPanel/Level" + l).GetComponent<Button>().interactable));

        // The story reread from its first page, one page on, and closed.
        Run("call CTLobbyManager.closeLevelSelect", "call StoryBoard.SetUpReadStory");
        string first = Host.Run("texts");
        Assert.Matches("Canvas/StoryBoardPanel/StoryBoardAnimate/SkipButton/ProgressText: 1/", first);
        GameObject.Find("Canvas/StoryBoardPanel/ForwardButton").GetComponent<Button>().onClick.Invoke();
        Assert.Matches("ProgressText: 2/", Host.Run("texts"));
        Run("call StoryBoard.CloseReadStoryBoard");
        Assert.Null(GameObject.Find("Canvas/StoryBoardPanel"));
    }

    // The player's game win that ends Grandfather's table (one more needed, and past the winning
    // score): the summary shows the chapter's award with its gem.
    [Fact]
    public void WinningTheFirstChapterShowsTheChapterAwardAtTheSummary()
    {
        Play.ToTheStoryTable();
        Player me = Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID];
        me.SetDoublins = Dealer.DOUBLIN_WINS - 1;
        me.setPlayerScore(Dealer.WINNING_SCORE + 200);
        Assert.True(Play.Until(() => Table.GameFinished));
        Assert.Same(me, Table.WinningPlayer);
        Assert.True(Play.Until(() => Table.SummaryPanel.activeSelf, 60));
        Assert.Equal("50", GameObject.Find("SummaryCanvas/SummaryPanel/AwardPanel/Amount/Text").GetComponent<Text>().text);
    }

    // A custom game quit with saving comes back with its hand and house rules; forfeited, the game
    // goes to an opponent; quit then without saving, the next game resumes at the dealer picker.
    [Fact]
    public void QuitSavingResumesTheCustomGameAForfeitLosesItAndTheDealerPickerSaveKeepsTheWin()
    {
        ToTheCustomTable();
        Assert.True(Play.Until(() => Dealer.CardDealer.gamePlayers.Sum(p => p.getTricks()) == 1 && Play.MyPlayableCard() != null));
        string[] seats = Seats();
        Run("call ButtonManager.quiteToMainMenu", "wait 5");
        Assert.Equal(LevelManager.STARTSCREEN, SceneManager.GetActiveScene().name);
        Run("call CTLobbyManager.openSingleplayer");
        Assert.Contains("Resume previous Custom tourney?", Host.Run("texts"));
        Run("call CTLobbyManager.loadSinglePlayer", "wait 2");
        Assert.Equal(seats, Seats());
        Assert.Equal((300, 3), (Dealer.WINNING_SCORE, Dealer.DOUBLIN_WINS));

        int finesses = PlayerProperties.PlayerProp.SwashBucklingCount;
        Run("call ButtonManager.showStrikeConfirmation", "call ButtonManager.HumanStrikesColors", "wait 2");
        Assert.True(Table.GameFinished);
        Player winner = Table.WinningPlayer;
        Assert.False(winner.IsHuman);
        Assert.Equal(1, winner.getDoublins());
        // A forfeit is no finesse.
        Assert.Equal(finesses, PlayerProperties.PlayerProp.SwashBucklingCount);

        Run("call ButtonManager.quiteToMainMenuNoSave", "wait 5", "call CTLobbyManager.openSingleplayer");
        Assert.Contains(winner.GetCutthroatName() + ": 1", Host.Run("texts"));
        Run("call CTLobbyManager.loadSinglePlayer", "wait 5");
        Assert.Equal("ChooseDealer", SceneManager.GetActiveScene().name);
        Play.Deal();
        Assert.Equal(1, Dealer.CardDealer.gamePlayers.Single(p => p.GetCutthroatName() == winner.GetCutthroatName()).getDoublins());
        Assert.True(PlayerProperties.PlayerProp.isCustomGame);
    }

    static string Sprite(string setting) => GameObject.Find("Canvas/Settings/" + setting).GetComponent<Image>().sprite?.name;

    // The table's options and info pages, then the settings as the profile brings them back to the
    // next run's start screen, where the music button turns the music on again.
    [Fact]
    public void TheTableOptionsChangeTheSettingsKeptInTheProfileAndTheInfoPagesShowTheirTexts()
    {
        Play.ToTheStoryTable();
        Run("call ButtonManager.toggleInfoPanels false");
        Assert.True(ButtonManager.BM.isAnyMenuActive);
        Run("set ButtonManager/InfoPanels/ToggleFastPlay true", "set ButtonManager/InfoPanels/ToggleSilenceMusic true");
        Assert.Equal((true, 0.1f, true), (PlayerProperties.FASTPLAY, PlayerProperties.PLAYSPEED, PlayerProperties.MUSICMUTED));

        foreach (var (page, text, resource) in new[] { ("DisplayRules", "ContentPanel/RulesContent/RulesHolder/RulesText", "RulesE"),
            ("DisplayGuide", "GuideContent/Guide/Text", "GuideE"), ("DisplayCredits", "CreditsContent/Credits/Text", "CreditsE") })
        {
            Run("call ButtonManager." + page);
            string firstLine = Resources.Load<TextAsset>(resource).text.Trim().Split('\n')[0].Trim();
            Assert.Contains(firstLine, GameObject.Find("ButtonManager/" + text).GetComponent<Text>().text);
        }
        Run("call ButtonManager.DisplayStats");
        Assert.StartsWith("\nPlayer Stats", GameObject.Find("ButtonManager/PlayerStats/StatsText").GetComponent<Text>().text);
        Assert.Null(GameObject.Find("ButtonManager/CreditsContent"));
        Run("call ButtonManager.toggleInfoPanels false", "call ButtonManager.quiteToMainMenu", "wait 5", "quit");

        Host.Start();
        Assert.Equal((true, true), (PlayerProperties.FASTPLAY, PlayerProperties.MUSICMUTED));
        Assert.Equal(("FastPlayOn", "MusicOff"), (Sprite("Setting6"), Sprite("Setting1")));
        GameObject.Find("Canvas/Settings/Setting1").GetComponent<ButtonImageManager>().toggleButton("MusicOn_MusicOff");
        Run("call PlayerProperties.toggleMusicVolume");
        Assert.Equal(("MusicOn", false), (Sprite("Setting1"), PlayerProperties.MUSICMUTED));
        // The settings are statics of the one process that the other tests share.
        (PlayerProperties.FASTPLAY, PlayerProperties.PLAYSPEED) = (false, 1f);
    }

    // A gem raise at the human's turn to play: bought from the guest's 100 gems (PlayFab's
    // RaiseBid, 5 gems), once a hand.
    [Fact]
    public void AGemRaiseAtTheHumansTurnRaisesTheBidOnceAHandFromTheGemBalance()
    {
        Play.ToTheStoryTable();
        Assert.Equal(100, PlayerProperties.PlayerProp.myStats.playCurrency);
        Assert.True(Play.Until(() => Play.MyPlayableCard() != null));
        Player me = Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID];
        int bid = me.iBid;
        const string items = "CurrencySystem/CurrencyMenu/Scroll View/Viewport/Content/";
        Run("call CurrencySystem.ToggleCurrencyMenu");
        Assert.True(GameObject.Find(items + "RaiseBid").GetComponent<Button>().interactable);
        Run("call CurrencySystem.RaiseBid", "wait 1");
        Assert.Equal((bid + 1, 95), (me.iBid, PlayerProperties.PlayerProp.myStats.playCurrency));
        Assert.Contains("Player1Score: You: 0 / Bid: " + (bid + 1), Host.Run("texts"));

        Run("call CurrencySystem.ToggleCurrencyMenu");
        Assert.Equal("You have already used gems this hand.", GameObject.Find("CurrencySystem/FooterText").GetComponent<Text>().text);
        Assert.False(GameObject.Find(items + "LowerBid").GetComponent<Button>().interactable);
    }

    // The opponents' table talk in their bubbles: a line of the character's own dialogue
    // (CharacterDialogueXML) shows while the first chapter is played.
    [Fact]
    public void TheOpponentsSpeakLinesOfTheirOwnDialogueDuringPlay()
    {
        var dialogue = CharacterDialogueXML.Load("CharacterDialogueXML").CharatersDialogueArray;
        string Spoken(int pos)
        {
            string side = pos == 2 ? "Left" : "Right";
            Text bubble = GameObject.Find("PlayerTaunts/" + side + "AdjustingChat/" + side + "AdjustingChatText")?.GetComponent<Text>();
            string name = Dealer.CardDealer.gamePlayers.Single(p => p.GuiPos == pos).GetCutthroatName();
            string line = bubble?.text.Trim();
            return !string.IsNullOrEmpty(line) && dialogue.Single(c => c.CTName == name).Dialogue.Contains(line) ? name + ": " + line : null;
        }
        // Remarks are made by chance: a game that ends without one is played again.
        bool spoke = false;
        for (int game = 0; game < 3 && !spoke; game++)
        {
            Play.ToTheStoryTable();
            spoke = Play.Until(() => (Spoken(2) ?? Spoken(3)) != null || Table.GameFinished, 1200) && (Spoken(2) ?? Spoken(3)) != null;
        }
        Assert.True(spoke);
    }

    // A tap on an opponent's name plate at a custom table (no tutorial talk), at the player's turn
    // once the table talk is over: he answers in his bubble.
    [Fact]
    public void ATapOnAnOpponentsNamePlateOpensHisBubble()
    {
        const string bubble = "PlayerTaunts/LeftAdjustingChat";
        ToTheCustomTable();
        Assert.True(Play.Until(() => Play.MyPlayableCard() != null && GameObject.Find(bubble) == null && GameObject.Find("PlayerTaunts/RightAdjustingChat") == null, 120));
        Run("call PlayerTaunts.PlayTapCom 2");
        for (int t = 0; t < 20 && GameObject.Find(bubble) == null; t++) Run("wait 0.5");
        Assert.NotNull(GameObject.Find(bubble));
    }

    // Chapter five plays with the turn timer: a human who lets it run out gets a bid of 4, and
    // then a card played for him.
    [Fact]
    public void TheChapterFiveTimerBidsAndPlaysForAHumanWhoLetsItRunOut()
    {
        LobbyTests.StartAsGuest();
        // The story reached chapter five: its level button is open.
        (PlayerProperties.SINGLE_PLAYER_LEVEL, PlayerProperties.PlayerProp.levelCompletes[0]) = (PlayerProperties.StoryLevel.CHAPTER_5, 1);
        Run("call CTLobbyManager.openLevelSelect");
        Assert.True(GameObject.Find("Canvas/LevelSelectPanel/Level5").GetComponent<Button>().interactable);
        Run("call CTLobbyManager.startStoryMode 5", "wait 5");
        Play.Deal();
        for (int i = 0; i < 3; i++) Run("call Tutorial.TurnOffPanels", "wait 1");
        Assert.True(PlayerTaunts.PlayerVoices.UsingPlayTimer);

        Player me = Dealer.CardDealer.gamePlayers[Dealer.CardDealer.DEALER_LOCALPLAYERID];
        // Thirty seconds to bid (the blind bids offered meanwhile), then twenty to play.
        for (int t = 0; t < 120 && Table.NextPlayerToBid != me.ID; t++) Run("wait 0.5");
        Run("wait 25");
        Assert.Equal(Player.MyBidTypes.BIDTYPE_NOBID, me.getMyBidType());
        Run("wait 10");
        Assert.Equal(4, me.getBid());

        for (int t = 0; t < 240 && Play.MyPlayableCard() == null; t++) Run("wait 0.5");
        int held = Dealer.CardDealer.Deck.Count(c => c.OwnerID == me.ID && !c.IsPlayed);
        Run("wait 15");
        Assert.Equal(held, Dealer.CardDealer.Deck.Count(c => c.OwnerID == me.ID && !c.IsPlayed));
        Run("wait 10");
        Assert.Equal(held - 1, Dealer.CardDealer.Deck.Count(c => c.OwnerID == me.ID && !c.IsPlayed));
    }

    // The profile's pickers, from the store as a player buys. An avatar and a deck
    // bought with Spades are chosen, kept at the next start and used at the table; an unowned
    // avatar opens the store at it.
    [Fact]
    public void AnAvatarAndADeckBoughtInTheStoreAreChosenInTheProfileKeptAndUsedAtTheTable()
    {
        LobbyTests.StartAsGuest();
        UnityEngine.Purchasing.StandInStore.ApproveNextPurchase();
        StoreTests.BuyPack("PurchaseVanityCurrency1");
        const string store = "Canvas/PurchasePanel/", profile = "Canvas/PlayerProfilePanel/PlayerProfile/";
        foreach ((string panel, string item) in new[] { ("AvatarStorePanel", "Grandfather"), ("CardDeckStorePanel", "VikingDeck0") })
        {
            Run("call Purchaser.OpenPurchaseScreens", "call Purchaser.OpenNewStorePanel " + panel);
            GameObject.Find(store + panel + "/Scroll View/Viewport/Content").GetComponentsInChildren<StoreButton>().Single(b => b.purchaseItemID == item).OpenPurchasePanel();
            Run("call Purchaser.ToggleConfirmPurchase true");
            GameObject.Find(store + "PurchaseItemPanel/PurchaseConfirmation/ConfirmationPanel").GetComponent<PurchaseButton>().PurchaseItem();
            Run("wait 2");
        }
        Assert.Equal(200, PlayerProperties.PlayerProp.myStats.vanityCurrency);
        Run("call Purchaser.ClosePurchasePanel");
        if (ProfilePanel.MyProfile.IsActive) Run("call ProfilePanel.ToggleProfilePanel");
        Run("call ProfilePanel.ToggleProfilePanel");
        foreach ((string picker, string item) in new[] { ("ChooseAvatars", "Grandfather"), ("ChooseDeck", "VikingDeck0") })
        {
            Run(picker == "ChooseDeck" ? "call ProfilePanel.ToggleDeckOfCardsSelect" : "call ProfilePanel.ToggleAvatarSelect");
            ItemInInventory owned = GameObject.Find(profile + picker + "/Scroll View/Viewport/Content").GetComponentsInChildren<ItemInInventory>()
                .Single(i => i.GetComponent<Image>().sprite == CTInventory.GameInventory.GetInventorySprite(item));
            Assert.False(owned.transform.Find("UnlockedText").gameObject.activeSelf);
            owned.SetSelectedItem();
        }
        Assert.Equal(("Grandfather", "VikingDeck0"), (PlayerProperties.PlayerProp.myLogInInfo.avatarID, PlayerProperties.PlayerProp.DeckOfCardsID));
        Run("call ProfilePanel.ToggleAvatarSelect", "call ProfilePanel.SetProfileAvatar Ragnus");
        Assert.Contains(store + "PurchaseItemPanel/PuchaseItemInvoice/NameScroll/ItemName: Ragnus", Host.Run("texts"));

        Run("quit");
        Host.Start();
        Run("wait 3");
        Assert.Equal(("Grandfather", "VikingDeck0"), (PlayerProperties.PlayerProp.myLogInInfo.avatarID, PlayerProperties.PlayerProp.DeckOfCardsID));
        Run("call CTLobbyManager.openSingleplayer", "call CTLobbyManager.startStoryMode 0", "wait 5");
        Assert.Same(CTInventory.GameInventory.GetInventorySprite("Grandfather"), GameObject.Find("PlayerPanel1/LocalPlayer/LocalPlayerName").GetComponent<PlayerName>().imagePanel.GetComponent<Image>().sprite);
        Sprite back = Resources.Load<GameObject>("CardDecks/VikingDeck0").GetComponent<CardModel>().cardBack;
        Run("call DealerPicker.CloseInstructionBubble", "wait 2", "click 7_Spades", "wait 3", "call DealerPicker.StartGame", "wait 3");
        Assert.Same(back, GameObject.Find("CardDeckChooser/_cardObjects").GetComponent<CardModel>().cardBack);
    }

    // A tourney game that does not end the tourney: its winner's win is kept in the profile and
    // the next game starts from it.
    [Fact]
    public void ATourneyGameWonCarriesItsWinIntoTheNextGameOfTheTourney()
    {
        StartTheTourney(1);
        Assert.True(Play.Until(() => Table.WinningPlayer != null));
        var wins = Wins();
        Assert.Equal(4, wins.Sum(w => w.Item2));
        Assert.True(Play.Until(() => SceneManager.GetActiveScene().name == "ChooseDealer", 120));
        Play.Deal();
        Assert.Equal(wins, Wins());
    }
}
