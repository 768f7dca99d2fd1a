using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using TMPro;

/// <summary>
/// E charges for 1 s at 6/12 speed. It then casts a radius-2, length-95 sphere from the screen
/// centre and freezes an NPC's agent for 3 s.
/// </summary>
public class PlasmaBeam : MonoBehaviour
{
    public PlayerScript playerScript; // Reference to player script
    public TextMeshProUGUI cooldownText;
    public AudioSource audioSource;
    public AudioClip beam;

    private float cooldownTime = 30f;
    private bool isOnCooldown;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && !isOnCooldown)
        {
            StartCoroutine(PlasmaBeamSequence());
        }
    }

    private IEnumerator PlasmaBeamSequence()
    {
        isOnCooldown = true;
        // Shows the full cooldown during the charge and freeze. Counting down only starts after
        // them.
        cooldownText.text = Mathf.CeilToInt(cooldownTime).ToString();
        audioSource.PlayOneShot(beam);
        // Reduce player's speed
        playerScript.walkSpeed = 6f;
        playerScript.runSpeed = 12f;

        // Wait for 1 second
        yield return new WaitForSeconds(1f);

        // Restore the player's original speed
        playerScript.walkSpeed = 10f; // Adjust according to your original speed
        playerScript.runSpeed = 16f;  // Adjust according to your original speed

        // Perform a spherecast in the direction the player is facing
        RaycastHit[] hits = Physics.SphereCastAll(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0)), 2f, 95f);

        foreach (var hit in hits)
        {
            if (hit.collider.CompareTag("NPC")) // Check if the hit object is an NPC
            {
                NavMeshAgent agent = hit.collider.GetComponent<NavMeshAgent>();

                // If the NPC has a NavMeshAgent, disable it for 3 seconds
                if (agent != null)
                {
                    agent.enabled = false; // Disable the agent
                    // The wait happens inside the loop and is followed by break, so only the first
                    // NPC hit that has an agent is frozen. The cooldown count is delayed by those
                    // 3 s.
                    yield return new WaitForSeconds(3f); // Wait for 3 seconds
                    agent.enabled = true; // Re-enable the agent
                    break;
                }
            }
        }

        float remainingCooldown = cooldownTime;
        while (remainingCooldown > 0)
        {
            remainingCooldown -= Time.deltaTime;
            cooldownText.text = Mathf.CeilToInt(remainingCooldown).ToString();
            yield return null;
        }

        cooldownText.text = "";
        isOnCooldown = false; // Allow ability to be used again
    }
}
