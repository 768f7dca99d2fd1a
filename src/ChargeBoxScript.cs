/*
 * When an NPC-tagged collider enters this trigger, plays hitSound and slides that NPC backward,
 * opposite its facing, by pushBackDistance. A raycast shortens the push so it stops at the first
 * obstacle. OnTriggerEnter computes the push vector and passes it to the PushBack coroutine, which
 * moves the transform directly over pushBackDuration seconds with the NavMeshAgent switched off.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class ChargeBoxScript : MonoBehaviour
{
    public AudioClip hitSound;
    public AudioSource audioSource;

    public float pushBackDistance = 3f;
    public float pushBackDuration = 0.3f;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("NPC"))
        {
            audioSource.PlayOneShot(hitSound);

            NavMeshAgent agent = other.GetComponent<NavMeshAgent>();
            // Push backward relative to NPC's facing direction
            Vector3 origPosition = agent.transform.position;
            Vector3 direction = -other.transform.forward;
            RaycastHit hit;

            float maxDistance = pushBackDistance;
            // The ray starts at the NPC's position. If something lies within pushBackDistance, the
            // push is cut to the hit distance: a wall 1.2 units behind gives a 1.2-unit push
            // instead of 3.
            if (Physics.Raycast(origPosition, direction, out hit, pushBackDistance))
            {
                maxDistance = hit.distance;
            }

            Vector3 pushVector = direction.normalized * maxDistance;
            StartCoroutine(PushBack(agent, pushVector, pushBackDuration));
        }
    }

    IEnumerator PushBack(NavMeshAgent agent, Vector3 pushVector, float duration)
    {
        agent.enabled = false; // Temporarily disable NavMeshAgent movement

        Vector3 startPos = agent.transform.position;
        Vector3 endPos = startPos + pushVector;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            // The Lerp fraction rises from 0 toward 1 but usually stops short of 1 when the loop
            // exits, so the position is snapped to endPos afterward.
            agent.transform.position = Vector3.Lerp(startPos, endPos, elapsed / duration);
            elapsed += Time.deltaTime;
            yield return null;
        }

        agent.transform.position = endPos;
        agent.enabled = true; // Re-enable NavMeshAgent
    }

}
