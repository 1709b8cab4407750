// The scenes the engine would load from its scene files, built as the editor sets them up: objects,
// their components and the fields the scripts expect. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every scene from code: each entry is an Action that SceneManager.LoadScene runs after
/// destroying the roots that are not kept, so each load creates fresh objects.
/// </summary>
public static class Scenes
{
    public static Dictionary<string, Action> All()
    {
        // Town(...) runs here, once per town, but only returns a closure; its objects are made
        // later, each time that scene loads.
        Dictionary<string, Action> scenes = new Dictionary<string, Action>
        {
            { "MenuScene", Menu },
            { "HouseScene", House },
            { "StreetScene", Town(Enums.Scene.Street, Enums.Animals.Neko, Enums.Animals.Inu) },
            { "ParkScene", Town(Enums.Scene.Park, Enums.Animals.Usagi, Enums.Animals.Risu) },
            { "CityScene", Town(Enums.Scene.City, Enums.Animals.Hebi) },
        };
        // Adds one minigame per animal, keyed by its name plus Scene, such as NekoScene;
        // Dictionary.Add throws if such a key is already present.
        foreach (Enums.Animals animal in Enum.GetValues(typeof(Enums.Animals)))
            scenes.Add(animal + "Scene", Minigame(animal));
        return scenes;
    }

    private static void Menu()
    {
        GameObject managerObject = Make("ApplicationManager", tag: "Manager");
        ApplicationManager manager = managerObject.AddComponent<ApplicationManager>();
        // One clip for each Enums.Scene, in order.
        manager.MusicClips = Enum.GetNames(typeof(Enums.Scene)).Select(s => new AudioClip { name = "Music" + s }).ToArray();
        manager.AmbienceClips = Enum.GetNames(typeof(Enums.Scene)).Select(s => new AudioClip { name = "Ambience" + s }).ToArray();
        // The fade, both music sources and the click sound are children of the manager's object,
        // so they last as long as it does: LoadScene and Destroy keep or remove a root together
        // with everything under it. CarSound is a root of its own and goes with the next scene.
        manager.FadeObject = Make("Fade", managerObject);
        manager.FadeObject.activeSelf = false;
        // Starts inactive and opaque black; while inactive, Wake skips it, so its Fade script gets
        // no Awake until the object is shown.
        manager.FadeObject.AddComponent<Image>().color = new Color(0, 0, 0, 1);
        manager.FadeObject.AddComponent<Fade>();
        Sound("Music_Fade", managerObject).gameObject.AddComponent<FadeMusic>();
        Sound("Ambience_Fade", managerObject).gameObject.AddComponent<FadeMusic>();
        Sound("ClickSound", managerObject, "Sound").clip = new AudioClip { name = "Click" };
        Sound("CarSound", tag: "Sound").clip = new AudioClip { name = "Car" };

        GameObject canvas = Make("Canvas_Start");
        // Stands in for the start animation's events: SetTrigger("StartGame") on this Animator
        // calls PlaySound and then StartGame on every script of the canvas, in that order.
        canvas.AddComponent<Animator>().events["StartGame"] = new[] { "PlaySound", "StartGame" };
        canvas.AddComponent<CanvasStart>();

        GameObject settings = Make("SettingsPanel");
        GameObject credits = Make("CreditsPanel");
        // Both panels start hidden, and their close buttons are their children, so
        // GameObject.Find, and with it a typed command, cannot reach those buttons until the panel
        // is shown.
        settings.activeSelf = credits.activeSelf = false;
        Button("ButtonStart", tag: "MenuButton");
        Button("ButtonSettings", tag: "MenuButton").SettingsPanel = settings;
        Button("ButtonCredits", tag: "MenuButton").CreditsPanel = credits;
        Button("ButtonQuit", tag: "MenuButton");
        Button("ButtonCloseSettings", settings).SettingsPanel = settings;
        Button("ButtonCloseCredits", credits).CreditsPanel = credits;
    }

    private static void House()
    {
        GameObject dialogue = Make("Dialogue");
        GameObject introPost = Make("IntroPost");
        IntroPostBehavior post = introPost.AddComponent<IntroPostBehavior>();
        post.FakePost = Make("FakePost", introPost);
        post.RealPost = Make("RealPost", introPost);
        GameObject tori = Make("Tori");
        tori.AddComponent<Animator>();

        // The EventManager gets paired lists of what is active and inactive at the intro, the main
        // loop and the end: the dialogue and the fake post at the intro, nothing in the main loop,
        // the dialogue alone at the end.
        EventManager events = Make("EventManager").AddComponent<EventManager>();
        events.AnimalObject = tori;
        events.DialogueObject = dialogue;
        events.ActiveAtIntro = new[] { dialogue, post.FakePost };
        events.InactiveAtIntro = new[] { post.RealPost };
        events.ActiveAtMain = new GameObject[0];
        events.InactiveAtMain = new[] { dialogue, post.FakePost, post.RealPost };
        events.ActiveAtEnd = new[] { dialogue };
        events.InactiveAtEnd = new[] { post.FakePost, post.RealPost };

        foreach (Enums.Animals animal in Enum.GetValues(typeof(Enums.Animals)))
        {
            Make(animal.ToString()).AddComponent<HouseAnimalBehavior>().Animal = animal;
            // Every animal gets an object and a Sound-tagged source with three clips named by
            // index, such as Neko0 to Neko2, whether or not it has been rescued.
            Sound(animal + "Sound", tag: "Sound").gameObject.AddComponent<AnimalAudio>().Clips = Enumerable.Range(0, 3).Select(i => new AudioClip { name = animal.ToString() + i }).ToArray();
        }
        Button("ButtonStreet");
        Button("ButtonPark");
        Button("ButtonCity");
    }

