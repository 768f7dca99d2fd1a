using UnityEngine;

public class SurvivorPref : MonoBehaviour
{
    /// <summary>
    /// Seeds defaults only when a key is missing. The volume default of 1 matches the
    /// MusicVolumeScript fallback.
    /// </summary>
    void Start()
    {
        // If no survivor is chosen yet, set an empty string by default
        if (!PlayerPrefs.HasKey("Survivor"))
        {
            PlayerPrefs.SetString("Survivor", "");
            PlayerPrefs.Save();
        }

        if (!PlayerPrefs.HasKey("MusVolume"))
        {
            PlayerPrefs.SetFloat("MusVolume", 1f);
            PlayerPrefs.Save();
        }
    }
}
