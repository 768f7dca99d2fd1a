/*
 * Stores survivorName as the Survivor preference and saves at once. ProgressCounter and Win read
 * that key.
 */
using UnityEngine;

public class SurvivorSelect : MonoBehaviour
{
    public string survivorName;
    public void ChangeSurvivor()
    {
        // Set the survivor immediately
        PlayerPrefs.SetString("Survivor", survivorName);
        PlayerPrefs.Save();
    }
}
