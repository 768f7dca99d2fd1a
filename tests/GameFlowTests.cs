/*
 * Checks game-wide flow: the music layer chosen from Baldi's distance and sight, the finale
 * countdown and lock-down, the best progress stored per survivor, and the win screen's image and
 * return to the menu.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GameFlowTests : SceneTest
{
    [Fact]
    public void MusicFollowsBaldisDistanceAndSight()
    {
        Run("play");
        AudioSource music = Find("Music").GetComponent<AudioSource>();
        Transform baldi = Find("Baldi").transform;
        // Moves Baldi to the given z, steps one frame, and returns the playing clip's name, or
        // null when the music is silent.
        string Playing(float distance)
        {
            baldi.position = new Vector3(0, 0, distance);
            Frame.Step();
            return music.isPlaying ? music.clip.name : null;
        }
        Assert.Equal("Layer3", Playing(10));
        Assert.Equal("Layer2", Playing(40));
        Assert.Equal("Layer1", Playing(80));
        Assert.Null(Playing(150));
        Assert.Null(music.clip);
        Get<BaldiScript>().seesPlayer = true;
        Assert.Equal("ChaseLayer", Playing(150));
        Frame.Step();
        Assert.True(music.loop);
    }

    [Fact]
    public void FinaleCountsDownThenLocksTheDoors()
    {
        Run("play");
        Assert.Contains("sounds: Finale\n", Run("notebooks 7"));
        TextMeshProUGUI timer = Find("Finale Timer").GetComponent<TextMeshProUGUI>();
        Assert.Equal("02:37", timer.text);
        // The timer starts at 02:37, or 157 s. After 127.9 s it is still black, then it flashes
        // black and red, and 30 s later, past 157, it shows TIME IS UP.
        Frame.Run(127.9f);
        Assert.Equal(Color.black, timer.color);
        var colours = Enumerable.Range(0, 90).Select(_ => { Frame.Step(); return timer.color; }).Distinct().ToList();
        Assert.Equal(new[] { Color.black, Color.red }, colours);
        Frame.Run(30);
        Assert.Equal(("TIME IS UP", Color.red), (timer.text, timer.color));
        Assert.Empty(AudioSource.heard);
        Assert.Equal(0.15f, Get<BaldiScript>().baldiWait);
        Assert.Equal(2, Get<GameControllerScript>().notebooks);
        Assert.All(Object.FindObjectsOfType<SwingingDoorScript>(), door =>
        {
            Assert.True(door.lockTime > 9990);
            Assert.True(door.GetComponent<BoxCollider>().enabled);
        });
    }

    [Fact]
    public void GameKeepsTheSurvivorsBestProgress()
    {
        // Seven notebooks and two exits record 75 for chance. A further notebook keeps 75 and
        // leaves the other survivors' values as they were.
        PlayerPrefs.SetInt("noobProgression", 30);
        Run("chance", "play", "notebooks 7", "exits 2");
        Assert.Equal(75, PlayerPrefs.GetInt("chanceProgression"));
        Run("notebooks 1");
        Assert.Equal(75, PlayerPrefs.GetInt("chanceProgression"));
        Assert.Equal(30, PlayerPrefs.GetInt("noobProgression"));
        Assert.Equal(0, PlayerPrefs.GetInt("taphProgression"));
    }

    [Fact]
    public void WinScreenShowsTheSurvivorThenReturnsToTheMenu()
    {
        Run("taph", "play", "win");
        RawImage image = Get<RawImage>();
        Assert.Equal(("taph", 100), (image.texture.name, PlayerPrefs.GetInt("taphProgression")));
        Run("wait 3.5");
        Frame.Step();
        Assert.Equal("mainmenu", SceneManager.activeScene);

        // An unknown survivor name shows the blank image.
        PlayerPrefs.SetString("Survivor", "bob");
        Run("play", "win");
        Assert.Equal("blank", Get<RawImage>().texture.name);
    }
}
