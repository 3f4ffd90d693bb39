// The scenes' content, which Unity would load from its scene files: one builder per scene name
// that creates the named objects and the project components the code finds there. Everything
// else is left blank and made on demand by the engine stand-in.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public const string SPLASH = "Splash";

    public static void Register()
    {
        SceneManager.RegisterBuilder(SPLASH, BuildSplash);
        SceneManager.RegisterBuilder("ForwardStart", BuildStartScreen);
        SceneManager.RegisterBuilder(LevelManager.STARTSCREEN, BuildStartScreen);
    }

    // The first scene also holds the objects that are kept across scenes.
    static void BuildSplash()
    {
        Make("PlayerProperties", typeof(PlayerProperties));
        Make("LevelManager", typeof(LevelManager));
        Make("PhotonNetworkManager", typeof(PhotonNetworkManager));
        Make("PlayFabControls", typeof(PlayFabControls));
        Make("CT_Chat", typeof(CT_Chat));
        Make("MusicPlayer", typeof(MusicPlayer));
        Make("CardSoundFX", typeof(CardSoundFX));
        Make("CtAnalytics", typeof(CtAnalytics));
        Make("SplashScreen", typeof(CTSplashScreen));
    }

    static void BuildStartScreen()
    {
        Make("Canvas");
        Make("LobbyManager", typeof(CTLobbyManager), typeof(Lexic.NameGenerator));
        Make("LobbyButtons", typeof(LobbyButtons));
    }

    static GameObject Make(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    // Sets a serialized field as the inspector would.
    static void Set(Component c, string field, object value)
    {
        c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, value);
    }
}
