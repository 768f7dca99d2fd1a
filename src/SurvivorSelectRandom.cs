/*
 * Stores a random entry of survivorNames as the Survivor preference and saves. Random.Range with
 * an int upper bound excludes that bound, so the index stays valid.
 */
using UnityEngine;

public class SurvivorSelectRandom : MonoBehaviour
{
    public string[] survivorNames;

    public void ChangeSurvivor()
    {
        int rand = Random.Range(0, survivorNames.Length);
        PlayerPrefs.SetString("Survivor", survivorNames[rand]);
        PlayerPrefs.Save();
    }
}
