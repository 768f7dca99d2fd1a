using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the Oblation meter for 5 s whenever Dagger.Oblation changes. At 100 or more, it sets
/// respawnAcquired and shows the completed meter instead.
/// </summary>
public class OblationScript : MonoBehaviour
{
    public Dagger dagger;
    public Slider slider;
    public GameObject Meter;
    public GameObject completedMeter; // Separate meter for when Oblation reaches 100
    public bool respawnAcquired = false;

    private int lastOblation;
    private Coroutine showCoroutine;

    private void Start()
    {
        // The baseline is taken in Start, so the starting value does not trigger a display.
        lastOblation = dagger.Oblation;

        // Hide the slider and meters initially
        slider.gameObject.SetActive(false);
        Meter.SetActive(false);
        completedMeter.SetActive(false);
    }

    private void Update()
    {
        // Only a change between frames is seen. A value set and restored within one frame is never
        // shown.
        if (dagger.Oblation != lastOblation)
        {
            lastOblation = dagger.Oblation;

            // Values above 100 are shown as 100. respawnAcquired is never reset here.
            if (lastOblation >= 100)
            {
                respawnAcquired = true;

                // Update the UI to reflect completion
                UpdateUI(100);

                // Interrupt any ongoing "show" coroutine
                if (showCoroutine != null)
                {
                    StopCoroutine(showCoroutine);
                    showCoroutine = null;
                }

                // Show the separate meter when Oblation reaches 100
                slider.gameObject.SetActive(true);
                Meter.SetActive(false); // Ensure the normal meter is hidden
                completedMeter.SetActive(true);

                // Start a coroutine to hide the completed meter after 5 seconds
                showCoroutine = StartCoroutine(HideCompletedMeterAfterDelay(5f));
            }
            else
            {
                // Normal behavior for Oblation values below 100
                UpdateUI(lastOblation);
                if (showCoroutine != null)
                {
                    StopCoroutine(showCoroutine); // Interrupt any ongoing "show" coroutine
                }
                // Restarting the coroutine keeps the meter visible for 5 s after the latest
                // change.
                showCoroutine = StartCoroutine(ShowMeterTemporarily(5f));
            }
        }
    }

    private void UpdateUI(int value)
    {
        slider.value = value;
    }

    private System.Collections.IEnumerator ShowMeterTemporarily(float seconds)
    {
        slider.gameObject.SetActive(true);
        Meter.SetActive(true); // Ensure the normal meter is visible
        completedMeter.SetActive(false); // Hide the completion meter
        yield return new WaitForSeconds(seconds);
        slider.gameObject.SetActive(false);
        Meter.SetActive(false);
        completedMeter.SetActive(false); // Ensure completion meter is also hidden
        // Cleared so Update does not stop a coroutine that has already finished.
        showCoroutine = null;
    }

    private System.Collections.IEnumerator HideCompletedMeterAfterDelay(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        completedMeter.SetActive(false);
        slider.gameObject.SetActive(false);
        showCoroutine = null;
    }
}
