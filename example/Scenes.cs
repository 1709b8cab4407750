// The scenes the engine would load from its scene files, built as the editor sets them up: objects,
// their components and the fields the scripts expect. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static Dictionary<string, Action> All()
    {
        return new Dictionary<string, Action>
        {
            { "MenuScene", Menu },
        };
    }

    private static void Menu()
    {
        GameObject managerObject = Make("ApplicationManager", tag: "Manager");
        ApplicationManager manager = managerObject.AddComponent<ApplicationManager>();
        // One clip for each Enums.Scene, in order.
        manager.MusicClips = Enum.GetNames(typeof(Enums.Scene)).Select(s => new AudioClip { name = "Music" + s }).ToArray();
        manager.AmbienceClips = Enum.GetNames(typeof(Enums.Scene)).Select(s => new AudioClip { name = "Ambience" + s }).ToArray();
        manager.FadeObject = Make("Fade", managerObject);
        manager.FadeObject.activeSelf = false;
        manager.FadeObject.AddComponent<Image>().color = new Color(0, 0, 0, 1);
        manager.FadeObject.AddComponent<Fade>();
        Sound("Music_Fade", managerObject).gameObject.AddComponent<FadeMusic>();
        Sound("Ambience_Fade", managerObject).gameObject.AddComponent<FadeMusic>();
        Sound("ClickSound", managerObject, "Sound").clip = new AudioClip { name = "Click" };
        Sound("CarSound", tag: "Sound").clip = new AudioClip { name = "Car" };

        GameObject canvas = Make("Canvas_Start");
        canvas.AddComponent<Animator>().events["StartGame"] = new[] { "PlaySound", "StartGame" };
        canvas.AddComponent<CanvasStart>();

        GameObject settings = Make("SettingsPanel");
        GameObject credits = Make("CreditsPanel");
        settings.activeSelf = credits.activeSelf = false;
        Button("ButtonStart", tag: "MenuButton");
        Button("ButtonSettings", tag: "MenuButton").SettingsPanel = settings;
        Button("ButtonCredits", tag: "MenuButton").CreditsPanel = credits;
        Button("ButtonQuit", tag: "MenuButton");
        Button("ButtonCloseSettings", settings).SettingsPanel = settings;
        Button("ButtonCloseCredits", credits).CreditsPanel = credits;
    }

    private static GameObject Make(string name, GameObject parent = null, string tag = null)
    {
        return new GameObject(name, parent) { tag = tag };
    }

    private static AudioSource Sound(string name, GameObject parent = null, string tag = null)
    {
        return Make(name, parent, tag).AddComponent<AudioSource>();
    }

    private static ButtonBehavior Button(string name, GameObject parent = null, string tag = null)
    {
        GameObject button = Make(name, parent, tag);
        button.AddComponent<Button>();
        button.AddComponent<Animator>();
        return button.AddComponent<ButtonBehavior>();
    }
}
