using System;
using System.IO;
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

    private string Play(params string[] lines)
    {
        output.GetStringBuilder().Clear();
        foreach (string line in lines)
            Program.Command(line);
        return output.ToString();
    }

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
        Assert.All(GameObject.FindGameObjectsWithTag("Sound"), s => Assert.Equal(volume, s.GetComponent<AudioSource>().volume));
    }

    [Fact]
    public void StartFadesInAtTheMenuWithTheInitialVolumes()
    {
        Assert.Equal(Enums.GameState.Intro, Manager.GetState());
        Assert.Equal(Enums.Scene.Menu, Manager.GetScene());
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
        Assert.Equal("", Play("ButtonStart StartGame"));

        Assert.Contains("Scene HouseScene", Play("wait 3"));
        Assert.Equal(Enums.Scene.House, Manager.GetScene());
        Assert.Equal("MusicHouse", Get<AudioSource>("Music_Fade").clip.name);
        Assert.Equal("AmbienceHouse", Get<AudioSource>("Ambience_Fade").clip.name);
    }

    [Theory]
    [InlineData("Settings", "ButtonSettings", "Right")]
    [InlineData("Credits", "ButtonCredits", "Left")]
    public void PanelShowsAfterHalfASecondAndHidesAgain(string panel, string button, string trigger)
    {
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
        Console.SetIn(new StringReader("ButtonQuit Quit\nwait 1\n"));
        Program.Main();
        Assert.EndsWith("ClickSound plays Click at volume 0.6\nGame quits\n", output.ToString().Replace("\r", ""));
    }

    [Fact]
    public void MenuLoadedAgainKeepsOneManagerWithItsState()
    {
        string seen = Play("ApplicationManager Advance", "ApplicationManager SetVolume 0.2", "ApplicationManager LoadBack", "wait 3");
        Assert.Contains("Scene MenuScene loaded", seen);
        Assert.Single(GameObject.FindGameObjectsWithTag("Manager"));
        Assert.Equal(Enums.GameState.MainLoop, Manager.GetState());
        Assert.Equal(0.2f, Manager.GetVolume());
        Assert.Contains("Canvas_Start trigger StartGame", Play("ButtonStart StartGame"));
    }
}
