using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Q ability: freezes the player with a lowered camera for 3 s, then places a tripwire. At most 3
/// tripwires exist at once, and each is removed after 80 s.
/// </summary>
public class Tripwire : MonoBehaviour
{
    public GameObject tripwirePrefab; // Tripwire prefab to spawn
    public Transform playerCamera;   // Camera for calculating spawn position
    public TextMeshProUGUI cooldownText; // UI Text for Cooldown Display
    public PlayerScript playerScript; // Reference to PlayerScript for movement control
    public CameraScript cameraScript; // Reference to CameraScript for offset setting

    private bool isOnCooldown = false;
    private float cooldownTime = 25f; // Cooldown for Tripwire
    private List<GameObject> placedTripwires = new List<GameObject>(); // Track placed tripwires
    private int maxTripwires = 3; // Maximum tripwires allowed
    private float spawnDelay = 3f; // Delay for tripwire spawning
    private float tripwireLifetime = 80f; // Lifetime of a placed tripwire

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q) && !isOnCooldown)
        {
           StartCoroutine(SpawnTripwireRoutine());
        }
        
        // Every frame while the offset is (0,-1,0), speed is forced back to zero. A speed restored
        // by another ability during the spawn delay is undone on the next frame.
        if (cameraScript.offset == new Vector3(0f, -1f, 0f) && playerScript.walkSpeed != 0f)
        {
            playerScript.walkSpeed = 0f;
            playerScript.runSpeed = 0f;
        }
    }

    IEnumerator SpawnTripwireRoutine()
    {
        isOnCooldown = true;

        // Stop movement during spawn delay
        playerScript.walkSpeed = 0f;
        playerScript.runSpeed = 0f;
        
        // Sets camera height lower
        cameraScript.offset = new Vector3(0f, -1f, 0f);

        // Countdown display for spawn delay
        float timer = 0f;
        while (timer < spawnDelay)
        {
            // Shows the overall cooldown during the delay. At timer 1.0 it shows 24.
            cooldownText.text = Mathf.CeilToInt(cooldownTime - timer).ToString();
            timer += Time.deltaTime;
            yield return null;
        }

        // Spawn Tripwire
        Vector3 playerPosition = playerCamera.position;
        // Snaps to a 5-unit grid at ground height 0. Example: x = 12.6 gives round(2.52) = 3, so
        // 15. Mathf.Round rounds .5 to even, so 12.5 gives 10.
        float snappedX = Mathf.Round(playerPosition.x / 5f) * 5f;
        float snappedZ = Mathf.Round(playerPosition.z / 5f) * 5f;
        Vector3 spawnPosition = new Vector3(snappedX, 0f, snappedZ);

        // Calculate rotation based on camera's Y rotation
        Vector3 cameraForward = playerCamera.forward;
        // Yaw in degrees, 0 along +Z, in the range −180 to 180.
        float rotationY = Mathf.Atan2(cameraForward.x, cameraForward.z) * Mathf.Rad2Deg;
        rotationY = Mathf.Round(rotationY / 90f) * 90f; // Snap to nearest 90-degree angle
        // Negative and zero angles are shifted, so the result is 90, 180, 270 or 360. For example,
        // −90 becomes 270.
        if (rotationY <= 0)
        {
            rotationY += 360f;
        }
        Quaternion spawnRotation = Quaternion.Euler(0f, rotationY, 0f);

        // Remove oldest tripwire if limit exceeded
        if (placedTripwires.Count >= maxTripwires)
        {
            Destroy(placedTripwires[0]);
            placedTripwires.RemoveAt(0);
        }

        // Instantiate tripwire and add to the list
        GameObject tripwire = Instantiate(tripwirePrefab, spawnPosition, spawnRotation);
        placedTripwires.Add(tripwire);

        // Start coroutine to destroy the tripwire after its lifetime
        StartCoroutine(DestroyAfterTime(tripwire, tripwireLifetime));

        // Resume movement after spawning the tripwire
        playerScript.walkSpeed = 10f;
        playerScript.runSpeed = 16f;
        
        // Reset camera height
        cameraScript.offset = new Vector3(0f, 1f, 0f);

        // Countdown cooldown display
        float cooldownTimer = cooldownTime - spawnDelay;
        while (cooldownTimer > 0)
        {
            cooldownText.text = Mathf.CeilToInt(cooldownTimer).ToString();
            cooldownTimer -= Time.deltaTime;
            yield return null;
        }

        // Clear cooldown display and reset cooldown
        cooldownText.text = "";
        isOnCooldown = false;
    }

    IEnumerator DestroyAfterTime(GameObject obj, float delay)
    {
        yield return new WaitForSeconds(delay);
        placedTripwires.Remove(obj); // Remove from tracked list
        Destroy(obj);
    }
}
