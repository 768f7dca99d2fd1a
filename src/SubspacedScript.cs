using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Makes the NPC wander: every wanderInterval it picks a random nearby point on the NavMesh.
/// </summary>
public class SubspacedScript : MonoBehaviour
{
    public float wanderRadius = 10f;       // Max distance from current spot
    public float wanderInterval = 1.25f;     // Time between setting new destinations

    private NavMeshAgent agent;
    private float timer;
    private Vector3 currentDestination;

    // Set by TripmineScript.SetSubspaced: the NPC wanders only while subspaced.
    public bool subspaced { get => enabled; set => enabled = value; }

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        // The first new destination comes after one interval. Until then the agent holds its
        // starting spot.
        timer = wanderInterval;
        currentDestination = transform.position; // start at current spot
    }

    void Update()
    {
        timer -= Time.deltaTime;

        // Pick a new destination when the timer has reached zero
        if (timer <= 0f)
        {
            currentDestination = RandomNavSphere(transform.position, wanderRadius);
            timer = wanderInterval;
        }

        // Force the agent to keep pathing to the last destination every frame
        agent.SetDestination(currentDestination);
    }

    Vector3 RandomNavSphere(Vector3 origin, float dist)
    {
        // A random point within dist, snapped to the NavMesh within dist again, so a target can
        // end up about twice dist away.
        Vector3 randomDirection = Random.insideUnitSphere * dist;
        randomDirection += origin;

        NavMesh.SamplePosition(randomDirection, out NavMeshHit navHit, dist, NavMesh.AllAreas);
        return navHit.position;
    }
}
