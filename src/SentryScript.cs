/*
 * Watches Baldi each frame. When Baldi is within detectionRange and no wall is in the way, it
 * turns toward Baldi, plays alertSound once, lowers baldiScript.speed by speedReduction from the
 * speed read at Start, and plays shootSound every shootInterval. Out of range, blocked or with
 * Baldi gone, the speed goes back to that start value and the alert and shot timer reset, so the
 * next sighting alerts again and fires at once.
 */
using UnityEngine;

public class SentryScript : MonoBehaviour
{
    public GameObject Baldi;
    public AudioClip alertSound;
    public AudioClip shootSound;
    public float detectionRange = 32.5f;
    public string wallTag = "Wall";
    public float speedReduction = 2f;
    public float shootInterval = 0.5f;
    public float rotationSpeed = 5f;

    private AudioSource audioSource;
    private bool alertPlayed = false;
    private float shootTimer = 0f;
    private BaldiScript baldiScript;
    /// <summary>
    /// Captured once in Start; ResetSpeed writes this value back on every idle frame.
    /// </summary>
    private float originalSpeed = -1f;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        baldiScript = Baldi.GetComponent<BaldiScript>();
        originalSpeed = baldiScript.speed;
    }

    void Update()
    {
        if (Baldi == null)
        {
            ResetSpeed();
            alertPlayed = false;
            shootTimer = 0f;
            return;
        }

        float distance = Vector3.Distance(transform.position, Baldi.transform.position);
        bool blocked = IsWallInBetween();

        if (distance > detectionRange || blocked)
        {
            ResetSpeed();
            alertPlayed = false;
            shootTimer = 0f;
            return;
        }

        // Rotate to face Baldi
        Vector3 direction = (Baldi.transform.position - transform.position);
        direction.y = 0f; // Prevent up/down tilt
        if (direction != Vector3.zero)
        {
            Quaternion lookRotation = Quaternion.LookRotation(direction);
            // Slerp by deltaTime * rotationSpeed eases toward the target instead of snapping. At 5
            // and 60 fps, each frame closes about 8% of the remaining angle.
            transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * rotationSpeed);
        }

        // Play alert once
        if (!alertPlayed)
        {
            audioSource.PlayOneShot(alertSound);
            alertPlayed = true;
        }

        // Reduce Baldi's speed
        baldiScript.speed = originalSpeed - speedReduction;

        // Shoot repeatedly
        shootTimer -= Time.deltaTime;
        // The loop catches up on long frames. Starting from 0, a 1.2 s frame at interval 0.5 plays
        // three shots and leaves 0.3 s before the next.
        while (shootTimer <= 0f)
        {
            audioSource.PlayOneShot(shootSound);
            shootTimer += shootInterval;
        }
    }

    bool IsWallInBetween()
    {
        Vector3 directionToBaldi = (Baldi.transform.position - transform.position);
        RaycastHit hit;

        // Only the first thing hit counts: if it is tagged wallTag the view is blocked. Hitting
        // Baldi, hitting anything else, or hitting nothing in range counts as clear.
        if (Physics.Raycast(transform.position, directionToBaldi.normalized, out hit, detectionRange))
        {
            if (hit.collider.CompareTag(wallTag))
            {
                return true;
            }
        }

        return false;
    }

    void ResetSpeed()
    {
        if (baldiScript != null)
        {
            baldiScript.speed = originalSpeed;
        }
    }
}
