/*
 * Each frame, computes this run's progress as the average of notebooks over maxNotebooks and
 * exitsReached over 4. It raises the stored progression of the survivor named in the Survivor
 * preference only if the new value is higher. PlayerPrefs are saved every frame.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ProgressCounter : MonoBehaviour
{
    [SerializeField] private GameControllerScript gameController;

    void Update()
    {
        string selected = PlayerPrefs.GetString("Survivor", "");
        int notebooks = gameController.notebooks;
        int maxNotebooks = gameController.maxNotebooks;
        int exits = gameController.exitsReached;

        // Calculate percentages
        float notebookPercent = maxNotebooks > 0 ? (float)notebooks / maxNotebooks : 0f;
        // Exits are clamped to 1, so extra exits add nothing past 100% for this half. Example: 4
        // of 10 notebooks and 2 exits give (0.4 + 0.5) / 2 = 0.45, stored as 45.
        float exitPercent = Mathf.Clamp01(exits / 4f); // 4 exits required

        // Average both for combined progression (as integer %)
        int combinedProgress = Mathf.RoundToInt(((notebookPercent + exitPercent) / 2f) * 100f);

        // Update PlayerPrefs only for the selected survivor
        UpdateProgress("noobProgression", selected == "noob" ? combinedProgress : 0);
        // Every non-selected key receives 0, which can't beat a stored value of 0 or more, so in
        // practice only the selected survivor's key changes. An empty or unknown selection changes
        // nothing.
        UpdateProgress("elliotProgression", selected == "elliot" ? combinedProgress : 0);
        UpdateProgress("shedletskyProgression", selected == "shedletsky" ? combinedProgress : 0);
        UpdateProgress("buildermanProgression", selected == "builderman" ? combinedProgress : 0);
        UpdateProgress("chanceProgression", selected == "chance" ? combinedProgress : 0);
        UpdateProgress("007n7Progression", selected == "007n7" ? combinedProgress : 0);
        UpdateProgress("guestProgression", selected == "guest" ? combinedProgress : 0);
        UpdateProgress("taphProgression", selected == "taph" ? combinedProgress : 0);
        UpdateProgress("dusekkarProgression", selected == "dusekkar" ? combinedProgress : 0);
        UpdateProgress("twotimeProgression", selected == "twotime" ? combinedProgress : 0);

        PlayerPrefs.Save();
    }

    void UpdateProgress(string key, int newValue)
    {
        // Only raises the value: a later, less advanced run leaves the best result stored.
        int currentValue = PlayerPrefs.GetInt(key, 0);
        if (newValue > currentValue)
        {
            PlayerPrefs.SetInt(key, newValue);
        }
    }
}
