using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// E toggles a crouch lasting up to 10 s. The cooldown grows with crouch time: 35 s plus 1.5 s per
/// second crouched, capped at 50.
/// </summary>
public class Crouch : MonoBehaviour
{
    public AudioSource daggerSource; // Reference to the audio source playing the dagger sound
    public PlayerScript playerScript; // Reference to the PlayerScript for managing player movement
    public CameraScript cameraScript; // Reference to the CameraScript for adjusting the camera
    public AudioSource daggerAudioSource; // Audio source for the dagger
    public AudioSource crouch; // Audio source for crouching
    public AudioSource getUp; // Audio source for standing up
    public TextMeshProUGUI cooldownText;
    public GameObject StatusEffect; // The UI element showing the status effect
    public TextMeshProUGUI Timer; // The TextMeshProUGUI for the timer

    private bool isCrouching = false; // Track crouch state
    private bool isOnCooldown = false;
    private float crouchStartTime; // Track when the crouch started
    private float cooldownTime;

    void Update()
    {
        // isCrouching is already false during the cooldown, so skipping the dagger check below
        // changes nothing.
        if (isOnCooldown)
        {
            return; // Exit Update if the ability is on cooldown
        }

        // Toggle crouch state on key press
        if (Input.GetKeyDown(KeyCode.E) && cameraScript.offset.y != -2f && !daggerSource.isPlaying)
        {
            if (isCrouching)
            {
                StopCrouch(); // Stop crouching
            }
            else
            {
                StartCoroutine(CrouchRoutine());
            }
        }
        
        // Any dagger audio playing ends the crouch.
        if (isCrouching && daggerAudioSource.isPlaying)
        {
            StopCrouch();
        }
    }

    IEnumerator CrouchRoutine()
    {
        // Start crouching
        isCrouching = true;
        crouchStartTime = Time.time; // Record the start time of the crouch
        crouch.Play();
        StatusEffect.SetActive(true);

        // Adjust the camera Y offset
        Vector3 currentOffset = cameraScript.offset;
        currentOffset.y = -1f;
        cameraScript.offset = currentOffset;

        // Temporary slowdown
        playerScript.walkSpeed = 6f;
        playerScript.runSpeed = 12f;
        
        // Deactivate Baldi
        playerScript.inChalkEraser = true;

        // Start the timer countdown
        float timer = 10f;
        // The loop also exits when a key press has already called StopCrouch. The StopCrouch call
        // after the loop then returns at its guard.
        while (timer > 0 && isCrouching)
        {
            int minutes = Mathf.FloorToInt(timer / 60);
            int seconds = Mathf.FloorToInt(timer % 60);
            Timer.text = string.Format("{0:00}:{1:00}", minutes, seconds);

            float elapsedCrouchTime = Time.time - crouchStartTime;
            // Calculate cooldown dynamically during the crouch
            float minCooldown = 35f;
            float maxCooldown = 50f;
            float cooldownRange = maxCooldown - minCooldown;
            // Preview of the cooldown the crouch will cost. Example: 4 s crouched gives 35 + 15 ×
            // 0.4 = 41.
            float increasedCooldown = minCooldown + (cooldownRange * (elapsedCrouchTime / 10f));
            if (increasedCooldown > maxCooldown)
            {
                increasedCooldown = maxCooldown;
            }
            cooldownText.text = Mathf.CeilToInt(increasedCooldown).ToString();

            timer -= Time.deltaTime;
            yield return null;
        }

        // If the timer finishes naturally, automatically stop crouching
        StopCrouch();
    }

    void StopCrouch()
    {
        // Guards against a second getUp sound and a second cooldown when both the key press and
        // the loop end call this.
        if (!isCrouching) return; // Ensure StopCrouch is only run once
        getUp.Play();
        // Reset crouch state
        isCrouching = false;
        StatusEffect.SetActive(false);
        Timer.text = "";

        // Reset camera Y offset
        Vector3 currentOffset = cameraScript.offset;
        currentOffset.y = 1f;
        cameraScript.offset = currentOffset;

        // Restore player's walk and run speeds
        playerScript.walkSpeed = 10f;
        playerScript.runSpeed = 16f;
        
        // Reactivate Baldi
        playerScript.inChalkEraser = false;

        // Calculate cooldown dynamically
        float elapsedCrouchTime = Time.time - crouchStartTime;
        float minCooldown = 35f;
        float maxCooldown = 50f;
        float cooldownRange = maxCooldown - minCooldown;
        // Same formula as the preview, taken at the moment of stopping. A full 10 s crouch gives
        // 50.
        cooldownTime = minCooldown + (cooldownRange * (elapsedCrouchTime / 10f));
        if (cooldownTime > maxCooldown)
        {
            cooldownTime = maxCooldown;
        }

        // Start cooldown coroutine
        StartCoroutine(CooldownRoutine(cooldownTime));
    }

    IEnumerator CooldownRoutine(float cooldown)
    {
        // StartCoroutine runs this up to the first yield, so the flag is true before StopCrouch
        // returns.
        isOnCooldown = true;
        float remainingCooldown = cooldown;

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
