/*
 * Checks the main menu: the survivor choice stored in PlayerPrefs, progress texts coloured by
 * percentage, the music volume slider, the head sprite, the help file, and the game's ability
 * panel for the chosen survivor.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : SceneTest
{
    [Fact]
    public void SelectButtonsStoreTheSurvivor()
    {
        Run("twotime");
        Assert.Equal("twotime", PlayerPrefs.GetString("Survivor"));
        Run("random");
        Assert.Contains(PlayerPrefs.GetString("Survivor"), Scenes.Survivors);
    }

    [Fact]
    public void ProgressTextsAreColouredFromRedThroughYellowToGreen()
    {
        PlayerPrefs.SetInt("guestProgression", 25);
        PlayerPrefs.SetInt("taphProgression", 100);
        Load("mainmenu");
        Color Shown(string survivor, string text)
        {
            var shower = Find(survivor + " Progress").GetComponent<TMP_Text>();
            Assert.Equal(text, shower.text);
            return shower.color;
        }
        Color quarter = Shown("guest", "25%"), none = Shown("noob", "0%"), full = Shown("taph", "100%");
        // Colour runs from red at 0% through yellow to green at 100%; for example, 25% gives (1,
        // 0.46, 0.008).
        Assert.Equal((1f, 0.46f, 0.008f), (quarter.r, quarter.g, quarter.b));
        Assert.Equal((1f, 0f, 0f), (none.r, none.g, none.b));
        Assert.Equal((0f, 1f, 0f), (full.r, full.g, full.b));
    }

    [Fact]
    public void VolumeSliderSetsTheGameMusicVolume()
    {
        Run("volume 4");
        // Volume 4 is stored as 0.4, and the game's music plays at that volume.
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("MusVolume"), 5);
        Run("play");
        AudioSource music = Find("Music").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal(0.4f, music.volume, 5);
    }

    [Fact]
    public void HeadShowsOneOfItsSprites()
    {
        Sprite shown = Find("Head").GetComponent<Image>().sprite;
        Assert.Contains(shown, Get<HeadRandomizer>().sprites);
    }

    [Fact]
    public void HelpButtonStartsTheHelpFile()
    {
        string help = Path.Combine(Application.dataPath, "..", "How To Play!.txt");
        var errors = new StringWriter();
        TextWriter console = Console.Error;
        // Standard error is captured so the process message can be read, and it is restored in
        // finally so that a failing run leaves it as it was.
        Console.SetError(errors);
        try { Run("help"); }
        finally { Console.SetError(console); }
        // Process.Start on Linux tries to run the file, and .NET's message names it.
        Assert.Contains($"start process '{help}'", errors.ToString());
        Assert.StartsWith("HOW TO PLAY", File.ReadAllText(help));
    }

    [Fact]
    public void OnlyTheChosenSurvivorsPanelShows()
    {
        string[] Panels() => Object.FindObjectsOfType<Transform>().Where(t => t.name.EndsWith(" Abilities")).Select(t => t.name).ToArray();
        Run("play");
        // Playing straight from the menu shows no panel; storing guest and reloading shows only
        // guest's.
        Assert.Empty(Panels());
        PlayerPrefs.SetString("Survivor", "guest");
        Load("game");
        Assert.Equal(new[] { "guest Abilities" }, Panels());
    }
}
