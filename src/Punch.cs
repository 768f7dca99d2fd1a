using UnityEngine;
using System.Collections;
using TMPro;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// R spends the counter-punch armed by a successful Block. After a 0.8 s windup standing still,
/// every NPC collider within 13 units has its agent stopped for 2 s.
/// </summary>
public class Punch : MonoBehaviour
{
    public PlayerScript playerScript;
    public TextMeshProUGUI cooldownText;
    public Transform playerTransform;
    public Block blockScript;
    public Image punchImage;
    public AudioSource audioSource;
    public AudioClip windupSound;
    public AudioClip punchSound;
    public AudioClip ohhh;
    public AudioClip sweepScream;
    public PlaytimeScript playtime;
    public FirstPrizeScript firstPrizeScript;

    /// <summary>
    /// The short cooldown matters little, because Punch only becomes true again through another
    /// successful block.
    /// </summary>
    private float cooldownTime = 3f;
    private bool isOnCooldown = false;

    void Update() // Wait, he says "IVE BEEN"?! That implies he's still there.
    {
        // Handle the punch image visibility based on block state
        if (blockScript.Punch)
        {
            punchImage.color = Color.white; // Set image to white if punch is available
        }
        else
        {
            punchImage.color = Color.black; // Set image to black if punch is unavailable
        }

        // Handle key press for punch
        if (Input.GetKeyDown(KeyCode.R) && !isOnCooldown && blockScript.Punch)
        {
            StartCoroutine(PunchRoutine());
            StartCoroutine(CooldownDisplay());
        }
    }

    IEnumerator PunchRoutine()
    {
        isOnCooldown = true;
        // Cleared before the windup, so the key cannot fire a second punch during it.
        blockScript.Punch = false;
        audioSource.PlayOneShot(windupSound);
        // Reduce player speed considerably
        playerScript.walkSpeed = 0f;
        playerScript.runSpeed = 0f;

        yield return new WaitForSeconds(0.8f); // Wind up the punch sound

        // Perform the punch effect only if an NPC is within 13 units
        bool punchHit = false;
        Collider[] colliders = Physics.OverlapSphere(playerTransform.position, 13f);

        // OverlapSphere can return several colliders per NPC. These flags make the Playtime and
        // 1st Prize actions run once after the loop.
        bool isPlaytime = false;
        bool isFirstPrize = false;

        foreach (var collider in colliders)
        {
            if (collider.CompareTag("NPC")) // Check if NPC is within range
            {
                punchHit = true;

                // Check for specific NPCs
                if (collider.name == "Playtime" && playtime != null)
                {
                    isPlaytime = true;
                }
                else if (collider.name == "1st Prize" && firstPrizeScript != null)
                {
                    isFirstPrize = true;
                }
                else if (collider.name == "Principal of the Thing")
                {
                    playerScript.ResetGuilt("bully", 4);
                }
                else if (collider.name == "Baldi")
                {
                    audioSource.PlayOneShot(ohhh);
                }
                else if (collider.name == "Gotta Sweep")
                {
                    audioSource.PlayOneShot(sweepScream);
                }

                // Disable the NPC's NavMeshAgent for 2 seconds
                NavMeshAgent agent = collider.GetComponent<NavMeshAgent>();
                if (agent != null)
                {
                    agent.enabled = false;
                    StartCoroutine(ReenableAgentAfterDelay(agent, 2f));
                }
            }
        }

        // If an NPC was hit, play the punch sound
        if (punchHit)
        {
            // Played once after the loop however many NPCs were caught. A miss plays only the
            // windup.
            audioSource.PlayOneShot(punchSound);
        }

        // Execute actions for playtime and first prize
        if (isPlaytime)
        {
            playtime.Disappoint();
            playerScript.DeactivateJumpRope();
        }

        if (isFirstPrize)
        {
            firstPrizeScript.GoCrazy();
        }

        // Restore player speed after the punch
        playerScript.walkSpeed = 10f;
        playerScript.runSpeed = 16f;
    }

    IEnumerator ReenableAgentAfterDelay(NavMeshAgent agent, float delay)
    {
        yield return new WaitForSeconds(delay);
        // Unity's null check also covers an NPC destroyed during the stun.
        if (agent != null)
        {
            agent.enabled = true; // Re-enable the agent after the delay
        }
    }

    IEnumerator CooldownDisplay()
    {
        float remainingCooldown = cooldownTime;

        // Update the cooldown as time progresses
        while (remainingCooldown > 0)
        {
            cooldownText.text = Mathf.CeilToInt(remainingCooldown).ToString();
            remainingCooldown -= Time.deltaTime; // Decrease the cooldown
            yield return null; // Continue the loop
        }

        cooldownText.text = ""; // Clear cooldown text
        isOnCooldown = false;
    }
}
