using UnityEngine;
using System.Collections;
using TMPro;


/// <summary>
/// Q spawns one pizzaPrefab instance and pushes it forward, with a 45 s cooldown. Nothing here
/// removes spawned pizzas.
/// </summary>
public class Pizza : MonoBehaviour
{
    public GameObject pizzaPrefab;  // Pizza prefab to be spawned
    public Transform playerCamera;    // Reference to the player's camera
    public TextMeshProUGUI cooldownText; // Reference to cooldown text UI

    private bool isOnCooldown = false;
    private float cooldownTime = 45f;  // 45-second cooldown

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q) && !isOnCooldown)  // Activate on 'Q' key press
        {
            SpawnAndThrowPizza();
            StartCoroutine(CooldownDisplay());  // Start the cooldown display
        }
    }

    void SpawnAndThrowPizza()
    {
        isOnCooldown = true;  // Start cooldown

        // Spawn the pizza and apply forward force
        Vector3 spawnPosition = playerCamera.position + playerCamera.forward * 5f; // Spawn 5 meters in front
        // Spawned 5 units ahead of the camera with no rotation, so it starts clear of the player.
        GameObject spawnedPizza = Instantiate(pizzaPrefab, spawnPosition, Quaternion.identity);
        Rigidbody pizzaRigidbody = spawnedPizza.GetComponent<Rigidbody>();

        if (pizzaRigidbody != null)
        {
            // A single default-mode AddForce gives a velocity change of force × fixed step / mass.
            // For example, mass 1 at a 0.02 s step gives about 25 units per second.
            pizzaRigidbody.AddForce(playerCamera.forward * 1250f);  // Apply high force forward
        }
    }

    private IEnumerator CooldownDisplay()
    {
        float remainingCooldown = cooldownTime;  // Start the cooldown
        while (remainingCooldown > 0)
        {
            cooldownText.text = Mathf.CeilToInt(remainingCooldown).ToString();  // Display the cooldown
            remainingCooldown -= Time.deltaTime;  // Count down the cooldown
            yield return null;  // Wait for the next frame
        }

        cooldownText.text = ""; // Clear cooldown UI when done
        isOnCooldown = false;  // Cooldown finished, allowing next use
    }
}
