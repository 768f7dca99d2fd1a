/*
 * Picks the music and runs the final countdown each frame. Once gameController.notebooks reaches
 * 7, the Finale clip plays unlooped and a 158-second timer runs in Timer, blinking red and black
 * faster over its last 30 seconds. At zero it shows TIME IS UP, sets BS.baldiWait, drops notebooks
 * to 2 and locks each door in doors. Otherwise the clip depends on whether baldiScript sees the
 * player, or on the distance from Baldi to Player, and only ChaseLayer loops.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChaseTheme : MonoBehaviour
{
    public SwingingDoorScript[] doors;
    public GameObject Baldi;
    public GameObject Player;
    public BaldiScript baldiScript;
    public PlayerScript playerScript;
    public GameControllerScript gameController;
    public AudioSource audioSource;
    public AudioClip Layer1;
    public AudioClip Layer2;
    public AudioClip Layer3;
    public AudioClip ChaseLayer;
    public AudioClip Finale;

    public TextMeshProUGUI Timer;
    public BaldiScript BS;
    public float countdown = 158f; // 2 minutes 38 seconds

    /// <summary>
    /// Makes the reset of countdown to 158 happen only on the first finale frame; later frames keep
    /// counting down from the current value.
    /// </summary>
    private bool countdownStarted = false;

    // Variables for blinking
    private float colorSwitchTimer = 0f;
    private bool usingRed = false;
    /// <summary>
    /// Set once the countdown hits zero. After that, none of the chase layers below can start,
    /// because each Play call checks it.
    /// </summary>
    private bool timerFinished = false;
    private bool finaleDoorsLocked = false;

    void Update()
    {
        // CHECK Finale first
        if (gameController != null && gameController.notebooks == 7)
        {
            audioSource.clip = Finale;

            // Disable looping if needed
            if (audioSource.loop)
                audioSource.loop = false;

            // Start playing if not already
            if (!audioSource.isPlaying)
                audioSource.Play();

            // Start coundown here
            if (!countdownStarted)
            {
                countdownStarted = true;
                countdown = 158f;
            }

            if (!timerFinished)
            {
                if (countdown > 0)
                {
                    countdown -= Time.deltaTime;

                    // Example: countdown 75.4 gives minutes 1 and seconds 15, shown as 01:15.
                    int minutes = Mathf.FloorToInt(countdown / 60);
                    int seconds = Mathf.FloorToInt(countdown % 60);
                    Timer.text = string.Format("{0:00}:{1:00}", minutes, seconds);

                    // Adjust colors based on remaining time
                    if (countdown <= 5)
                    {
                        // The checks go from the tightest threshold outward, so with 4 seconds
                        // left this 0.2 s branch wins over the 15 s and 30 s ones. Above 30 s the
                        // text is held black and the blink state is left as it was.
                        HandleColorSwitch(0.2f); // Blink every 0.2s
                    }
                    else if (countdown <= 15)
                    {
                        HandleColorSwitch(0.5f); // Blink every 0.5s
                    }
                    else if (countdown <= 30)
                    {
                        HandleColorSwitch(1f); // Blink every 1s
                    }
                    else
                    {
                        Timer.color = Color.black;
                    }
                }
                else
                {
                    Timer.text = "TIME IS UP";
                    Timer.color = Color.red;
                    BS.baldiWait = 0.15f;
                    timerFinished = true;
                    // With notebooks below 7, the finale branch is skipped from the next frame on
                    // and control passes to the distance-based music code, where timerFinished
                    // stops any new clip from starting.
                    gameController.notebooks = 2;

                    if (!finaleDoorsLocked)
                    {
                        finaleDoorsLocked = true;

                        foreach (var door in doors)
                        {
                            door.LockDoor(9999f);
                            door.GetComponent<BoxCollider>().enabled = true;
                        }
                    }
                }
            }

            return; // stop normal chase music
        }

        // If not playing ChaseLayer, make sure looping is off
        if (audioSource.clip == ChaseLayer)
        {
            // Only ChaseLayer loops. The other layers play once, and when one ends the isPlaying
            // checks below start whichever clip matches the current distance.
            if (!audioSource.loop) audioSource.loop = true;
        }
        else
        {
            if (audioSource.loop) audioSource.loop = false;
        }
        // The branches run in order, and sight of the player wins over distance. For example, 35
        // units away and unseen picks Layer2; beyond 100 the music stops and the clip is cleared.
        float distance = Vector3.Distance(Baldi.transform.position, Player.transform.position);

        if (baldiScript.seesPlayer == true)
        {
            audioSource.clip = ChaseLayer;

            if (!audioSource.isPlaying && !timerFinished)
                audioSource.Play();
        }
        else if (distance <= 20f)
        {
            audioSource.clip = Layer3;

            if (!audioSource.isPlaying && !timerFinished)
                audioSource.Play();
        }
        else if (distance <= 50f)
        {
            audioSource.clip = Layer2;

            if (!audioSource.isPlaying && !timerFinished)
                audioSource.Play();
        }
        else if (distance <= 100f)
        {
            audioSource.clip = Layer1;

            if (!audioSource.isPlaying && !timerFinished)
                audioSource.Play();
        }
        else
        {
            audioSource.Stop();
            audioSource.clip = null;
        }
    }

    // This function handles switching colors based on a set interval
    void HandleColorSwitch(float interval)
    {
        // colorSwitchTimer builds up over frames. Once it reaches interval the color flips and the
        // timer restarts at 0, so at a 0.5 interval the color changes about twice a second.
        colorSwitchTimer += Time.deltaTime;

        if (colorSwitchTimer >= interval)
        {
            // Toggle between red and black
            usingRed = !usingRed;
            Timer.color = usingRed ? Color.red : Color.black;

            // Reset the timer
            colorSwitchTimer = 0f;
        }
    }
}
