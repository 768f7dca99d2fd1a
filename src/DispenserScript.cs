/*
 * While Player stays within detectionRange of this object, adds up to 5 stamina for each full
 * second spent there, never pushing stamina past 100 through this addition.
 */
using UnityEngine;

public class DispenserScript : MonoBehaviour
{
    public GameObject Player;
    private PlayerScript playerScript;
    private float staminaTimer;
    public float detectionRange = 20f;

    void Start()
    {
        playerScript = Player.GetComponent<PlayerScript>();
    }

    void Update()
    {
        if (Vector3.Distance(transform.position, Player.transform.position) <= detectionRange)
        {
            staminaTimer += Time.deltaTime;
            if (staminaTimer >= 1f)
            {
                if (playerScript.stamina < 100f)
                {
                    // Example: stamina 97 gets 3, not 5, and lands on 100.
                    float increase = Mathf.Min(5f, 100f - playerScript.stamina);
                    playerScript.stamina += increase;
                }
                staminaTimer = 0f;
            }
        }
        else
        {
            // Leaving the range resets the count, so a partial second spent inside earns nothing.
            staminaTimer = 0f;
        }
    }
}
