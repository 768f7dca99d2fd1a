/*
 * A one-shot trip wire. The first NPC-tagged collider to enter moves the wire to y = -20 and,
 * based on the NPC's object name, starts a coroutine that shows that NPC's tracker for 8 seconds.
 * Each listed NPC except Arts and Crafters gets one speed for 4 seconds, then a second speed for 4
 * more. NPCs with unlisted names just use up the wire.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class TripwireScript : MonoBehaviour
{
    public GameObject baldiTracker;
    public GameObject principalTracker;
    public GameObject playtimeTracker;
    public GameObject sweepTracker;
    public GameObject prizeTracker;
    public GameObject craftersTracker;

    /// <summary>
    /// Checked first and set on the first NPC entry, so any later NPC entry is ignored.
    /// </summary>
    bool triggered;

    void OnTriggerEnter(Collider other)
    {
        if (triggered) return;

        if (other.CompareTag("NPC"))
        {
            triggered = true;

            // Move this object to a height of -20
            Vector3 pos = transform.position;
            // Moving the object instead of destroying it keeps this component alive, so the
            // coroutine started below can finish.
            pos.y = -20f;
            transform.position = pos;

            // Matching uses exact GameObject names, so an instantiated copy carrying the "(Clone)"
            // suffix matches no case.
            switch (other.name)
            {
                case "Baldi":
                    StartCoroutine(HandleBaldi(other.gameObject));
                    break;
                case "Principal of the Thing":
                    StartCoroutine(HandlePrincipal(other.gameObject));
                    break;
                case "Playtime":
                    StartCoroutine(HandlePlaytime(other.gameObject));
                    break;
                case "Gotta Sweep":
                    StartCoroutine(HandleSweep(other.gameObject));
                    break;
                case "1st Prize":
                    StartCoroutine(HandlePrize(other.gameObject));
                    break;
                case "Arts and Crafters":
                    StartCoroutine(HandleCrafters());
                    break;
            }
        }
    }

    IEnumerator HandleBaldi(GameObject npc)
    {
        baldiTracker.SetActive(true);
        BaldiScript baldiScript = npc.GetComponent<BaldiScript>();

        // Both stages write fixed values. The 75 set next stays after the tracker hides, because
        // the earlier speed isn't restored.
        baldiScript.speed = 60f;
        yield return new WaitForSeconds(4f);

        baldiScript.speed = 75f;
        yield return new WaitForSeconds(4f);

        baldiTracker.SetActive(false);
    }

    /// <summary>
    /// No speed change: only the tracker shows, for the same 8 seconds as the others.
    /// </summary>
    IEnumerator HandleCrafters()
    {
        craftersTracker.SetActive(true);
        yield return new WaitForSeconds(8f);
        craftersTracker.SetActive(false);
    }

    IEnumerator HandlePrincipal(GameObject npc)
    {
        principalTracker.SetActive(true);
        NavMeshAgent agent = npc.GetComponent<NavMeshAgent>();

        // Same two-stage pattern on the NavMeshAgent, ending on 18.
        agent.speed = 14f;
        yield return new WaitForSeconds(4f);

        agent.speed = 18f;
        yield return new WaitForSeconds(4f);

        principalTracker.SetActive(false);
    }

    IEnumerator HandlePlaytime(GameObject npc)
    {
        playtimeTracker.SetActive(true);
        NavMeshAgent agent = npc.GetComponent<NavMeshAgent>();

        // Ends on 20, which remains afterward.
        agent.speed = 16f;
        yield return new WaitForSeconds(4f);

        agent.speed = 20f;
        yield return new WaitForSeconds(4f);

        playtimeTracker.SetActive(false);
    }

    IEnumerator HandleSweep(GameObject npc)
    {
        sweepTracker.SetActive(true);
        NavMeshAgent agent = npc.GetComponent<NavMeshAgent>();

        // Ends on 50, which remains afterward.
        agent.speed = 40f;
        yield return new WaitForSeconds(4f);

        agent.speed = 50f;
        yield return new WaitForSeconds(4f);

        sweepTracker.SetActive(false);
    }

    IEnumerator HandlePrize(GameObject npc)
    {
        prizeTracker.SetActive(true);
        FirstPrizeScript prizeScript = npc.GetComponent<FirstPrizeScript>();

        // Sets both FirstPrizeScript speeds, ending on 5 and 100.
        prizeScript.normSpeed = 4f;
        prizeScript.runSpeed = 80f;
        yield return new WaitForSeconds(4f);

        prizeScript.normSpeed = 5f;
        prizeScript.runSpeed = 100f;
        yield return new WaitForSeconds(4f);

        prizeTracker.SetActive(false);
    }
}
