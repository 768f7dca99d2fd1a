using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;


/// <summary>
/// T spends fixChance only when it is exactly 3. It re-arms OneShot and cuts the exhaustion drain
/// to one stack, with a 60 s cooldown.
/// </summary>
public class HatFix : MonoBehaviour
{
    private bool isOnCooldown;
    private float cooldownTime = 60f;
    public CoinFlip coinFlipScript;
    public OneShot oneShotScript;
    public TextMeshProUGUI cooldownText;
    public TextMeshProUGUI chargeText;

    private Image imageComponent;  // Image component reference

    private void Awake()
    {
        // Get the Image component attached to this GameObject
        imageComponent = GetComponent<Image>();  // Assuming the Image is directly on this GameObject
    }

    private void Update()
    {
        // Update the image color based on the condition
        imageComponent.color = coinFlipScript.fixChance == 3 ? Color.white : Color.black;
        chargeText.text = coinFlipScript.fixChance.ToString();

        // FixRoutine sets isOnCooldown before its first yield, so a second press in the same frame
        // cannot start it again.
        if (Input.GetKeyDown(KeyCode.T) && !isOnCooldown && coinFlipScript.fixChance == 3)
        {
            StartCoroutine(FixRoutine());
            StartCoroutine(CooldownRoutine());
        }
    }

    private IEnumerator FixRoutine()
    {
        isOnCooldown = true;

        oneShotScript.isFixed = true;
        coinFlipScript.Fix();
        // Zeroed after Fix, so the icon turns black and the charge count reads 0 on the next
        // frame.
        coinFlipScript.fixChance = 0;

        yield return null;
    }

    private IEnumerator CooldownRoutine()
    {
        float remainingCooldown = cooldownTime;

        while (remainingCooldown > 0)
        {
            cooldownText.text = Mathf.CeilToInt(remainingCooldown).ToString();
            remainingCooldown -= Time.deltaTime;
            yield return null;
        }

        cooldownText.text = ""; // Clear cooldown text after cooldown ends
        isOnCooldown = false;
    }
}
