using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// E ability: throws a tripmine from 5 units ahead of the camera and slows the player for 4 s. The
/// 40 s cooldown includes those 4 s.
/// </summary>
public class Subspace : MonoBehaviour
{
    public GameObject tripminePrefab; // The tripmine prefab to spawn
    public Transform playerCamera; // The player's camera
    public TextMeshProUGUI cooldownText; // UI for cooldown display
    public PlayerScript ps; // Reference to the PlayerScript for managing player movement

    private bool isOnCooldown = false; // Track cooldown state
    private float cooldownTime = 40f; // Cooldown time before the ability can be used again

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && !isOnCooldown)
        {
            // Set before spawning, so further presses are refused until HandleSpeedAndCooldown
            // clears it.
            isOnCooldown = true;

            // Spawn the tripmine in front of the player
            Vector3 spawnPosition = playerCamera.position + playerCamera.forward * 5f;
            GameObject tripmine = Instantiate(tripminePrefab, spawnPosition, Quaternion.identity);

            // Throw the tripmine (add force using Rigidbody)
            Rigidbody rb = tripmine.GetComponent<Rigidbody>();
            // The default ForceMode.Force acts over one physics step. With a 0.02 s step and a
            // mass of 1, the mine gains 25 units/s. The prefab must have a Rigidbody.
            rb.AddForce(playerCamera.forward * 1250f);

            // Start coroutine for speed change and cooldown
            StartCoroutine(HandleSpeedAndCooldown());
        }
    }

    IEnumerator HandleSpeedAndCooldown()
    {
        // Slow the player down for 4 seconds
        ps.walkSpeed = 5f;
        ps.runSpeed = 11f;
        float speedChangeDuration = 4f;
        float timer = 0f;

        // During the 4-second slowdown phase
        while (timer < speedChangeDuration)
        {
            timer += Time.deltaTime;
            // Shows the overall cooldown during the slowdown. At timer 1.2 it shows ceil(38.8) =
            // 39.
            cooldownText.text = Mathf.CeilToInt(cooldownTime - timer).ToString();
            yield return null;
        }

        // After 4 seconds, restore speed
        ps.walkSpeed = 10f;
        ps.runSpeed = 16f;

        // Now count down the remaining cooldown time (after the 4-second delay)
        float remainingCooldown = cooldownTime - speedChangeDuration;
        while (remainingCooldown > 0)
        {
            cooldownText.text = Mathf.CeilToInt(remainingCooldown).ToString();
            remainingCooldown -= Time.deltaTime;
            yield return null;
        }

        // Cooldown over, clear display and allow ability reuse
        cooldownText.text = "";
        isOnCooldown = false;
    }
}
