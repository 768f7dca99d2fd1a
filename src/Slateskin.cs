using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// E ability: slows the player and sets slateskin for 6 s. The 55 s cooldown is counted from the
/// key press.
/// </summary>
public class Slateskin : MonoBehaviour
{
    public PlayerScript playerScript;
    public TextMeshProUGUI cooldownText;
    public GameObject StatusEffect; // The UI element showing the status effect
    public TextMeshProUGUI Timer; // The TextMeshProUGUI for the timer

    private bool isOnCooldown = false;
    private float cooldownTime = 55f;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && !isOnCooldown)
        {
            // A walkSpeed of 5 is the wind-up speed the other abilities assign, so Slateskin is
            // not started over them. The exact float match works because those speeds are assigned
            // as literals.
            if (playerScript.walkSpeed == 5f || playerScript.walkSpeed == 25f)
            {
                // Returning here leaves isOnCooldown false, so the next press can try again.
                return;
            }
            StartCoroutine(SlateskinRoutine());
            StartCoroutine(CooldownDisplay());
        }
    }

    IEnumerator SlateskinRoutine()
    {
        isOnCooldown = true;

        // Activate status effect
        StatusEffect.SetActive(true);

        // Temporary slowdown
        playerScript.walkSpeed = 6f;
        playerScript.runSpeed = 12f;

        // Activate slateskin
        playerScript.slateskin = true;

        // Start the timer countdown
        // 6 s effect. The timer shows "00:05" right after activation because floor is used.
        float timer = 6f;
        while (timer > 0)
        {
            int minutes = Mathf.FloorToInt(timer / 60);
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
        // Speeds are restored before slateskin is cleared. BloxyCola stays blocked until the flag
        // drops.
        playerScript.runSpeed = 16f;

        // Deactivate slateskin
        playerScript.slateskin = false;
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
