/*
 * The first R press runs a two-second ritual, but only while cameraScript.offset.y isn't -1 and
 * daggerSource is silent. During it the camera offset drops to -2, ritualSound plays and walk and
 * run speeds are zero. Afterwards the offset goes to 1, speeds are set to 10 and 16, spawn is
 * activated under the player at its own height, and this object's Image turns black.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Ritual : MonoBehaviour
{
    public AudioSource daggerSource;
    public PlayerScript playerScript;
    public Transform playerTransform;
    public AudioSource audioSource;
    public AudioClip ritualSound;
    public CameraScript cameraScript;

    public GameObject spawn;

    private bool used = false;

    void Update()
    {
        if (!used && Input.GetKeyDown(KeyCode.R) && cameraScript.offset.y != -1f && !daggerSource.isPlaying)
        {
            StartCoroutine(RitualRoutine());
        }
    }

    IEnumerator RitualRoutine()
    {
        // Set right at the start so further R presses are ignored for good, including during the
        // wait.
        used = true;

        Vector3 offset = cameraScript.offset;
        offset.y = -2f;
        cameraScript.offset = offset;

        audioSource.PlayOneShot(ritualSound);
        playerScript.walkSpeed = 0f;
        playerScript.runSpeed = 0f;

        yield return new WaitForSeconds(2f);

        offset = cameraScript.offset;
        offset.y = 1f;
        cameraScript.offset = offset;

        playerScript.walkSpeed = 10f;
        playerScript.runSpeed = 16f;
        if (spawn != null)
        {
            spawn.SetActive(true);
            // Only x and z follow the player; the spawn keeps its own y.
            Vector3 spawnPos = playerTransform.position;
            spawnPos.y = spawn.transform.position.y;
            spawn.transform.position = spawnPos;
        }

        SetBlackImage();
    }

    void SetBlackImage()
    {
        Image img = GetComponent<Image>();
        if (img != null)
        {
            img.color = Color.black;
        }
    }
}
