using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Q stab: after 0.3 s, every collider tagged NPC within 13 units is affected. Baldi gives stamina
/// and Oblation; every other NPC is slowed to 80 % for 12 s.
/// </summary>
public class Dagger : MonoBehaviour
{
    public CameraScript cameraScript;
    // Variables to hold references to PlayerScript and UI elements
    public PlayerScript playerScript;
    public TextMeshProUGUI cooldownText;
    public Transform playerTransform;
    public AudioSource audioSource;
    public AudioClip DaggerSound;
    public PlaytimeScript playtime; // Reference to PlaytimeScript
    public FirstPrizeScript firstPrizeScript;
    public BaldiScript baldiScript;
    public GameObject baldiObject;
    /// <summary>
    /// Read every frame by OblationScript. It rises 25 or 35 per Baldi stab, so four head-on stabs
    /// (100) or three others (105) reach 100.
    /// </summary>
    public int Oblation;

    private bool isOnCooldown = false;
    private float cooldownTime = 30f; // Cooldown specific to Dagger

    void Update()
    {
        // Refused while the camera offset y is −1 or −2, which Crouch and Tripwire set.
        if (Input.GetKeyDown(KeyCode.Q) && !isOnCooldown && cameraScript.offset.y != -2f && cameraScript.offset.y != -1f)
        {
            StartCoroutine(DaggerRoutine());
            StartCoroutine(CooldownDisplay());
        }
    }

    IEnumerator DaggerRoutine()
    {
        isOnCooldown = true;

        // Temporarily slowdown the player
        playerScript.walkSpeed = 5f;
        playerScript.runSpeed = 11f;

        // Nested coroutine, so the slowdown lasts 0.3 + 1.2 = 1.5 s.
        yield return HandleDaggerStab(0.3f);

        yield return new WaitForSeconds(1.2f);

        // Restore player's walk and run speeds
        playerScript.walkSpeed = 10f;
        playerScript.runSpeed = 16f;
    }

    // Added delay for stab effect
    IEnumerator HandleDaggerStab(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Find all NPCs in range
        Collider[] colliders = Physics.OverlapSphere(playerTransform.position, 13f);
        bool isPlaytimeHit = false; // Track if "Playtime" is hit
        bool isFirstPrizeHit = false;

        foreach (Collider collider in colliders)
        {
            if (collider.CompareTag("NPC"))
            {
                // Check if the NPC is "Playtime"
                if (collider.name == "Playtime")
                {
                    isPlaytimeHit = true; // Mark that "Playtime" is hit
                }
                else if (collider.name == "1st Prize")
                {
                    isFirstPrizeHit = true;
                }
                else if (collider.name == "Principal of the Thing")
                {
                    playerScript.ResetGuilt("stab", 4f);
                }
                else if (collider.name == "Baldi")
                {
                    // The direction is taken from baldiObject, not from the hit collider.
                    Vector3 directionToPlayer = (playerTransform.position - baldiObject.transform.position).normalized;

                    // Both dot products above 0.5 mean each faces the other within 60°. That
                    // head-on case gives the smaller reward and a 12 s slow instead of a 3.5 s
                    // stop.
                    if (Vector3.Dot(baldiObject.transform.forward, directionToPlayer) > 0.5f && Vector3.Dot(playerTransform.forward, -directionToPlayer) > 0.5f)
                    {
                        Oblation += 25;
                        playerScript.stamina += 10f;
                        StartCoroutine(SlowBaldi(12f));
                    }
                    else
                    {
                        // Disable NPC's NavMeshAgent
                        NavMeshAgent agent = collider.GetComponent<NavMeshAgent>();
                        if (agent != null)
                        {
                            agent.enabled = false;

                            // Start coroutine to re-enable after 3.5 seconds
                            StartCoroutine(ReenableAgentAfterDelay(agent, 3.5f));
                        }
                        Oblation += 35;
                        playerScript.stamina += 20f;
                    }
                }

                // Baldi is excluded here because the branch above already handled it.
                if (collider.name != "Baldi")
                {
                    NavMeshAgent agent = collider.GetComponent<NavMeshAgent>();
                    if (agent != null)
                    {
                        // Captured before scaling, so the reset writes back this value. Example: a
                        // speed of 10 runs at 8 for 12 s.
                        float originalSpeed = agent.speed;
                        agent.speed *= 0.8f;

                        // Start coroutine to reset speed after 12 seconds
                        StartCoroutine(ResetAgentSpeed(agent, originalSpeed, 12f));
                    }

                    // Check if the NPC is "1st Prize"
                    if (collider.name == "1st Prize")
                    {
                        // Reduce the movement speed of 1st Prize
                        float normalSpeed = firstPrizeScript.normSpeed;
                        // 1st Prize keeps its own speeds in its script, and these are scaled
                        // separately from its agent.
                        float runSpeed = firstPrizeScript.runSpeed;
                        firstPrizeScript.normSpeed *= 0.8f;
                        firstPrizeScript.runSpeed *= 0.8f;

                        // Start coroutine to reset speed after 12 seconds
                        StartCoroutine(ResetFirstPrizeSpeed(normalSpeed, runSpeed, 12f));
                    }
                }

                // Enable the blood effect
                Transform bloodTransform = collider.transform.Find("Blood");
                if (bloodTransform != null)
                {
                    StartCoroutine(EnableBloodTemporarily(bloodTransform.gameObject, 2f));
                }
            }
        }

        // Play the dagger sound
        audioSource.PlayOneShot(DaggerSound);

        // Handle "Playtime"-specific logic
        if (isPlaytimeHit)
        {
            // Runs once after the loop, however many Playtime colliders were hit.
            playtime.Disappoint(); // Trigger the disappoint mechanic
            playerScript.DeactivateJumpRope();
        }

        if (isFirstPrizeHit)
        {
            firstPrizeScript.GoCrazy();
        }
    }

    IEnumerator ReenableAgentAfterDelay(NavMeshAgent agent, float delay)
    {
        yield return new WaitForSeconds(delay);
        agent.enabled = true;
    }

    IEnumerator ResetAgentSpeed(NavMeshAgent agent, float originalSpeed, float delay)
    {
        yield return new WaitForSeconds(delay);
        agent.speed = originalSpeed;
    }

    IEnumerator ResetFirstPrizeSpeed(float normal, float run, float delay)
    {
        yield return new WaitForSeconds(delay);
        firstPrizeScript.normSpeed = normal;
        firstPrizeScript.runSpeed = run;
    }

    IEnumerator SlowBaldi(float duration)
    {
        float originalSpeed = baldiScript.speed;
        // Example: a speed of 10 drops to 8 for 12 s, then 10 is written back.
        baldiScript.speed *= 0.8f;
        yield return new WaitForSeconds(duration);
        baldiScript.speed = originalSpeed;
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
