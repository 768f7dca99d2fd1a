using System.Collections;
using UnityEngine;
using TMPro;


/// <summary>
/// Q opens a 1 s block window at 2/3.2 speed with slateskin. Touching Baldi in that window arms
/// Punch and grants a 3 s boost at 16/22.
/// </summary>
public class Block : MonoBehaviour
{
    public PlayerScript playerScript;
    public TextMeshProUGUI cooldownText;
    public GameObject Player;
    public GameObject Baldi;
    public AudioSource BlockSound;
    public GameObject StatusEffect;
    public TextMeshProUGUI Timer;

    private float cooldownTime = 45f;  // Time in seconds for cooldown
    private bool isOnCooldown = false;
    private bool isBlocking = false;
    private bool hasBlocked = false;
    public bool Punch = false;

    void Update()
    {
        // If Q is pressed and not on cooldown, start the block
        if (Input.GetKeyDown(KeyCode.Q) && !isOnCooldown) //If block is pressed
        {
            StartCoroutine(BlockRoutine()); // Trigger block ability
            StartCoroutine(CooldownDisplay()); // Begin cooldown countdown
        }

        // If the player is blocking and collides with "Baldi", trigger blocking
        if (isBlocking && !hasBlocked) // If player is allowing action for baldi to make contact and they're actually colliding
        {
            // Collider bounds are compared every frame instead of using collision events.
            // hasBlocked limits this to one success per window.
            if (Player.GetComponent<Collider>().bounds.Intersects(Baldi.GetComponent<Collider>().bounds))
            {
                BlockSound.Play();  // Play the sound when blocking is successful
                hasBlocked = true;
            }
        }
    }

    IEnumerator BlockRoutine()
    {
        isOnCooldown = true;
        isBlocking = true;
        hasBlocked = false;
        // Any unused punch is lost when a new block starts.
        Punch = false;

        // Slow the player down to 1/5 speed
        playerScript.walkSpeed = 2f; // 1/5 of normal walk speed
        playerScript.runSpeed = 3.2f; // 1/5 of normal run speed
        playerScript.slateskin = true;

        // Block window lasts 1 second
        yield return new WaitForSeconds(1f);

        // After 1s, block stops
        isBlocking = false;

        if (hasBlocked) // If players' collided successfully, execute "punch"
        {
            // Punch stays true after the boost ends until Punch spends it or the next block clears
            // it.
            Punch = true;
            StatusEffect.SetActive(true);

            // 3-second timer (SS format)
            float timer = 3f;

            // Increase player's speed
            playerScript.walkSpeed = 16f;
            playerScript.runSpeed = 22f;

            while (timer > 0)
            {
                // Convert total seconds to SS format
                int seconds = Mathf.FloorToInt(timer % 60);

                // Set the timer text in SS format
                Timer.text = string.Format("00:{0:00}", seconds);

                timer -= Time.deltaTime;
                yield return null;
            }

            Timer.text = "";  // Clear timer text after 3 seconds
            StatusEffect.SetActive(false);
        }

        // Restore player's speed after the block/punch sequence
        playerScript.walkSpeed = 10f;
        // Reached on both the miss and the punch path, so slateskin always ends with the routine.
        playerScript.runSpeed = 16f;
        playerScript.slateskin = false;
    }

    IEnumerator CooldownDisplay()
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