    // A town with its animals, a cloud, and buttons to the house and the other two towns.
    private static Action Town(Enums.Scene town, params Enums.Animals[] animals)
    {
        return () =>
        {
            GameObject canvas = Make("Canvas");
            // Make gives every object a RectTransform, so the canvas size and the cloud width can
            // be set on it directly.
            canvas.GetComponent<RectTransform>().rect = new Rect { width = 2732, height = 2048 };
            GameObject cloudObject = Make("Cloud", canvas);
            cloudObject.GetComponent<RectTransform>().rect = new Rect { width = 400 };
            CloudBehavior cloud = cloudObject.AddComponent<CloudBehavior>();
            cloud.CanvasTransform = canvas.GetComponent<RectTransform>();
            cloud.MinSpeed = 1;
            cloud.MaxSpeed = 3;

            foreach (Enums.Animals animal in animals)
            {
                Make(animal.ToString()).AddComponent<AnimalBehavior>().Animal = animal;
                Sound(animal + "Sound", tag: "Sound").clip = new AudioClip { name = animal.ToString() };
            }
            // Skips the town's own button: the street, for one, gets ButtonHouse, ButtonPark and
            // ButtonCity.
            foreach (Enums.Scene scene in new[] { Enums.Scene.House, Enums.Scene.Street, Enums.Scene.Park, Enums.Scene.City })
                if (scene != town)
                    Button("Button" + scene);
        };
    }

    // An animal's petting minigame.
    private static Action Minigame(Enums.Animals animal)
    {
        return () =>
        {
            Make("BG").AddComponent<Image>();
            // The animal here is a bare object with no script.
            Make(animal.ToString());
            // Prefabs are kept out of play under an inactive holder.
            GameObject prefabs = Make("Prefabs");
            prefabs.activeSelf = false;
            GameObject heartObject = Make("HeartManager");
            heartObject.AddComponent<Image>();
            HeartManager hearts = heartObject.AddComponent<HeartManager>();
            hearts.Animal = animal;
            // Both prefabs sit under the inactive holder, so Wake never calls Awake on these
            // HeartBehavior templates; only copies made by Instantiate under an active parent are
            // woken.
            hearts.HeartPrefab = Prefab("Heart", prefabs);
            hearts.SwirlPrefab = Prefab("Swirl", prefabs);
            Make("GestureBox");
            Sound("SquishSound", tag: "Sound").clip = new AudioClip { name = "Squish" };

            GameObject canvasObject = Make("Canvas_Interactive");
            CanvasInteractiveBehavior canvas = canvasObject.AddComponent<CanvasInteractiveBehavior>();
            canvas.DefaultSprite = Make("DefaultSprite", canvasObject);
            canvas.SuccessDialogue = Make("SuccessDialogue", canvasObject);
            canvas.FailDialogue = Make("FailDialogue", canvasObject);
            foreach (GameObject shown in new[] { canvas.DefaultSprite, canvas.SuccessDialogue, canvas.FailDialogue })
                shown.activeSelf = false;
            // Two objects share the name ButtonBack; as both dialogues start hidden and Find
            // returns only active objects, a ButtonBack command reaches the one in whichever
            // dialogue is shown.
            Button("ButtonBack", canvas.SuccessDialogue);
            Button("ButtonBack", canvas.FailDialogue);
        };
    }

    private static GameObject Prefab(string name, GameObject holder)
    {
        GameObject prefab = Make(name, holder);
        prefab.AddComponent<Image>();
        prefab.AddComponent<HeartBehavior>();
        return prefab;
    }

    private static GameObject Make(string name, GameObject parent = null, string tag = null)
    {
        // The GameObject constructor registers the object, so it is part of the scene as soon as
        // it is made.
        return new GameObject(name, parent) { tag = tag };
    }

    private static AudioSource Sound(string name, GameObject parent = null, string tag = null)
    {
        return Make(name, parent, tag).AddComponent<AudioSource>();
    }

    private static ButtonBehavior Button(string name, GameObject parent = null, string tag = null)
    {
        // A button gets an interactable Button, an Animator with no events, so its triggers only
        // print, and the ButtonBehavior that the caller configures.
        GameObject button = Make(name, parent, tag);
        button.AddComponent<Button>();
        button.AddComponent<Animator>();
        return button.AddComponent<ButtonBehavior>();
    }
}
