// The scenes' content, which Unity would load from its scene files: one builder per scene name
// that creates the named objects and the project components the code finds there. Everything
// else is left blank and made on demand by the engine stand-in.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    public const string SPLASH = "Splash";

    public static void Register()
    {
        SceneManager.RegisterBuilder(SPLASH, BuildSplash);
        SceneManager.RegisterBuilder("ForwardStart", BuildForwardStart);
        SceneManager.RegisterBuilder(LevelManager.STARTSCREEN, BuildStartScreen);
        SceneManager.RegisterBuilder("ChooseDealer", BuildChooseDealer);
        SceneManager.RegisterBuilder(LevelManager.CUTTHROAT, BuildTable);
        // The Facebook SDK sample's menus, each in a scene of its own as the sample's main menu opens them.
        foreach (string menu in new[] { "AccessTokenMenu", "AppLinks" })
            SceneManager.RegisterBuilder(menu, () => Make(menu, typeof(Game).Assembly.GetType("Facebook.Unity.Example." + menu)));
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
