/*
 * Tests that loading the main menu keeps saved prefs and creates a progression key for each
 * survivor, and that the progress store clamps values to 0..100 and does nothing for keys it
 * doesn't know.
 */
using UnityEngine;
using Xunit;

public class PrefsTests : SceneTest
{
    [Fact]
    public void FirstRunSeedsDefaultsAndKeepsSavedValues()
    {
        Assert.Equal("", PlayerPrefs.GetString("Survivor", null));
        Assert.Equal(1f, PlayerPrefs.GetFloat("MusVolume"));

        PlayerPrefs.SetString("Survivor", "taph");
        PlayerPrefs.SetFloat("MusVolume", 0.3f);
        // Loading the menu again must leave the values saved above in place.
        Load("mainmenu");
        Assert.Equal("taph", PlayerPrefs.GetString("Survivor"));
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("MusVolume"), 4);
    }

    [Fact]
    public void ProgressStoreCreatesKeysClampsAndIgnoresUnknownKeys()
    {
        // Clears the prefs that the start-up in the constructor wrote, so this load begins with
        // only the guest key set.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("guestProgression", 40);
        Load("mainmenu");
        foreach (string survivor in Scenes.Survivors)
            Assert.Equal(survivor == "guest" ? 40 : 0, PlayerPrefs.GetInt(survivor + "Progression", -1));

        var store = Get<ProgressPrefs>();
        // 150 is stored as 100 and -5 as 0.
        store.SetProgress("noobProgression", 150);
        Assert.Equal(100, store.GetProgress("noobProgression"));
        store.SetProgress("noobProgression", -5);
        Assert.Equal(0, store.GetProgress("noobProgression"));
        store.SetProgress("bobProgression", 50);
        Assert.False(PlayerPrefs.HasKey("bobProgression"));
        // Even with the key written directly, the store still reads 0 for it.
        PlayerPrefs.SetInt("bobProgression", 50);
        Assert.Equal(0, store.GetProgress("bobProgression"));
    }
}
