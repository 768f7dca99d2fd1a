using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// R ability: plays a sound and sets inChalkEraser for 10 s. The 45 s cooldown is counted from the
/// key press.
/// </summary>
public class Ghostburger : MonoBehaviour
{
    public AudioSource burgerSound;
    public PlayerScript playerScript;
    public TextMeshProUGUI cooldownText;
    public GameObject StatusEffect; // The UI element showing the status effect
    public TextMeshProUGUI Timer;

    private bool isOnCooldown = false;
    private float cooldownTime = 45f;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R) && !isOnCooldown)
        {
            // The sound is inside the cooldown check, so it plays only when the ability actually
            // fires.
            burgerSound.Play();
            StartCoroutine(GhostburgerRoutine());
            StartCoroutine(CooldownDisplay());
        }
    }

    IEnumerator GhostburgerRoutine()
    {
        isOnCooldown = true;

        // Activate status effect
        StatusEffect.SetActive(true);

        // Deactivate Baldi
        playerScript.inChalkEraser = true;

        // Start the timer countdown
        // The 10 s effect ends well inside the 45 s cooldown, so two activations never overlap.
        float timer = 10f;
        while (timer > 0)
        {
            int minutes = Mathf.FloorToInt(timer / 60);
            int seconds = Mathf.FloorToInt(timer % 60);
            // Example: 3.7 s left shows "00:03".
            Timer.text = string.Format("{0:00}:{1:00}", minutes, seconds);

            timer -= Time.deltaTime;
            yield return null;
        }

        // Hide the timer text
        Timer.text = "";

        // Disable status effect once the timer is over
        StatusEffect.SetActive(false);
        
        // Reactivate Baldi
        playerScript.inChalkEraser = false;
    }

    IEnumerator CooldownDisplay()
    {
        float remainingCooldown = cooldownTime;

        // Show the cooldown timer until it's over
        while (remainingCooldown > 0)
        {
            // Update the display with the remaining cooldown time
            cooldownText.text = Mathf.CeilToInt(remainingCooldown).ToString();
            remainingCooldown -= Time.deltaTime;
            yield return null;
        }

        // Clear the UI and allow the ability to be used again
        cooldownText.text = "";
        // Cleared only after the full 45 s, not when the effect ends.
        isOnCooldown = false;
    }
}
