using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Q ability: after 0.7 s, every collider tagged NPC within 13 units of the player has its
/// NavMeshAgent stopped for 3.5 s and shows blood for 2 s.
/// </summary>
public class Sword : MonoBehaviour
{
    // Variables to hold references to PlayerScript and UI elements
    public PlayerScript playerScript;
    public TextMeshProUGUI cooldownText;
    public Transform playerTransform;
    public AudioSource audioSource;
    public AudioClip sword;
    public AudioClip slash;
    public AudioClip hit;
    public AudioClip ohhh;
    public AudioClip sweepScream;
    public PlaytimeScript playtime; // Reference to PlaytimeScript
    public FirstPrizeScript firstPrizeScript;

    private bool isOnCooldown = false;
    private float cooldownTime = 40f; // Cooldown specific to Sword

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q) && !isOnCooldown)
        {
            // The wind-up sound plays on the key press. The slash and hit sounds play when the
            // swing lands.
            audioSource.PlayOneShot(sword);
            StartCoroutine(SwordRoutine());
            StartCoroutine(CooldownDisplay());
        }
    }

    IEnumerator SwordRoutine()
    {
        isOnCooldown = true;

        // Temporarily slowdown the player
        playerScript.walkSpeed = 5f;
        playerScript.runSpeed = 11f;

        // Yielding an IEnumerator runs it as a nested coroutine and waits for it. The slowdown
        // therefore lasts 0.7 + 0.85 + 1.5 = 3.05 s.
        yield return DisableNPCNavAgents(0.7f);

        yield return new WaitForSeconds(0.85f);

        // Wait for 1.5 seconds
        yield return new WaitForSeconds(1.5f);

        // Restore player's walk and run speeds
        playerScript.walkSpeed = 10f;
        playerScript.runSpeed = 16f;
    }

    IEnumerator DisableNPCNavAgents(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Find all NPCs in range
        Collider[] colliders = Physics.OverlapSphere(playerTransform.position, 13f);
        bool isAnyNPCHit = false; // Track if any NPC is hit
        bool isPlaytimeHit = false; // Track if "Playtime" is hit
        bool isFirstPrizeHit = false;

        foreach (Collider collider in colliders)
        {
            if (collider.CompareTag("NPC"))
            {
                isAnyNPCHit = true; // Mark that at least one NPC is hit
                
                // Check if the NPC is "Playtime"
                if (collider.name == "Playtime" && playtime != null)
                {
                    isPlaytimeHit = true; // Mark that "Playtime" is hit
                }
                else if (collider.name == "1st Prize" && firstPrizeScript != null)
                {
                    isFirstPrizeHit = true;
                }
                else if (collider.name == "Principal of the Thing")
                {
                    playerScript.ResetGuilt("stab", 4f);
                }
                else if (collider.name == "Baldi")
                {
                    audioSource.PlayOneShot(ohhh);
                }
                else if (collider.name == "Gotta Sweep")
                {
                    audioSource.PlayOneShot(sweepScream);
                }
                
                // Disable NPC's NavMeshAgent
                NavMeshAgent agent = collider.GetComponent<NavMeshAgent>();
                if (agent != null)
                {
                    agent.enabled = false;

                    // Start coroutine to re-enable after 3.5 seconds
                    StartCoroutine(ReenableAgentAfterDelay(agent, 3.5f));
                }
                
                // Enable the blood effect
                Transform bloodTransform = collider.transform.Find("Blood");
                if (bloodTransform != null)
                {
                    StartCoroutine(EnableBloodTemporarily(bloodTransform.gameObject, 2f));
                }
            }
        }

        // Play the slash sound, and the hit sound if any NPC is hit
        audioSource.PlayOneShot(slash);
        if (isAnyNPCHit)
        {
            audioSource.PlayOneShot(hit);
        }

        // Handle "Playtime"-specific logic
        if (isPlaytimeHit)
        {
            // Handled after the loop, so it runs once even if several Playtime colliders were hit.
            playtime.Disappoint(); // Trigger the disappoint mechanic
            playerScript.DeactivateJumpRope();
        }
        
        // Same once-only handling as Playtime.
        if (isFirstPrizeHit)
        {
            firstPrizeScript.GoCrazy();
        }
    }

    IEnumerator ReenableAgentAfterDelay(NavMeshAgent agent, float delay)
    {
        yield return new WaitForSeconds(delay);

        if (agent != null)
        {
            agent.enabled = true;
        }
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
    
    IEnumerator EnableBloodTemporarily(GameObject bloodObject, float duration)
    {
        bloodObject.SetActive(true); // Enable the blood effect
        yield return new WaitForSeconds(duration); // Wait for the specified duration
        bloodObject.SetActive(false); // Disable the blood effect
    }
}
