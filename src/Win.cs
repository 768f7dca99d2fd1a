/*
 * On load, reads the Survivor preference and stores 100 under that name plus "Progression". It
 * then shows the matching sprite's texture in rawImage and returns to the mainmenu scene after 3.5
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Win : MonoBehaviour
{
    public RawImage rawImage;
    public Sprite noob;
    public Sprite elliot;
    public Sprite shedletsky;
    public Sprite builderman;
    public Sprite chance;
    public Sprite dusekkar;
    public Sprite taph;
    public Sprite n7;
    public Sprite twotime;
    public Sprite guest1337;

    void Start()
    {
        string selected = PlayerPrefs.GetString("Survivor", "");

        // Set progression to 100% for the winning survivor
        if (!string.IsNullOrEmpty(selected))
        {
            // For example, "taph" becomes "taphProgression", the key ProgressCounter and
            // ProgressPrefs use. This write sets the value directly instead of only raising it,
            // and it isn't checked against that key list.
            string progKey = selected + "Progression";
            PlayerPrefs.SetInt(progKey, 100);
            PlayerPrefs.Save();
        }

        // An unknown name matches no case and leaves rawImage's texture unchanged, but the scene
        // change below still happens.
        switch (selected)
        {
            case "noob":
                rawImage.texture = noob.texture;
                break;
            case "elliot":
                rawImage.texture = elliot.texture;
                break;
            case "shedletsky":
                rawImage.texture = shedletsky.texture;
                break;
            case "builderman":
                rawImage.texture = builderman.texture;
                break;
            case "chance":
                rawImage.texture = chance.texture;
                break;
            case "dusekkar":
                rawImage.texture = dusekkar.texture;
                break;
            case "taph":
                rawImage.texture = taph.texture;
                break;
            case "guest":
                rawImage.texture = guest1337.texture;
                break;
            case "twotime":
                rawImage.texture = twotime.texture;
                break;
            case "007n7":
                rawImage.texture = n7.texture;
                break;
        }

        // Invoke finds LoadMainMenu by its string name, so renaming the method would silently stop
        // the return to the menu.
        Invoke("LoadMainMenu", 3.5f);
    }

    void LoadMainMenu()
    {
        SceneManager.LoadScene("mainmenu");
    }
}
