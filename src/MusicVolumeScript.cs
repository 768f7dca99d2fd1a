/*
 * Reads MusVolume each frame (1 if unset) and applies it to audioSource only when it differs from
 * the last applied value. That value starts at -1, so the first frame applies the stored volume.
 */
using UnityEngine;

public class MusicVolumeScript : MonoBehaviour
{
    public AudioSource audioSource;
    private float lastVolume = -1f;

    void Update()
    {
        float volume = PlayerPrefs.GetFloat("MusVolume", 1f);

        if (!Mathf.Approximately(volume, lastVolume))
        {
            audioSource.volume = volume;
            lastVolume = volume;
        }
    }
}
