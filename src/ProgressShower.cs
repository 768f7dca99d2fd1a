/*
 * Shows the percentage stored under playerPrefKey in this object's TMP_Text, on start and again
 * whenever UpdateProgressText is called.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ProgressShower : MonoBehaviour
{
    // Change these to your PlayerPrefs keys:
    // Options: "noobProgression", "elliotProgression", "shedletskyProgression",
    // "buildermanProgression", "chanceProgression", "007n7Progression",
    // "guestProgression", "taphProgression", "dusekkarProgression",
    // "twotimeProgression"
    [SerializeField] private string playerPrefKey;

    private TMP_Text progressText;

    void Awake()
    {
        // Cached in Awake so it exists before Start calls UpdateProgressText.
        progressText = GetComponent<TMP_Text>();
    }

    void Start()
    {
        UpdateProgressText();
    }

    public void UpdateProgressText()
    {
        int progressPercent = PlayerPrefs.GetInt(playerPrefKey, 0);

        progressText.text = progressPercent.ToString() + "%";
        // Color runs from red to yellow over 0–50 and from yellow to green over 50–100. Example:
        // 75 gives the halfway blend of yellow and green.
        progressText.color = progressPercent <= 50 
            ? Color.Lerp(Color.red, Color.yellow, progressPercent / 50f) 
            : Color.Lerp(Color.yellow, Color.green, (progressPercent - 50) / 50f);
    }
}
