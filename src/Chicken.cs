using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// E ability: a 1 s slowdown, then +65 stamina. The 70 s cooldown is counted from the key press.
/// </summary>
public class Chicken : MonoBehaviour
{
    public PlayerScript playerScript;
    public TextMeshProUGUI cooldownText;

    private bool isOnCooldown = false;
    /// <summary>
    /// The 70 s include the 1 s wind-up, because CooldownDisplay starts in the same frame.
    /// </summary>
    private float cooldownTime = 70f;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && !isOnCooldown)
        {
            StartCoroutine(ChickenRoutine());
            StartCoroutine(CooldownDisplay());
        }
    }

    IEnumerator ChickenRoutine()
    {
        isOnCooldown = true;

        // Temporary slowdown
        playerScript.walkSpeed = 5f;
        playerScript.runSpeed = 11f;

        // Wait for 1 second
        yield return new WaitForSeconds(1f);

        // Restore player's walk and run speeds
        playerScript.walkSpeed = 10f;
        // Stamina is granted only after the 1 s wait, once speeds are back to 10 and 16.
        playerScript.runSpeed = 16f;
        
        // Increase stamina
        playerScript.stamina += 65f;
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
}
