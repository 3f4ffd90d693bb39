// The splash and the start screen: the objects that the lobby's scripts find there.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The first scene also holds the objects that are kept across scenes. PlayerProperties stands in
    // the start screens instead: its Awake reads their MultiLobbyButtons and CTInventory, and the
    // dealer picker and the table destroy it before they load the start screen again.
    static void BuildSplash()
    {
        Make("LevelManager", typeof(LevelManager));
        Make("PhotonNetworkManager", typeof(PhotonNetworkManager));
        Make("PlayFabControls", typeof(PlayFabControls));
        Make("CT_Chat", typeof(CT_Chat));
        MakeMusicPlayer();
        Make("CardSoundFX", typeof(CardSoundFX));
        // Analytics as the released game has it: events are sent (DebugMode off).
        Set(Make("CtAnalytics", typeof(CtAnalytics)).GetComponent<CtAnalytics>(), "DebugMode", false);
        Make("Dealer", typeof(Dealer));
        Make("LeaderBoardUI", typeof(LeaderBoardUI));
        Make("SplashScreen", typeof(CTSplashScreen));
    }

    // The first start screen, loaded once by the splash: the start screen and the profile.
    static void BuildForwardStart()
    {
        BuildLobby();
        Make("PlayerProperties", typeof(PlayerProperties));
    }

    // The start screen that a game returns to, after it has destroyed the profile, the network
    // manager, the music and the sound effects: fresh ones stand here.
    static void BuildStartScreen()
    {
        BuildLobby();
        Make("TextManager", typeof(Text), typeof(TextManager));
        MakeMusicPlayer();
        Make("CardSoundFX", typeof(CardSoundFX));
        Make("PlayerProperties", typeof(PlayerProperties));
    }

    // The music player, its audio source holding the start screen's looping opening track (a
    // blank clip: no music here), which its Start plays.
    static void MakeMusicPlayer()
    {
        AudioSource music = Make("MusicPlayer", typeof(AudioSource), typeof(MusicPlayer)).GetComponent<AudioSource>();
        music.clip = new AudioClip { name = "OpeningTrack" };
        music.loop = true;
    }

    // An object under a parent, inactive if asked, with its components.
    static GameObject LobbyPart(GameObject parent, string name, bool active, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    // A prefab: an asset object with its component, cloned by Instantiate.
    static GameObject LobbyPrefab(string name, Type component)
    {
        GameObject prefab = Resources.Load<GameObject>(name);
        if (prefab.GetComponent(component) == null) prefab.AddComponent(component);
        return prefab;
    }

    static void BuildLobby()
    {
        GameObject canvas = Make("Canvas");
        PhotonNetworkManager network = Make("PhotonNetworkManager", typeof(PhotonNetworkManager)).GetComponent<PhotonNetworkManager>();

        // Pop-ups and the sign-in wait overlay, shut until the code opens them.
        HelpBubbles help = LobbyPart(canvas, "HelpBubbles", true, typeof(HelpBubbles)).GetComponent<HelpBubbles>();
        GameObject bubble = LobbyPart(help.gameObject, "HelpBubblePanel", false);
        // The account form: name (0), password (1) and e-mail (2) checked as each is typed.
        GameObject account = LobbyPart(bubble, "CreateAccountPanel", false);
        string[] fields = { "UserName", "UserPassword", "UserEmail" };
        for (int i = 0; i < fields.Length; i++)
        {
            int info = i;
            LobbyPart(account, fields[i], true, typeof(InputField)).GetComponent<InputField>().onEndEdit.AddListener(text => help.CreateUserInfos(info));
        }
        GameObject confirm = LobbyPart(bubble, "ConfirmCancelPanel", false);
        LobbyPart(confirm, "EmailInputField", true, typeof(InputField));
        GameObject options = LobbyPart(confirm, "OptionsPanel", true);
        LobbyPart(options, "ConfirmButton", true, typeof(ConfirmButton));
        LobbyPart(options, "CancelButton", true, typeof(ConfirmButton));
        Set(help, "HelpBubblePanel", bubble);
        Set(help, "helpText", LobbyPart(LobbyPart(bubble, "HelpBubble", true), "HelpBubbleText", true, typeof(Text)).GetComponent<Text>());
        GameObject signIn = LobbyPart(canvas, "SocialSignIn", false, typeof(TimeOutControls));

        // The card-deck prefabs that the inventory reads their card backs from: the blank
        // placeholders in Resources/CardDecks, each with its CardModel.
        foreach (GameObject deck in Resources.LoadAll<GameObject>("CardDecks")) LobbyPrefab("CardDecks/" + deck.name, typeof(CardModel));
        Make("Inventory", typeof(CTInventory));
        Make("SocialAPI", typeof(SocialAPI));
        Make("Facebook", typeof(CTFacebook));
        Make("RoomManager", typeof(CTRoomManager));
        Make("Achievements", typeof(CTAchievement));
        Make("MainMenuAds", typeof(CT_UnityAdsMainMenu));
        Make("TextPages", typeof(CT_TextManager));

        // The multiplayer lobby: its panel (opened after a sign-in) with the daily ranked challenge
        // in it, and the house-rule labels that its OnEnable reads (300 points, 3 wins).
        MultiLobbyButtons multi = Make("MultiLobbyButtons", typeof(MultiLobbyButtons)).GetComponent<MultiLobbyButtons>();
        GameObject multiPanel = LobbyPart(canvas, "MultiplayerPanel", false);
        GameObject ranked = LobbyPart(LobbyPart(multiPanel, "RankedMultiplayer", true), "RankedPanel", true);
        LobbyPart(ranked, "DailyAchievement", true, typeof(DailyAchievement));
        Set(multi, "MultiplayerPanel", multiPanel);
        Text points = LobbyPart(multi.gameObject, "WinningScore", true, typeof(Text)).GetComponent<Text>();
        points.text = "300";
        Set(multi, "WinningScore", points);
        Text wins = LobbyPart(multi.gameObject, "TourneyWins", true, typeof(Text)).GetComponent<Text>();
        wins.text = "3";
        Set(multi, "TourneyWins", wins);
        // The room list is wired to the network manager that the lobby uses: the one kept from an
        // earlier scene, else this scene's.
        MultiLobbyInputs(multi, PhotonNetworkManager.PNM ? PhotonNetworkManager.PNM : network);
        LobbyChat(multi);

        // The store: its panel, the item and confirmation buttons, and the two button prefabs.
        Purchaser store = Make("Purchaser", typeof(Purchaser)).GetComponent<Purchaser>();
        GameObject purchasePanel = LobbyPart(canvas, "PurchasePanel", false);
        GameObject itemPanel = LobbyPart(purchasePanel, "PurchaseItemPanel", false);
        LobbyPart(LobbyPart(itemPanel, "PuchaseItemInvoice", true), "PurchasePFItem", true, typeof(PurchaseButton));
        LobbyPart(LobbyPart(itemPanel, "PurchaseConfirmation", false), "ConfirmationPanel", true, typeof(PurchaseButton));
        Set(store, "PurchasePanel", purchasePanel);
        Set(store, "BuyVanityItem", LobbyPrefab("StoreItemButton", typeof(StoreButton)));
        Set(store, "CurrencyButton", LobbyPrefab("StoreCurrencyButton", typeof(StoreButton)));

        // The profile (found by SetUpGui beside it) with the friends list in it.
        GameObject profile = LobbyPart(canvas, "PlayerProfilePanel", false, typeof(ProfilePanel));
        Set(profile.GetComponent<ProfilePanel>(), "ItemInventoryButton", LobbyPrefab("ItemInventoryButton", typeof(ItemInInventory)));
        // Its deck and avatar pickers, shut until chosen from the profile.
        GameObject playerProfile = LobbyPart(profile, "PlayerProfile", true);
        LobbyPart(playerProfile, "ChooseDeck", false);
        LobbyPart(playerProfile, "ChooseAvatars", false);
        GameObject friends = LobbyPart(profile, "FriendsPanel", false, typeof(LobbyFriendsPanel));
        Set(friends.GetComponent<LobbyFriendsPanel>(), "FriendProfile", LobbyPrefab("FriendProfile", typeof(FriendProfile)));
        GameObject playerList = LobbyPart(friends, "PlayerList", true);
        Engine.CodeMadeChildren(playerList);
        Set(friends.GetComponent<LobbyFriendsPanel>(), "PlayerList", playerList);
        LobbyPart(canvas, "SetUpGui", true, typeof(SetUpGui));

        // The story board, the level select with its level buttons, and the custom game options
        // with one button for each opponent (two a story level).
        GameObject storyBoard = LobbyPart(canvas, "StoryBoardPanel", false, typeof(StoryBoard));
        GameObject levelSelect = LobbyPart(canvas, "LevelSelectPanel", false);
        // Each level button is locked in the scene until its LBButtons unlocks it.
        for (int level = 0; level < 7; level++)
        {
            GameObject levelButton = LobbyPart(levelSelect, "Level" + level, true, typeof(Button), typeof(LBButtons));
            Set(levelButton.GetComponent<LBButtons>(), "myLevel", level);
            levelButton.GetComponent<Button>().interactable = false;
        }
        GameObject custom = LobbyPart(canvas, "CustomOptionsPanel", false, typeof(CustomGameOptions));
        GameObject[] opponents = new GameObject[12];
        for (int i = 0; i < opponents.Length; i++)
        {
            opponents[i] = LobbyPart(custom, "Opponent" + i, true, typeof(Button), typeof(CustomPlayerUnlock));
            Set(opponents[i].GetComponent<CustomPlayerUnlock>(), "needLevel", i / 2);
        }
        Set(custom.GetComponent<CustomGameOptions>(), "OpponentButtons", opponents);
        CustomGameInputs(custom.GetComponent<CustomGameOptions>());

        // The settings buttons: sound, music, voice, effects, fast bid, double tap, fast play.
        GameObject settings = LobbyPart(canvas, "Settings", true);
        for (byte type = 0; type < 7; type++)
            Set(LobbyPart(settings, "Setting" + type, true, typeof(Image), typeof(ButtonImageManager)).GetComponent<ButtonImageManager>(), "buttonType", type);

        GameObject lobby = Make("LobbyManager", typeof(CTLobbyManager), typeof(Lexic.NameGenerator));
        lobby.GetComponent<CTLobbyManager>().StoryBoard = storyBoard;
        lobby.GetComponent<CTLobbyManager>().LevelSelectPanel = levelSelect;
        LobbyButtons buttons = Make("LobbyButtons", typeof(LobbyButtons)).GetComponent<LobbyButtons>();
        Set(buttons, "SocialSignIn", signIn);
        Set(buttons, "StoryBoardPanel", storyBoard);
        Set(buttons, "LevelSelectPanel", levelSelect);
        Set(buttons, "CustomOptionsPanel", custom);
        Set(buttons, "PurchaserPanel", purchasePanel);
    }
}
