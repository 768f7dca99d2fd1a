using System.Collections;
using UnityEngine;
using TMPro;


/// <summary>
/// E sets speeds to 32/38 for 3 s, then restores 10/16.
/// </summary>
public class Rush : MonoBehaviour
{
    public PlayerScript playerScript;
    public TextMeshProUGUI cooldownText;
    public GameObject StatusEffect;
    public TextMeshProUGUI Timer;

    private float cooldownTime = 30f;  // Time in seconds for cooldown
    private bool isOnCooldown = false;

    void Update() // Rush :wilted_rose:
    {
        if (Input.GetKeyDown(KeyCode.E) && !isOnCooldown)
        {
            // Both coroutines start together, so the 30 s cooldown includes the dash and has about
            // 27 s left when it ends.
            StartCoroutine(RushRoutine());
            StartCoroutine(CooldownDisplay());
        }
    }

    IEnumerator RushRoutine() // ROOBY ROO!
    {
        isOnCooldown = true;
        StatusEffect.SetActive(true);
        playerScript.walkSpeed = 32f;
        playerScript.runSpeed = 38f;

        // 3-second timer (MM:SS format)
        float timer = 3f;
        while (timer > 0)
        {
            // Convert total seconds to MM:SS format
            int minutes = Mathf.FloorToInt(timer / 60);
            int seconds = Mathf.FloorToInt(timer % 60);

            // Set the timer text in MM:SS format
            Timer.text = string.Format("{0:00}:{1:00}", minutes, seconds);

            timer -= Time.deltaTime;
            yield return null;
        }

        Timer.text = "";  // Clear timer text after 3 seconds
        StatusEffect.SetActive(false);
        playerScript.walkSpeed = 10f;
        playerScript.runSpeed = 16f;
    }

    IEnumerator CooldownDisplay() // FAINT! I mean cooldown
    {
        float remainingCooldown = cooldownTime;

        // Update the cooldown as time progresses
        while (remainingCooldown > 0)
        {
            cooldownText.text = Mathf.CeilToInt(remainingCooldown).ToString();
            remainingCooldown -= Time.deltaTime;  // Decrease the cooldown
            yield return null; // Continue the loop with each frame
        }

        cooldownText.text = ""; // Clear cooldown text
        isOnCooldown = false; // Cooldown finished, enabling next use
    }
}
