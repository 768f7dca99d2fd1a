using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Q ability: a 1.5 s slowdown, then a 10 s speed boost. The 50 s cooldown runs in parallel from
/// the key press.
/// </summary>
public class BloxyCola : MonoBehaviour
{
    // Variables to hold references to PlayerScript and UI elements
    public PlayerScript playerScript;
    public TextMeshProUGUI cooldownText;
    public GameObject StatusEffect; // The UI element showing the status effect
    public TextMeshProUGUI Timer; // The TextMeshProUGUI for the timer

    // Variables for tracking
    private bool isOnCooldown = false;
    private float cooldownTime = 50f;

    void Update()
    {
        // Not started while slateskin is true, so the speeds Slateskin set are not replaced during
        // its effect.
        if (Input.GetKeyDown(KeyCode.Q) && !isOnCooldown && playerScript.slateskin == false)
        {
            StartCoroutine(BloxyColaRoutine());
            // The cooldown starts together with the effect, so the 50 s include the 1.5 s wind-up
            // and the 10 s boost.
            StartCoroutine(CooldownDisplay());
        }
    }

    IEnumerator BloxyColaRoutine()
    {
        // StartCoroutine runs this up to the first yield at once, so the flag is set before the
        // next Update.
        isOnCooldown = true;

        // Temporary slowdown
        playerScript.walkSpeed = 5f;
        playerScript.runSpeed = 11f;

        // Wait for 1.5 seconds
        yield return new WaitForSeconds(1.5f);

        // Activate status effect
        StatusEffect.SetActive(true);

        // Boost player's walk and run speeds
        playerScript.walkSpeed = 16f;
        playerScript.runSpeed = 22f;

        // Start the timer countdown
        float timer = 10f;
        while (timer > 0)
        {
            int minutes = Mathf.FloorToInt(timer / 60);
            // Floor is used, so 9.4 s left shows "00:09" and the last partial second shows
            // "00:00".
            int seconds = Mathf.FloorToInt(timer % 60);
            Timer.text = string.Format("{0:00}:{1:00}", minutes, seconds);

            timer -= Time.deltaTime;
            yield return null;
        }

        // Hide the timer text
        Timer.text = "";

        // Disable status effect once the timer is over
        StatusEffect.SetActive(false);

        // Restore player's walkSpeed and runSpeed
        playerScript.walkSpeed = 10f;
        // Always writes 10 and 16, not the speeds that were in place before activation.
        playerScript.runSpeed = 16f;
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
        isOnCooldown = false;
    }
}
