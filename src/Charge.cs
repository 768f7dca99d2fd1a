using System.Collections;
using TMPro;
using UnityEngine;


/// <summary>
/// E drives the player forward each frame for up to 1.5 s, ending early once the hitbox touches an
/// NPC.
/// </summary>
public class Charge : MonoBehaviour
{
    public PlayerScript playerScript;
    public TextMeshProUGUI cooldownText;
    public AudioSource Scream;
    public GameObject ChargeHitbox;

    private float cooldownTime = 45f;  // Time in seconds for cooldown
    private bool isOnCooldown = false;
    private bool hitNPC = false;

    void Update()
    {
        // Trigger ability
        if (Input.GetKeyDown(KeyCode.E) && !isOnCooldown) // Chargeeeee
        {
            StartCoroutine(ChargeRoutine());
            StartCoroutine(CooldownDisplay());
        }
    }

    IEnumerator ChargeRoutine()
    {
        isOnCooldown = true;
        hitNPC = false;

        // Move the ChargeHitbox to y = 0
        Vector3 pos = ChargeHitbox.transform.position;
        // The hitbox is parked at y = -20 when idle and raised to 0 while charging. OnTriggerEnter
        // only counts NPC hits while y is 0.
        ChargeHitbox.transform.position = new Vector3(pos.x, 0, pos.z);

        Scream.Play();  // Play the "charge" sound

        float chargeDuration = 1.5f;
        float timer = 0f;

        // Ends on whichever comes first, the timeout or an NPC hit. hitNPC is cleared at the
        // start, so a hit from a previous charge cannot cut this one short.
        while (timer < chargeDuration && !hitNPC)
        {
            playerScript.ForceMoveForward(); // Move smoothly during charge
            timer += Time.deltaTime;
            yield return null;
        }

        // Move the ChargeHitbox back to y = -20
        pos = ChargeHitbox.transform.position;
        ChargeHitbox.transform.position = new Vector3(pos.x, -20, pos.z);

        Scream.Stop();  // Stop the "charge"
        playerScript.charging = false;
    }

    IEnumerator CooldownDisplay()
    {
        float remainingCooldown = cooldownTime;

        // Update the cooldown as time progresses
        while (remainingCooldown > 0)
        {
            cooldownText.text = Mathf.CeilToInt(remainingCooldown).ToString();
            remainingCooldown -= Time.deltaTime;
            yield return null;
        }

        cooldownText.text = ""; // Clear cooldown UI when done
        isOnCooldown = false; // Cooldown finished, allowing next use
    }

    // Handle collision detection to stop the charge when hitting an NPC
    private void OnTriggerEnter(Collider other)
    {
        // The y check ignores NPC contacts that happen while the hitbox is parked below the level.
        if (other.CompareTag("NPC") && ChargeHitbox.transform.position.y == 0)
        {
            hitNPC = true; // Stop charging if hit an NPC
        }
    }
}
