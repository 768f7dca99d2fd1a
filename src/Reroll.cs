using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;


/// <summary>
/// R spends every roll charge to set a new maxStamina. Current stamina is not touched here.
/// </summary>
public class Reroll : MonoBehaviour
{
    private bool isOnCooldown;
    private float cooldownTime = 20f;
    public AudioSource reroll;
    public CoinFlip coinFlipScript;
    public PlayerScript playerScript;
    public TextMeshProUGUI cooldownText;
    public TextMeshProUGUI chargeText;

    private Image imageComponent;  // Image component reference

    private void Awake()
    {
        imageComponent = GetComponent<Image>();  // Assuming the Image is directly on this GameObject
    }

    private void Update()
    {
        // Update the image color based on the condition
        imageComponent.color = coinFlipScript.rollChance >= 1 ? Color.white : Color.black;
        chargeText.text = coinFlipScript.rollChance.ToString();

        if (Input.GetKeyDown(KeyCode.R) && !isOnCooldown && coinFlipScript.rollChance >= 1)
        {
            reroll.Play();
            StartCoroutine(RerollRoutine());  // Perform the reroll functionality
            StartCoroutine(CooldownRoutine()); // Start the cooldown timer
        }
    }

    private IEnumerator RerollRoutine()
    {
        isOnCooldown = true; // Start cooldown


        float randomValue = Random.value;
        int currentChance = coinFlipScript.rollChance;
        // Zeroed before the switch, so the result depends on the count read just above.
        coinFlipScript.rollChance = 0;

        float baseStamina = 0f;

        // Lerp(55, 130, t) = 55 + 75t, rounded. 1 charge gives 55–92.5. 2 charges give 92.5–130. 3
        // charges give 111.25–130.
        switch (currentChance)
        {
            case 1:
                baseStamina = Mathf.Lerp(55f, 130f, randomValue * 0.5f);  // Lerp between 55 and max of 1 possible
                break;
            case 2:
                baseStamina = Mathf.Lerp(55f, 130f, 0.5f + randomValue * 0.5f);  // Between 55 and 2 possible
                break;
            case 3:
                baseStamina = Mathf.Lerp(55f, 130f, 0.75f + randomValue * 0.25f);  // Between 55 and 3 possible
                break;
        }

        // Assign the rolled maxStamina to the player
        playerScript.maxStamina = Mathf.RoundToInt(baseStamina);

        yield return null;
    }

    private IEnumerator CooldownRoutine()
    {
        float remainingCooldown = cooldownTime;

        // Update the cooldown as time progresses
        while (remainingCooldown > 0)
        {
            cooldownText.text = Mathf.CeilToInt(remainingCooldown).ToString();
            remainingCooldown -= Time.deltaTime;  // Decrease the cooldown
            yield return null; // Continue the loop with each frame
        }

        cooldownText.text = ""; // Clear cooldown text
        isOnCooldown = false; // Cooldown finished, enabling next use
    }
}
