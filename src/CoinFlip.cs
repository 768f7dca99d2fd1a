using System.Collections;
using UnityEngine;
using TMPro;


/// <summary>
/// Q flips a coin. Heads-over (above 0.5) stacks a timed stamina drain. Otherwise it grants charges
/// that OneShot (gunChance), Reroll (rollChance) and HatFix (fixChance) spend.
/// </summary>
public class CoinFlip : MonoBehaviour
{
    public PlayerScript playerScript;
    public AudioSource good;
    public AudioSource bad;
    public GameObject statusEffect;
    public TextMeshProUGUI effectName;
    public TextMeshProUGUI cooldownText;
    public TextMeshProUGUI Timer;

    private float cooldown = 0.5f;  // Cooldown reset
    private bool isOnCooldown = false;
    private int drainStacks = 0;  // Track stamina drain stacks
    private Coroutine drainRoutine;  // Track the current stamina drain routine

    public int gunChance;
    public int rollChance;
    public int fixChance;

    /// <summary>
    /// Index 0 is never shown while draining. drainStacks is capped at 10, so the index stays
    /// within 0..10.
    /// </summary>
    private readonly string[] romanNumerals = { "", "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX", "X" };

    void Update()  // Coin flip pressed
    {
        if (Input.GetKeyDown(KeyCode.Q) && !isOnCooldown)  
        {
            StartCoroutine(FlipCoin());
            StartCoroutine(CooldownDisplay());  // Show cooldown
        }
    }

    IEnumerator FlipCoin()  // The chall roll
    {
        isOnCooldown = true;

        if (Random.value > 0.5f)  // BAD: Stamina drain
        {
            bad.Play();

            // Increase drain stack (up to 10)
            drainStacks = Mathf.Min(drainStacks + 1, 10);

            // Stop the previous drain routine before starting a new one
            if (drainRoutine != null)
            {
                StopCoroutine(drainRoutine);
            }

            // Restarting resets the 15 s timer and re-reads drainStacks, so each bad flip both
            // extends the drain and raises its rate.
            drainRoutine = StartCoroutine(StaminaDrain());
        }
        else  // GOOD: Success chance
        {
            good.Play();
            // If bothChance is true, both charges rise. Otherwise the two rolls are independent,
            // so one, both or neither may rise.
            bool bothChance = Random.value > 0.5f;  // 50% chance for both rollChance and gunChance

            // Increase gunChance stacks, but cap at 3
            if (bothChance || Random.value > 0.5f)  // If bothChance, gunChance increases, else 50% chance
            {
                gunChance = Mathf.Min(gunChance + 1, 3);
            }

            // Increase rollChance stacks, but cap at 3
            if (bothChance || Random.value <= 0.5f)  // If bothChance, rollChance increases, else 50% chance
            {
                rollChance = Mathf.Min(rollChance + 1, 3);
            }

            // If both gunChance and rollChance are stacked 3 times, increase fixChance
            if (gunChance == 3 && rollChance == 3)
            {
                // fixChance only rises on a good flip while both other charges are already at 3.
                fixChance = Mathf.Min(fixChance + 1, 3);
            }
        }

        yield return new WaitForSeconds(cooldown);
        isOnCooldown = false;
    }

    IEnumerator CooldownDisplay()  // Showing cooldown
    {
        float remaining = cooldown;

        while (remaining > 0)
        {
            cooldownText.text = remaining.ToString("F1");
            remaining -= Time.deltaTime;
            yield return null;
        }

        cooldownText.text = "";  // Clear cooldown UI when finished
    }

    public void Fix()
    {
        if (drainRoutine != null)
        {
            StopCoroutine(drainRoutine);
            // Fix does not clear the effect. It drops to one stack and restarts the full 15 s
            // timer.
            drainStacks = 1;
            drainRoutine = StartCoroutine(StaminaDrain());  // restart the drain at 1 stack
        }
    }

    IEnumerator StaminaDrain()  // drain
    {
        float drainTime = 15f;
        float timeLeft = drainTime;

        statusEffect.SetActive(true);
        effectName.text = "Exhaustion " + romanNumerals[drainStacks];

        while (timeLeft > 0)
        {
            // Drain is stacks × 0.5 every 0.1 s. For example, 3 stacks remove 1.5 per tick, about
            // 15 stamina per second.
            playerScript.stamina -= drainStacks * 0.5f;  // Increase drain with stacks
            if (playerScript.stamina < 0) playerScript.stamina = 0;

            int minutes = Mathf.FloorToInt(timeLeft / 60);
            int seconds = Mathf.FloorToInt(timeLeft % 60);
            Timer.text = string.Format("{0:00}:{1:00}", minutes, seconds);

            yield return new WaitForSeconds(0.1f);
            timeLeft -= 0.1f;
        }

        drainStacks = 0;  // Reset stacks when effect ends
        drainRoutine = null;  // No drain is running, so Fix has nothing to restart

        statusEffect.SetActive(false);
        effectName.text = "";
        Timer.text = "";
    }
}
