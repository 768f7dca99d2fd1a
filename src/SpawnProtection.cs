using UnityEngine;
using TMPro;
using System.Collections;


/// <summary>
/// Q casts for 1 s at 6/12 speed, then sets slateskin for 3.5 s. The 30 s cooldown starts only
/// after that, so the key is locked for about 34.5 s.
/// </summary>
public class SpawnProtection : MonoBehaviour
{
    public PlayerScript playerScript;
    public TextMeshProUGUI cooldownText;
    public GameObject StatusEffect;
    public TextMeshProUGUI Timer;
    public AudioSource audioSource;
    public AudioClip cast;
    public AudioClip magic;
    public AudioClip breakk;

    private float cooldownTime = 30f;  // Time in seconds for cooldown
    private bool isOnCooldown = false;

    void Update()
    {
        // Trigger ability
        if (Input.GetKeyDown(KeyCode.Q) && !isOnCooldown)
        {
            StartCoroutine(ProtectionSequence());
        }
    }

    IEnumerator ProtectionSequence()
    {
        isOnCooldown = true;
        cooldownText.text = Mathf.CeilToInt(cooldownTime).ToString(); // Show cooldown immediately

        // Slow the player down to mimic charging
        playerScript.walkSpeed = 6f;
        playerScript.runSpeed = 12f;
        audioSource.PlayOneShot(cast);

        // Delay before activating protection
        yield return new WaitForSeconds(1f);
        playerScript.walkSpeed = 10f;
        playerScript.runSpeed = 16f;
        StatusEffect.SetActive(true);
        playerScript.slateskin = true;
        // The loop plays through the source's own clip so Stop can end it when the protection
        // ends.
        audioSource.clip = magic;
        audioSource.loop = true;
        audioSource.Play();

        // Start the visual effect timer (3.5 seconds)
        float timer = 3.5f;
        while (timer > 0)
        {
            // Format the timer text directly
            int minutes = Mathf.FloorToInt(timer / 60);
            int seconds = Mathf.FloorToInt(timer % 60);
            Timer.text = string.Format("{0:00}:{1:00}", minutes, seconds);

            timer -= Time.deltaTime;
            yield return null;
        }

        Timer.text = ""; // Clear the timer after 3.5 seconds
        StatusEffect.SetActive(false);
        playerScript.slateskin = false;
        audioSource.Stop();
        audioSource.loop = false;
        audioSource.clip = null;
        // Loop flag and clip are reset first, so the break sound and later one-shots do not
        // inherit the looping magic clip.
        audioSource.PlayOneShot(breakk);

        // Start cooldown timer after the protection ends
        float remainingCooldown = cooldownTime;
        while (remainingCooldown > 0)
        {
            remainingCooldown -= Time.deltaTime;
            cooldownText.text = Mathf.CeilToInt(remainingCooldown).ToString();
            yield return null;
        }

        cooldownText.text = ""; // Clear cooldown text
        isOnCooldown = false; // Cooldown finished, enable next use
    }
}
