/*
 * Hides each survivor's ability panel, then reads the "Survivor" string from PlayerPrefs and
 * re-enables only the panel whose key matches it exactly. Matching is case-sensitive, and an unset
 * key or any other value leaves all ten panels hidden.
 */
using UnityEngine;

public class ShowAbilities : MonoBehaviour
{
    // References to ability UI GameObjects
    public GameObject noobAbilities;
    public GameObject elliotAbilities;
    public GameObject shedletskyAbilities;
    public GameObject buildermanAbilities;
    public GameObject double_o_sevenAbilities;
    public GameObject guestAbilites;
    public GameObject taphAbilites;
    public GameObject dusekkarAbilites;
    public GameObject twotimeAbilities;
    public GameObject chanceAbilities;

    /// <summary>
    /// Every panel is turned off before the lookup, so exactly one panel (or none) stays active
    /// even if several were left enabled in the scene; Awake runs before the first frame, so no
    /// wrong panel is drawn.
    /// </summary>
    private void Awake()
    {
        // Disable all ability elements by default
        noobAbilities.SetActive(false);
        elliotAbilities.SetActive(false);
        shedletskyAbilities.SetActive(false);
        buildermanAbilities.SetActive(false);
        double_o_sevenAbilities.SetActive(false);
        guestAbilites.SetActive(false);
        taphAbilites.SetActive(false);
        dusekkarAbilites.SetActive(false);
        twotimeAbilities.SetActive(false);
        chanceAbilities.SetActive(false);

        // Retrieve the selected character from PlayerPrefs
        string selectedCharacter = PlayerPrefs.GetString("Survivor");

        // Enable the corresponding UI element based on the selected character
        if (selectedCharacter == "noob")
        {
            noobAbilities.SetActive(true);
        }
        else if (selectedCharacter == "elliot")
        {
            elliotAbilities.SetActive(true);
        }
        else if (selectedCharacter == "shedletsky")
        {
            shedletskyAbilities.SetActive(true);
        }
        else if (selectedCharacter == "builderman")
        {
            buildermanAbilities.SetActive(true);
        }
        else if (selectedCharacter == "007n7")
        {
            // The stored key here is "007n7", which turns on the double_o_sevenAbilities panel.
            double_o_sevenAbilities.SetActive(true);
        }
        else if (selectedCharacter == "guest")
        {
            guestAbilites.SetActive(true);
        }
        else if (selectedCharacter == "taph")
        {
            taphAbilites.SetActive(true);
        }
        else if (selectedCharacter == "dusekkar")
        {
            dusekkarAbilites.SetActive(true);
        }
        else if (selectedCharacter == "twotime")
        {
            twotimeAbilities.SetActive(true);
        }
        else if (selectedCharacter == "chance")
        {
            // No else follows, so an unrecognised key shows no panel.
            chanceAbilities.SetActive(true);
        }
    }
}
