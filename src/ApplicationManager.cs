/*
 * Keeps one persistent manager across scene loads. It holds game state, the current and previous
 * scene, the selected animal and the collected animals. Navigation calls record the scene,
 * crossfade the matching music and ambience clips, then ask Fade to cover the screen and load a
 * scene named after the enum value. Minigames end through EndInteraction, which runs the success
 * or fail delegate while the screen is fully covered. Volume and SFX levels live here and are
 * pushed out to the FadeMusic players and to every Sound-tagged AudioSource.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class ApplicationManager : MonoBehaviour
{
    public GameObject FadeObject;
    private Fade fade;

    public float InitialVolume = 0.6f;
    public float InitialSFX = 0.6f;

    public AudioClip[] MusicClips;
    public AudioClip[] AmbienceClips;

    /// <summary>
    /// Nothing in this class reads or fills this dictionary; PlayMusic picks clips by index
    /// instead.
    /// </summary>
    private Dictionary<Enums.Scene, AudioClip> musicClips;
    private FadeMusic music, ambience;

    private Enums.GameState currentState;
    private Enums.Scene currentScene, previousScene;
    private Enums.Animals selectedAnimal;
    private List<Enums.Animals> collectedAnimals;

    private float volume, sfx;

    //only handle interactive minigames for each animal
    private UnityAction triggerSuccess, triggerFail;


    private void Awake()
    {
        // After a scene load, the kept manager and the new scene's copy both exist, so the
        // newcomer destroys itself and returns before InitGame can run a second time.
        if(GameObject.FindGameObjectsWithTag("Manager").Length > 1)
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
        InitGame();
    }

    //NAVIGATION

    public void LoadHouse()
    {
        // Scene is set before the fade so LoadBack and GetScene already report the new scene while
        // the transition plays.
        SetScene(Enums.Scene.House);
        PlayMusic(Enums.Scene.House);
        fade.FadeTo("HouseScene");
    }

    public void LoadStreet()
    {
        SetScene(Enums.Scene.Street);
        PlayMusic(Enums.Scene.Street);
        fade.FadeTo("StreetScene");
    }

    public void LoadPark()
    {
        SetScene(Enums.Scene.Park);
        PlayMusic(Enums.Scene.Park);
        fade.FadeTo("ParkScene");
    }

    public void LoadCity()
    {
        SetScene(Enums.Scene.City);
        PlayMusic(Enums.Scene.City);
        fade.FadeTo("CityScene");
    }

    public void LoadInteractive(Enums.Animals animal)
    {
        selectedAnimal = animal;
        // The scene name is built from the animal enum, so selecting Usagi loads "UsagiScene".
        fade.FadeTo(Enum2Animal(selectedAnimal) + "Scene");
    }

    public void LoadBack()
    {
        // Returns to the exploration scene recorded by the last Load call, e.g. Park loads
        // "ParkScene"; the minigame itself never changes currentScene.
        fade.FadeTo(Enum2Scene(currentScene) + "Scene");
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void Advance()
    {
        // Only Intro and End advance; MainLoop and Credits stay unchanged.
        if (currentState == Enums.GameState.Intro)
            SetState(Enums.GameState.MainLoop);
        else if (currentState == Enums.GameState.End)
            SetState(Enums.GameState.Credits);
    }

    public void EndInteraction(bool isSuccess, Enums.Animals animal)
    {
        //in case minigame from certain animal fires the endinteraction, but didnt read the right selected animal
        if (selectedAnimal != animal) selectedAnimal = animal;
        fade.FadeAction(isSuccess? triggerSuccess : triggerFail);
    }

    public bool HasAnimal(Enums.Animals animal)
    {
        // Guards calls made before ResetGame has created the list.
        if (collectedAnimals == null) return false;
        return collectedAnimals.Contains(animal);
    }

    public Enums.GameState GetState()
    {
        return currentState;
    }

    public void SetState(Enums.GameState newState)
    {
        currentState = newState;
    }

    public Enums.Scene GetScene()
    {
        return currentScene;
    }

    public Enums.Scene GetPreviousScene()
    {
        return previousScene;
    }

    public void SetScene(Enums.Scene newScene)
    {
        // previousScene always takes the old value, even when the same scene is set twice.
        previousScene = currentScene;
        currentScene = newScene;
    }

    public List<Enums.Animals> GetAnimals()
    {
        return collectedAnimals;
    }

    public void AddAnimal(Enums.Animals newAnimal)
    {
        // No duplicate check; HasAnimal only tests membership, so a repeated add has no visible
        // effect there.
        collectedAnimals.Add(newAnimal);
    }

    public void SelectAnimal(Enums.Animals animal)
    {
        selectedAnimal = animal;
    }

    public float GetVolume()
    {
        return volume;
    }

    public void SetVolume(float value)
    {
        volume = value;
        // Both players store this as their fade target, so later fades ramp up to it rather than
        // to full volume.
        music.SetVolume(volume);
        ambience.SetVolume(volume);
    }

    public void SetSFX(float value)
    {
        sfx = value;
        UpdateSFX();
    }

    public void UpdateSFX()
    {
        // Only sources present in the loaded scene are updated, which is why Fade calls this again
        // after each new scene is revealed.
        GameObject[] sounds = GameObject.FindGameObjectsWithTag("Sound");
        foreach (GameObject s in sounds)
            s.GetComponent<AudioSource>().volume = sfx;
    }

    //HELPERS

    public string Enum2Scene(Enums.Scene scene)
    {
        // Returns the member name, e.g. Scene.City gives "City", which callers join with "Scene"
        // or "Sound".
        return System.Enum.GetName(typeof(Enums.Scene), scene);
    }

    public string Enum2Animal(Enums.Animals animal)
    {
        return System.Enum.GetName(typeof(Enums.Animals), animal);
    }

    private void InitGame()
    {
        //Initial Fade from Black
        FadeObject.SetActive(true);
        fade = FadeObject.GetComponent<Fade>();
        // FadeIn starts from an opaque black overlay and reveals the first scene.
        fade.FadeIn();

        //Initial Looping Music
        music = GameObject.Find("Music_Fade").GetComponent<FadeMusic>();
        ambience = GameObject.Find("Ambience_Fade").GetComponent<FadeMusic>();

        // Volume is set before the fade-ins because FadeMusic ramps up to the stored volume;
        // setting it afterwards would leave the first fade aimed at the default of 1.
        SetVolume(InitialVolume);
        SetSFX(InitialSFX);

        music.FadeIn();
        ambience.FadeIn();

        //Delegate Function to Trigger at the End of Interaction
        triggerSuccess += AnimalSuccess;
        triggerFail += AnimalFail;

        ResetGame();
    }

    private void AnimalSuccess()
    {
        // GameObject.Find only returns active objects, so these names must be active in the
        // minigame scene when the fade completes.
        GameObject.Find(Enum2Animal(selectedAnimal)).SetActive(false);
        GameObject.Find("HeartManager").SetActive(false);
        GameObject.Find("GestureBox").SetActive(false);
        GameObject.Find("SquishSound").GetComponent<AudioSource>().Pause();

        // A white background marks success, in contrast to the grey that AnimalFail uses.
        GameObject.Find("BG").GetComponent<Image>().color = Color.white;
        CanvasInteractiveBehavior canvas = GameObject.Find("Canvas_Interactive").GetComponent<CanvasInteractiveBehavior>();

        canvas.DefaultSprite.SetActive(true);
        canvas.SuccessDialogue.SetActive(true);

        // Recording the animal makes its exploration button destroy itself and its house figure
        // appear on later loads.
        AddAnimal(selectedAnimal);
    }

    private void AnimalFail()
    {
        GameObject.Find(Enum2Animal(selectedAnimal)).SetActive(false);
        GameObject.Find("GestureBox").SetActive(false);
        GameObject.Find("SquishSound").GetComponent<AudioSource>().Pause();

        GameObject heartManager = GameObject.Find("HeartManager");
        // LowestLevel is a float, so this is real division: 65 / 255 gives about 0.25, a dark grey
        // matching the level at which the minigame failed.
        float bgColor = heartManager.GetComponent<HeartManager>().LowestLevel / 255;
        heartManager.SetActive(false);

        GameObject.Find("BG").GetComponent<Image>().color = new Color(bgColor, bgColor, bgColor, 1);
        CanvasInteractiveBehavior canvas = GameObject.Find("Canvas_Interactive").GetComponent<CanvasInteractiveBehavior>();

        canvas.DefaultSprite.SetActive(true);
        canvas.FailDialogue.SetActive(true);
    }

    private void ResetGame()
    {
        currentState = Enums.GameState.Intro;
        currentScene = Enums.Scene.Menu;
        previousScene = Enums.Scene.Menu;
        // Starting with an empty list means nothing is collected at the start of a game.
        collectedAnimals = new List<Enums.Animals>();
    }

    private void FadeClip(int clipIndex)
    {
        // MusicClips and AmbienceClips are parallel arrays sharing one index.
        music.FadeClip(MusicClips[clipIndex]);
        ambience.FadeClip(AmbienceClips[clipIndex]);
    }

    private void PlayMusic(Enums.Scene scene)
    {
        // Each case index equals the enum's ordinal, Menu 0 to City 4, so both clip arrays need at
        // least five entries.
        switch(scene)
        {
            case Enums.Scene.Menu:
                FadeClip(0);
                break;
            case Enums.Scene.House:
                FadeClip(1);
                break;
            case Enums.Scene.Street:
                FadeClip(2);
                break;
            case Enums.Scene.Park:
                FadeClip(3);
                break;
            case Enums.Scene.City:
                FadeClip(4);
                break;
            default:
                break;
        }
    }
}
