/*
 * Plays the game the way the console host does: xUnit makes a fresh instance for each test, whose
 * constructor redirects the console into a StringWriter and calls Program.Start, clearing the
 * static object and coroutine lists and loading the menu. Play feeds typed commands through
 * Program.Command and returns only what they printed. Time passes only through wait commands or
 * direct Time.Run calls, in steps of 0.02 s, so timings can be checked to a step. Get and Manager
 * look up active objects by name and throw once the object is hidden or gone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the game as the program does: a fresh engine at the menu, then typed commands,
/// reading what the player would see and hear.
/// </summary>
public class GameTests
{
    private StringWriter output = new StringWriter();

    public GameTests()
    {
        Console.SetOut(output);
        Program.Start();
    }

    /// <summary>
    /// Clears the shared writer first, so the result holds only what these commands printed; a
    /// command that finds nothing to call prints a line instead of throwing.
    /// </summary>
    private string Play(params string[] lines)
    {
        output.GetStringBuilder().Clear();
        foreach (string line in lines)
            Program.Command(line);
        return output.ToString();
    }

    private static string[] Lines(string seen)
    {
        return seen.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
    }

    // Pets until the fade to the ending starts; returns the level before the last heart.
    private float Calm()
    {
        float level = 0;
        // At most 400 hearts, so a game that never ends stops looping; the level, the HeartManager
        // image's red channel on the 0 to 255 scale, is read before each spawn, so the one
        // returned is from just before the heart that started the fade.
        for (int heart = 0; heart < 400 && !Get<Image>("Fade").enabled; heart++)
        {
            level = Get<Image>("HeartManager").color.r * 255;
            Play("HeartManager SpawnHeart");
        }
        return level;
    }

    /// <summary>
    /// Throws a NullReferenceException when no active object has the name, since Find then gives
    /// null.
    /// </summary>
    private static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    private static ApplicationManager Manager
    {
        get { return Get<ApplicationManager>("ApplicationManager"); }
    }

    private static void AssertSoundVolumes(float volume)
    {
        // Checks only active objects tagged Sound, and passes when there are none.
        Assert.All(GameObject.FindGameObjectsWithTag("Sound"), s => Assert.Equal(volume, s.GetComponent<AudioSource>().volume));
    }

    [Fact]
    public void StartFadesInAtTheMenuWithTheInitialVolumes()
    {
        Assert.Equal(Enums.GameState.Intro, Manager.GetState());
        Assert.Equal(Enums.Scene.Menu, Manager.GetScene());
        // 2 s is 100 steps of 0.02 s; by then the fade image has been disabled.
        Play("wait 2");
        Assert.False(Get<Image>("Fade").enabled);
        Assert.Equal(0.6f, Get<AudioSource>("Music_Fade").volume);
        Assert.Equal(0.6f, Get<AudioSource>("Ambience_Fade").volume);
        AssertSoundVolumes(0.6f);
    }

    [Fact]
    public void StartGameLocksTheMenuAndItsAnimationLoadsTheHouseWithItsMusic()
    {
        string seen = Play("ButtonStart StartGame");
        Assert.Contains("ClickSound plays Click", seen);
        Assert.Contains("ButtonStart trigger Right", seen);
        Assert.Contains("Canvas_Start trigger StartGame", seen);
        Assert.Contains("CarSound plays Car", seen);
        Assert.All(GameObject.FindGameObjectsWithTag("MenuButton"), b => Assert.False(b.GetComponent<Button>().interactable));
        // A second click prints nothing at all: Command returns silently when the target's Button
        // is not interactable.
        Assert.Equal("", Play("ButtonStart StartGame"));

        Assert.Contains("Scene HouseScene loaded", Play("wait 3"));
        Assert.Equal(Enums.Scene.House, Manager.GetScene());
        Assert.Equal("MusicHouse", Get<AudioSource>("Music_Fade").clip.name);
        Assert.Equal("AmbienceHouse", Get<AudioSource>("Ambience_Fade").clip.name);
    }

    [Theory]
    [InlineData("Settings", "ButtonSettings", "Right")]
    [InlineData("Credits", "ButtonCredits", "Left")]
    public void PanelShowsAfterHalfASecondAndHidesAgain(string panel, string button, string trigger)
    {
        // 0.4 s is 20 steps, too early; the panel appears with the next 0.1 s, at 0.5 s after the
        // click.
        Assert.Contains(button + " trigger " + trigger, Play(button + " " + panel, "wait 0.4"));
        Assert.Null(GameObject.Find(panel + "Panel"));
        Assert.Contains(panel + "Panel shown", Play("wait 0.1"));

        string seen = Play("ButtonClose" + panel + " Hide" + panel);
        Assert.Contains(button + " trigger Release", seen);
        Assert.Contains(panel + "Panel hidden", seen);
        Assert.True(Get<Button>("ButtonStart").interactable);
    }

    [Fact]
    public void VolumeReachesMusicAndAmbienceAndSfxTheSounds()
    {
        Play("wait 2", "ApplicationManager SetVolume 0.2", "ApplicationManager SetSFX 0.3");
        Assert.Equal(0.2f, Get<AudioSource>("Music_Fade").volume);
        Assert.Equal(0.2f, Get<AudioSource>("Ambience_Fade").volume);
        AssertSoundVolumes(0.3f);
    }

    [Fact]
    public void QuitClicksAndEndsTheGame()
    {
        // Main checks Application.quit before reading each line, so the wait after Quit never runs
        // and Game quits is the last line printed; carriage returns are dropped for Windows line
        // ends.
        Console.SetIn(new StringReader("ButtonQuit Quit\nwait 1\n"));
        Program.Main();
        Assert.EndsWith("ClickSound plays Click at volume 0.6\nGame quits\n", output.ToString().Replace("\r", ""));
    }

    [Fact]
    public void MenuLoadedAgainKeepsOneManagerWithItsState()
    {
        // Advance moves the state from Intro to MainLoop; loading the menu again builds another
        // ApplicationManager object, yet only one may remain, holding the state and volume set
        // before.
        string seen = Play("ApplicationManager Advance", "ApplicationManager SetVolume 0.2", "ApplicationManager LoadBack", "wait 3");
        Assert.Contains("Scene MenuScene loaded", seen);
        Assert.Single(GameObject.FindGameObjectsWithTag("Manager"));
        Assert.Equal(Enums.GameState.MainLoop, Manager.GetState());
        Assert.Equal(0.2f, Manager.GetVolume());
        Assert.Contains("Canvas_Start trigger StartGame", Play("ButtonStart StartGame"));
    }

    [Fact]
    public void HouseShowsOnlyRescuedAnimalsAndPlaysTheirClipsInOrder()
    {
        Manager.AddAnimal(Enums.Animals.Neko);
        Play("ButtonStart StartGame", "wait 3");
        Assert.NotNull(GameObject.Find("Neko"));
        Assert.Null(GameObject.Find("Inu"));
        string seen = Play("Neko PlaySound", "Neko PlaySound", "Neko PlaySound", "Neko PlaySound");
        // The three clips play in turn, and the fourth press starts again at the first.
        Assert.Equal(new[] { "Neko0", "Neko1", "Neko2", "Neko0" }.Select(c => "NekoSound plays " + c + " at volume 0.6"), Lines(seen));
    }

    [Fact]
    public void HouseEventsFollowTheGameState()
    {
        Play("ButtonStart StartGame", "wait 1.1");
        Assert.NotNull(GameObject.Find("Dialogue"));
        Assert.NotNull(GameObject.Find("FakePost"));
        Assert.Null(GameObject.Find("RealPost"));
        // No Tori trigger by 2.9 s after the start click, one by 3.2 s.
        Assert.DoesNotContain("Tori", Play("wait 1.8"));
        Assert.Contains("Tori trigger Intro", Play("wait 0.3"));
        Assert.Equal(new[] { "FakePost hidden", "RealPost shown" }, Lines(Play("IntroPost ShowPost")));

        Play("ApplicationManager Advance");
        Assert.Equal(Enums.GameState.MainLoop, Manager.GetState());
        Assert.Contains("Tori trigger Idle", Play("ApplicationManager LoadHouse", "wait 1.5"));
        Assert.Null(GameObject.Find("Dialogue"));
        Assert.Null(GameObject.Find("FakePost"));
        // In MainLoop, Advance leaves the state unchanged; from End it goes on to Credits.
        Play("ApplicationManager Advance");
        Assert.Equal(Enums.GameState.MainLoop, Manager.GetState());

        Manager.SetState(Enums.GameState.End);
        Play("ApplicationManager Advance");
        Assert.Equal(Enums.GameState.Credits, Manager.GetState());
    }

    [Fact]
    public void NavigationButtonsLoadEachSceneWithItsMusic()
    {
        Play("ApplicationManager LoadHouse", "wait 1.5");
        // Command converts the third word to the method's bool parameter; true pairs with a Right
        // trigger and false with Left.
        var hops = new[]
        {
            ("ButtonStreet LoadStreet true", "Right", Enums.Scene.Street),
            ("ButtonPark LoadPark false", "Left", Enums.Scene.Park),
            ("ButtonCity LoadCity true", "Right", Enums.Scene.City),
            ("ButtonHouse LoadHouse false", "Left", Enums.Scene.House),
        };
        foreach ((string command, string trigger, Enums.Scene scene) in hops)
        {
            Enums.Scene left = Manager.GetScene();
            string button = command.Split(' ')[0];
            string seen = Play(command);
            // Right after the click only the click sound and the trigger are printed; the scene
            // loads within the next 1.5 s.
            Assert.Equal(new[] { "ClickSound plays Click at volume 0.6", button + " trigger " + trigger }, Lines(seen));
            Assert.False(Get<Button>(button).interactable);
            Assert.Contains("Scene " + scene + "Scene loaded", Play("wait 1.5"));
            Assert.Equal("Music" + scene, Get<AudioSource>("Music_Fade").clip.name);
            Assert.Equal("Ambience" + scene, Get<AudioSource>("Ambience_Fade").clip.name);
            Assert.Equal(scene, Manager.GetScene());
            Assert.Equal(left, Manager.GetPreviousScene());
        }
    }

    [Fact]
    public void TownAnimalLoadsItsMinigameASecondAfterItsSound()
    {
        // A rescued animal is left out of its town: the street shows Neko but not Inu.
        Manager.AddAnimal(Enums.Animals.Inu);
        Play("ApplicationManager LoadStreet", "wait 2.5");
        Assert.Null(GameObject.Find("Inu"));
        Assert.Contains("NekoSound plays Neko at volume 0.6", Play("Neko PressAnimal", "wait 0.9"));
        Assert.False(Get<Image>("Fade").enabled);
        Play("wait 0.2");
        // The fade begins between 0.9 and 1.1 s after the sound, and the minigame scene loads
        // within the following second.
        Assert.True(Get<Image>("Fade").enabled);
        Assert.Contains("Scene NekoScene loaded", Play("wait 1"));
        // GetScene still reports Street after the minigame scene has loaded.
        Assert.Equal(Enums.Scene.Street, Manager.GetScene());
    }

    [Fact]
    public void MinigameLeftAloneLosesTheAnimalWithSwirlsComingFaster()
    {
        Play("ApplicationManager LoadStreet", "wait 1.5", "Neko PressAnimal", "wait 2.1");
        List<int> swirlSteps = new List<int>();
        int halfStep = -1;
        // 150 single steps, 3 s; swirlSteps records each step at which the count of active swirls
        // grows, and halfStep the first step at which the level falls below half of 195 on the 255
        // scale.
        for (int step = 0; step < 150; step++)
        {
            Time.Run(0.02f);
            if (GameObject.all.Count(o => o.name == "Swirl" && o.activeInHierarchy) > swirlSteps.Count)
                swirlSteps.Add(step);
            if (halfStep < 0 && Get<Image>("HeartManager").color.r < 0.5f * 195 / 255)
                halfStep = step;
        }
        // Below half the level a swirl comes every 0.5 s instead of 2 s, so one is due at once.
        Assert.Equal(2, swirlSteps.Count);
        Assert.Equal(halfStep + 1, swirlSteps[0]);
        // 25 to 27 steps of 0.02 s is about 0.5 s.
        Assert.InRange(swirlSteps[1] - swirlSteps[0], 25, 27);
        RectTransform swirl = Get<RectTransform>("Swirl");
        float y = swirl.anchoredPosition.y;
        Time.Run(0.02f);
        Assert.True(swirl.anchoredPosition.y < y);

        string seen = Play("wait 1.5");
        foreach (string line in new[] { "Neko hidden", "HeartManager hidden", "GestureBox hidden", "SquishSound paused", "FailDialogue shown" })
            Assert.Contains(line, seen);
        // The background's red channel ends at 65 on the 255 scale, and the animal is not added to
        // the rescued list.
        Assert.Equal(65f / 255, Get<Image>("BG").color.r, 3);
        Assert.Empty(Manager.GetAnimals());

        // Only the ButtonBack inside the shown FailDialogue is active, so the command reaches it,
        // and the town loads with Neko still there.
        Assert.Contains("Scene StreetScene loaded", Play("ButtonBack LoadBack", "wait 1.5"));
        Assert.NotNull(GameObject.Find("Neko"));
    }

    [Fact]
    public void PettedAnimalIsCalmedByHeartsThatFloatUpFadeAndGo()
    {
        Manager.LoadInteractive(Enums.Animals.Hebi);
        Play("wait 2.2", "HeartManager SpawnHeart");
        RectTransform heart = Get<RectTransform>("Heart");
        Image heartImage = Get<Image>("Heart");
        float y = heart.anchoredPosition.y;
        float level = Get<Image>("HeartManager").color.r;
        Play("wait 1");
        // After 1 s the heart has risen and is about half faded, yet the level has not dropped; it
        // is lower by 4.2 s, after the heart has faded out and been removed at 4.1 s.
        Assert.True(heart.anchoredPosition.y > y);
        Assert.InRange(heartImage.color.a, 0.4f, 0.6f);
        Assert.Equal(level, Get<Image>("HeartManager").color.r);
        Play("wait 3.1");
        Assert.Equal(0, heartImage.color.a);
        Assert.Null(GameObject.Find("Heart"));
        Play("wait 0.1");
        Assert.True(Get<Image>("HeartManager").color.r < level);

        // The level before the last heart, compared to one decimal place, must be 254.5; the
        // success dialogue then shows within 1.1 s, the background turns white and Hebi is
        // recorded as rescued.
        Assert.Equal(254.5f, Calm(), 1);
        Assert.Contains("SuccessDialogue shown", Play("wait 1.1"));
        Assert.Equal(Color.white, Get<Image>("BG").color);
        Assert.Equal(new[] { Enums.Animals.Hebi }, Manager.GetAnimals());
    }

    [Fact]
    public void BackFromARescueLeavesTheAnimalOnlyInTheHouse()
    {
        Play("ApplicationManager LoadPark", "wait 1.5", "Usagi PressAnimal", "wait 3.2");
        Calm();
        Play("wait 1.1");
        Assert.Contains("Scene ParkScene loaded", Play("ButtonBack LoadBack", "wait 1.5"));
        // A rescued animal is gone from its town but appears in the house.
        Assert.Null(GameObject.Find("Usagi"));
        Assert.NotNull(GameObject.Find("Risu"));
        Play("ButtonHouse LoadHouse true", "wait 1.5");
        Assert.NotNull(GameObject.Find("Usagi"));
    }

    [Fact]
    public void CloudMovesRightAndWrapsPastTheCanvasEdge()
    {
        Play("ApplicationManager LoadCity", "wait 1.5");
        RectTransform cloud = Get<RectTransform>("Cloud");
        float x = cloud.anchoredPosition.x;
        bool wrapped = false;
        for (int step = 0; step < 2000 && !wrapped; step++)
        {
            Time.Run(0.02f);
            float next = cloud.anchoredPosition.x;
            wrapped = next < x;
            // Each step either moves right or wraps: a wrap starts beyond 1786 and lands at no
            // more than -1786 + 3, the 3 matching the cloud's MaxSpeed in Scenes.
            Assert.True(wrapped ? x > 1786 && next <= -1786 + 3 : next > x);
            x = next;
        }
        Assert.True(wrapped);
    }
}
