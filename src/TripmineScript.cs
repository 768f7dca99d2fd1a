/*
 * A mine that plays Reveal every 13 seconds and goes off either after 50 seconds or as soon as an
 * NPC comes within 20 units. Both blasts hide Sprite, play Explosion, show BrightPink for one
 * second before switching to Pink, and disable the BoxCollider. The timed blast destroys the
 * parent after the clip ends. The NPC blast instead sets a subspaced member on each NPC within 35
 * units for 8 seconds, then destroys only this object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class TripmineScript : MonoBehaviour
{
    public AudioSource Reveal;
    public AudioSource Explosion;
    public GameObject Sprite;
    public GameObject BrightPink;
    public GameObject Pink;

    private float revealTimer = 0f;
    private float explodeTimer = 0f;
    private float pinkTimer = 0f;

    /// <summary>
    /// True while the one-second BrightPink flash runs.
    /// </summary>
    private bool triggered = false;
    /// <summary>
    /// Once set, the timers and NPC search stop from the next frame on.
    /// </summary>
    private bool activated = false;

    private Rigidbody rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (!activated)
        {
            revealTimer += Time.deltaTime;
            explodeTimer += Time.deltaTime;

            if (revealTimer >= 13f)
            {
                Reveal.Play();
                revealTimer = 0f;
            }

            if (explodeTimer >= 50f)
            {
                ExplodeTripmine();
                activated = true;
            }

            // Check for nearby NPCs every frame
            GameObject npc = FindClosestNPC();
            // The overlap search matches colliders, but this check measures to the NPC's
            // transform, so an NPC whose collider reaches the sphere can still be too far away
            // here.
            if (npc != null && Vector3.Distance(transform.position, npc.transform.position) <= 20f)
            {
                TriggerExplosion();
                activated = true;
            }
        }

        if (triggered)
        {
            pinkTimer += Time.deltaTime;
            // One second after either blast, BrightPink is swapped for Pink.
            if (pinkTimer >= 1f)
            {
                BrightPink.SetActive(false);
                Pink.SetActive(true);
                triggered = false;
            }
        }
    }


    void TriggerExplosion()
    {
        explodeTimer = 0f;
        Sprite.SetActive(false);
        Explosion.Play();

        BrightPink.SetActive(true);
        pinkTimer = 0f;
        triggered = true;

        GetComponent<BoxCollider>().enabled = false;

        StartCoroutine(SubspaceAllNPCs());
    }

    void ExplodeTripmine()
    {
        Sprite.SetActive(false);
        Explosion.Play();

        BrightPink.SetActive(true);
        pinkTimer = 0f;
        triggered = true;

        GetComponent<BoxCollider>().enabled = false;

        StartCoroutine(WaitAndDestroyAfterExplosion());
    }
    IEnumerator WaitAndDestroyAfterExplosion()
    {
        // Waits for the clip's length plus one second, so the sound ends before the parent, and
        // this child with it, is destroyed.
        yield return new WaitForSeconds(Explosion.clip.length + 1f);
        Destroy(transform.parent.gameObject);
    }

    IEnumerator SubspaceAllNPCs()
    {
        // The list is kept so the same NPCs are released after 8 seconds, even if they moved away
        // or others arrived in the meantime.
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, 35f);
        foreach (var collider in hitColliders)
        {
            if (collider.CompareTag("NPC"))
            {
                SetSubspaced(collider.gameObject, true);
            }
        }

        yield return new WaitForSeconds(8f);

        foreach (var collider in hitColliders)
        {
            if (collider.CompareTag("NPC"))
            {
                SetSubspaced(collider.gameObject, false);
            }
        }

        // Destroying this object stops its coroutines, so this must come after the release loop or
        // the NPCs would stay subspaced.
        Destroy(gameObject);
    }
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Player contact nudges the mine 0.2 units directly away from the player's position.
            Vector3 direction = (transform.position - collision.transform.position).normalized;
            transform.position += direction * 0.2f; // Adjust strength as needed
        }
        else if (collision.gameObject.layer == LayerMask.NameToLayer("Floor"))
        {
            if (rb != null)
            {
                // The bitwise OR adds the Y freeze while keeping any constraints already set, so
                // the body rests at the height where it touched the Floor layer.
                rb.constraints |= RigidbodyConstraints.FreezePositionY;
            }
        }
    }

    GameObject FindClosestNPC()
    {
        // Returns the nearest NPC whose collider overlaps a 20-unit sphere, or null if there is
        // none.
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, 20f);
        GameObject closestNPC = null;
        float closestDistance = Mathf.Infinity;

        foreach (var collider in hitColliders)
        {
            if (!collider.CompareTag("NPC")) continue; // Skip if not an NPC

            float distance = Vector3.Distance(transform.position, collider.transform.position);
            if (distance < closestDistance)
            {
                closestDistance = distance;
                closestNPC = collider.gameObject;
            }
        }

        return closestNPC;
    }

    private void SetSubspaced(GameObject npc, bool value)
    {
        MonoBehaviour[] comps = npc.GetComponents<MonoBehaviour>();
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        foreach (var comp in comps)
        {
            System.Type type = comp.GetType();

            // On each component, the field is tried before the property. The first component with
            // a writable bool named subspaced gets the value and the search stops, so later
            // components with the same member are left unchanged. SubspacedScript exposes it as a
            // property backed by its enabled flag.
            var field = type.GetField("subspaced", flags);
            if (field != null && field.FieldType == typeof(bool))
            {
                field.SetValue(comp, value);
                return;
            }

            var prop = type.GetProperty("subspaced", flags);
            if (prop != null && prop.PropertyType == typeof(bool) && prop.CanWrite)
            {
                prop.SetValue(comp, value);
                return;
            }
        }
    }
}
