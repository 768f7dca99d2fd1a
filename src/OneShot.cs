/*
 * A gun ability that can fire only when CoinFlip holds at least one gun charge and isFixed is set.
 * A key press slows the player for a one-second windup, then spends every stored charge at once.
 * The spent charge count sets the odds of a shot versus an explosion. A shot sphere-casts from the
 * screen centre, stops NPCs, shows blood, triggers reactions for named NPCs and breaks windows. An
 * explosion clears isFixed and costs stamina. A 40-second countdown runs alongside and gates the
 * next use.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.AI;

public class OneShot : MonoBehaviour
{
    public AudioSource windup;
    public AudioSource shoot;
    public AudioSource explode;
    public AudioSource audioSource;
    public AudioClip ohhh;
    public AudioClip sweepScream;
    public CoinFlip coinFlipScript;
    public PlayerScript playerScript;
    public Transform playerTransform;
    public GameObject baldiObject;
    public BaldiScript baldi;  // Assuming Baldi is on a different object
    public PlaytimeScript playtime;
    public FirstPrizeScript firstPrizeScript;
    public TextMeshProUGUI cooldownText;
    public TextMeshProUGUI chanceText;
    /// <summary>
    /// The countdown starts on the same frame as the windup, so the one-second windup is part of
    /// these 40 seconds.
    /// </summary>
    private float cooldownTime = 40f;
    /// <summary>
    /// HatFix sets this to true, and an explosion clears it, so the gun must be fixed again after
    /// each explosion.
    /// </summary>
    public bool isFixed;
    private bool isOnCooldown;

    private Image imageComponent;

    private void Awake()
    {
        imageComponent = GetComponent<Image>();  // Image component on the same GameObject
    }

    private void Update()
    {
        // Set the image color based on the fix and chance condition
        if (!isFixed || coinFlipScript.gunChance < 1)
        {
            imageComponent.color = Color.black;
        }
        else
        {
            imageComponent.color = Color.white;
        }
        chanceText.text = coinFlipScript.gunChance.ToString();

        if (Input.GetKeyDown(KeyCode.E) && !isOnCooldown && isFixed && coinFlipScript.gunChance >= 1)
        {
            windup.Play();
            // StartCoroutine runs OneShotRoutine up to its first yield straight away, so
            // isOnCooldown is already true before the next frame's key check.
            StartCoroutine(OneShotRoutine()); // Perform the thingy
            StartCoroutine(CooldownRoutine()); // Start the cooldown timer
        }
    }

    IEnumerator OneShotRoutine()
    {
        isOnCooldown = true; // Start cooldown

        // Wind the gun
        playerScript.walkSpeed = 5f;
        playerScript.runSpeed = 11f;

        yield return new WaitForSeconds(1f);

        // The charge count is read after the windup, so charges gained during that second still
        // count; all of them are then spent on this one shot.
        int currentChance = coinFlipScript.gunChance;
        coinFlipScript.gunChance = 0;

        playerScript.walkSpeed = 10f;
        playerScript.runSpeed = 16f;

        float shootChance = 0f;
        float explodeChance = 0f;

        // More charges raise the chance to shoot and lower the chance to explode, for example 1
        // charge gives 0.50 and 0.25, and 3 charges give 0.90 and 0.05.
        switch (currentChance)
        {
            case 1:
                shootChance = 0.50f;
                explodeChance = 0.25f;
                break;
            case 2:
                shootChance = 0.70f;
                explodeChance = 0.15f;
                break;
            case 3:
                shootChance = 0.90f;
                explodeChance = 0.05f;
                break;
        }

        // Random.value falls between 0 and 1, so with 2 charges a roll of 0.6 is at most 0.70 and
        // the shot fires.
        float roll = Random.value;
        if (roll <= shootChance)
        {
            shoot.Play();
            
            // Make sure Baldi can hear the shot
            if (baldi.isActiveAndEnabled)
            {
                baldi.Hear(playerTransform.position, 8f); // Call his hear function!!!!! :sob:
            }
            
            // Perform a sphere cast to detect NPCs
            RaycastHit[] hits = Physics.SphereCastAll(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0)), 2f, 90f);
            
            // These flags are only collected inside the loop, so Disappoint and GoCrazy run once
            // after it, however many of that NPC's colliders were hit.
            bool isPlaytime = false;
            bool isFirstPrize = false;

            foreach (var hit in hits)
            {
                if (hit.collider.CompareTag("NPC"))
                {
                    // Immobilize for a specific time
                    float distance = Vector3.Distance(playerTransform.position, hit.collider.transform.position);
                    // 4 minus the distance is at most 4, so the stun lasts 3 to 4 seconds: a
                    // target 0.5 units away gets 3.5 seconds, and one 2 units away gets 2, raised
                    // to 3.
                    float immobileDuration = Mathf.Clamp(4f - distance, 3f, 6f);
                    NavMeshAgent agent = hit.collider.GetComponent<NavMeshAgent>();
                    if (agent != null)
                    {
                        agent.enabled = false;
                        // Each stopped agent gets its own re-enable coroutine, so several NPCs hit
                        // by one shot recover on their own timers.
                        StartCoroutine(ReenableAgentAfterDelay(agent, immobileDuration));
                    }

                    // Check for Blood child object and enable it temporarily
                    Transform bloodChild = hit.transform.Find("Blood");
                    if (bloodChild != null)
                    {
                        StartCoroutine(EnableBloodTemporarily(bloodChild.gameObject, 2f)); // Enable the child blood temporarily
                    }

                    // Special NPC handling
                    if (hit.collider.name == "Playtime" && playtime != null)
                    {
                        isPlaytime = true;
                    }
                    else if (hit.collider.name == "1st Prize" && firstPrizeScript != null)
                    {
                        isFirstPrize = true;
                    }
                    else if (hit.collider.name == "Principal of the Thing")
                    {
                        playerScript.ResetGuilt("shoot", 4f);
                    }
                    else if (hit.collider.name == "Baldi")
                    {
                        audioSource.PlayOneShot(ohhh);
                    }
                    else if (hit.collider.name == "Gotta Sweep")
                    {
                        audioSource.PlayOneShot(sweepScream);
                    }
                }
                else if (hit.collider.CompareTag("Window"))
                {
                    WindowScript windowScript = hit.collider.GetComponent<WindowScript>();
                    // The broken check means a window already broken is not broken again.
                    if (windowScript != null && !windowScript.broken)
                    {
                        windowScript.BreakWindow();
                    }
                }
            }

            // Handle Playtime and First Prize actions after processing NPCs
            if (isPlaytime)
            {
                playtime.Disappoint();
                playerScript.DeactivateJumpRope();
            }

            if (isFirstPrize)
            {
                firstPrizeScript.GoCrazy();
            }
        }
        else if (roll <= shootChance || roll > shootChance + explodeChance)
        {
            // An explosion clears isFixed and takes 45 stamina.
            explode.Play();
            isFixed = false;
            playerScript.stamina -= 45f;
            // After a 0.1-second wait, stamina at or below zero loads the main menu scene.
            yield return new WaitForSeconds(0.1f);
            if (playerScript.stamina <= 0f)
            {
                SceneManager.LoadScene("MainMenu");
            }
        }
    }

    IEnumerator ReenableAgentAfterDelay(NavMeshAgent agent, float delay)
    {
        yield return new WaitForSeconds(delay);
        agent.enabled = true;
    }

    // Coroutine to enable Blood child temporarily
    IEnumerator EnableBloodTemporarily(GameObject bloodObject, float duration)
    {
        bloodObject.SetActive(true); // Enable the Blood object
        yield return new WaitForSeconds(duration); // Wait for the specified duration
        bloodObject.SetActive(false); // Disable the Blood object again
    }

    IEnumerator CooldownRoutine()
    {
        float remainingCooldown = cooldownTime;

        // Update the cooldown as time progresses
        while (remainingCooldown > 0)
        {
            // The ceiling keeps the display from showing 0 early: 39.2 seconds left shows as "40".
            cooldownText.text = Mathf.CeilToInt(remainingCooldown).ToString();
            remainingCooldown -= Time.deltaTime;  // Decrease the cooldown
            yield return null; // Continue the loop with each frame
        }

        cooldownText.text = ""; // Clear cooldown text
        isOnCooldown = false; // Cooldown finished, enabling next use
    }
}
