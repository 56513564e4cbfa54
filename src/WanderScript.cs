using System.Collections;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Walks between wanderSpots in order and idles at each spot for idleTimer seconds.
/// </summary>
public class WanderScript : MonoBehaviour
{
    private int currentWanderSpotIndex = 0;
    public Transform[] wanderSpots; // Array of wander spots
    public Transform currentWanderSpot; // Current target within the context
    private NavMeshAgent wandererAgent;
    public float idleTimer;
    public string wanderIdle;
    public string wanderWalk;
    private bool isIdle;
    private bool isCoroutineRunning;

    void Start()
    {
        wandererAgent = GetComponent<NavMeshAgent>();
        // The first destination is index 1, not 0, because PickNewWanderSpot advances the index
        // before using it.
        PickNewWanderSpot();
        // Start walking animation
        GetComponent<Animation>().CrossFade(wanderWalk);
    }

    void Update()
    {
        // Check if the agent has reached its destination or if it's idle
        if (!wandererAgent.pathPending && wandererAgent.remainingDistance < 0.5f && !isCoroutineRunning)
        {
            StartCoroutine(WaitAndPickNewWanderSpot());
        }
    }

    IEnumerator WaitAndPickNewWanderSpot()
    {
        isCoroutineRunning = true;
        isIdle = true;
        wandererAgent.isStopped = true;
        GetComponent<Animation>().CrossFade(wanderIdle); // Switch to idle animation while idle
        transform.rotation = currentWanderSpot.rotation;

        // Wait for the idle timer
        yield return new WaitForSeconds(idleTimer);

        // Pick a new wander spot
        PickNewWanderSpot();

        // Restart walking and animation
        isIdle = false;
        wandererAgent.isStopped = false;
        GetComponent<Animation>().CrossFade(wanderWalk);
        isCoroutineRunning = false;
    }

    void PickNewWanderSpot()
    {
        // Wraps around, for example 2 spots go 1, 0, 1, 0. An empty array throws here because of
        // modulo by zero.
        currentWanderSpotIndex = (currentWanderSpotIndex + 1) % wanderSpots.Length;
        currentWanderSpot = wanderSpots[currentWanderSpotIndex];
        wandererAgent.SetDestination(currentWanderSpot.position);
    }
}
