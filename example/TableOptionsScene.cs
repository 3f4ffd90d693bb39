// The table's option toggles and music slider in its info panels, each wired to its ButtonManager
// handler.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void TableOptions(ButtonManager buttons, GameObject infoPanels)
    {
        // Each name must match a field on ButtonManager, since Set looks it up by reflection.
        var toggles = new (string field, Action changed)[]
        {
            ("ToggleHighLights", buttons.toggleHighLights), ("ToggleFastBid", buttons.toggleFastBid),
            ("ToggleFastPlay", buttons.toggleFastPlay), ("ToggleDoubleTap", buttons.toggleDoubleTap),
            ("ToggleSilenceMusic", buttons.toggleMusicVolume), ("ToggleSilenceEffects", buttons.togglEffectsVolume),
            ("ToggleSilenceVoice", buttons.togglVoiceVolume), ("ToggleTurnOffSubtitles", buttons.toggleTurnOffSubtitles),
            ("NotchToggle", buttons.ToggleAdjustForNotch),
        };
        foreach (var (field, changed) in toggles)
        {
            Toggle toggle = Child(infoPanels, field, typeof(Toggle)).GetComponent<Toggle>();
            // The toggle's new value is dropped, so each handler is called without it.
            toggle.onValueChanged.AddListener(on => changed());
            Set(buttons, field, toggle);
        }
        Slider music = Child(infoPanels, "ChangeMusicSlider", typeof(Slider)).GetComponent<Slider>();
        music.onValueChanged.AddListener(v => buttons.ChangeMusicVolume());
        // The slider is assigned directly as a field rather than through reflection. Its value
        // changes call ChangeMusicVolume, which is passed no value.
        buttons.ChangeMusicSlider = music;
    }
}
