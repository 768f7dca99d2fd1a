/*
 * Each frame stores the slider value divided by 10 as MusVolume, so a slider at 7 stores 0.7.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicVolume : MonoBehaviour
{
    public SliderCustom slider;
    void Update()

    {
        float volume = slider.value / 10f;

        PlayerPrefs.SetFloat("MusVolume", volume);
    }    


}
