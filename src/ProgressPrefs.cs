/*
 * Manages the ten survivor progression keys in PlayerPrefs. On start, any missing key is created
 * at 0. SetProgress and GetProgress act only on keys listed in progressKeys.
 */
using UnityEngine;

public class ProgressPrefs : MonoBehaviour
{
    private string[] progressKeys = {
        "noobProgression",
        "elliotProgression",
        "shedletskyProgression",
        "buildermanProgression",
        "chanceProgression",
        "007n7Progression",
        "guestProgression",
        "taphProgression",
        "dusekkarProgression",
        "twotimeProgression"
    };

    private void Start()
    {
        // Initialize if keys do not exist
        foreach (string key in progressKeys)
        {
            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetInt(key, 0);
            }
        }
        PlayerPrefs.Save();
    }

    // Set progress value (0-100)
    public void SetProgress(string key, int percent)
    {
        // Input is clamped to 0–100 before the key check, so 140 is stored as 100.
        if (percent < 0) percent = 0;
        if (percent > 100) percent = 100;

        // An unknown key is ignored and nothing is written.
        if (System.Array.Exists(progressKeys, k => k == key))
        {
            PlayerPrefs.SetInt(key, percent);
            PlayerPrefs.Save();
        }
    }

    public int GetProgress(string key)
    {
        if (System.Array.Exists(progressKeys, k => k == key))
        {
            return PlayerPrefs.GetInt(key, 0);
        }
        // Unknown keys read as 0, the same as an unset known key.
        return 0;
    }
}
