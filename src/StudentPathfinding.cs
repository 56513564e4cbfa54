/*
 * Moves an NPC toward a target Transform with a NavMeshAgent, setting agent speed and a crossfaded
 * animation from the Walk and Run flags each frame, then snapping to the target's exact pose once
 * close. Start sets the agent's destination once, Update checks distance every frame, and
 * StopPathfinding halts the agent.
 */
using UnityEngine;
using UnityEngine.AI;

public class StudentPathfinding : MonoBehaviour
{
    [Space]
    [Header("Add a NavMeshAgent Component to your npc and drag your npc here")]
    public NavMeshAgent NpcAgent;
    [Space]
    [Header("The destination your npc will go")]
    public Transform Destination;
    [Space]
    [Header("Add an animation com. to your npc and drag here")]
    public Animation NpcAnimation;
    [Space]
    [Header("Npc's movement animations")]
    public string NpcWalkAnim;
    [Space]
    public string NpcRunAnim;
    [Space]
    [Header("Determines how fast your Npc will walk")]
    public float WalkSpeed = 1f;
    [Space]
    [Header("Determines how fast your Npc will run")]
    public float RunSpeed = 4f;
    [Space]
    [Header("Destination reach-related")]
    public bool AtDestination;
    public string InDestinationAnim;
    public float DistanceFromDestination;
    [Space]
    [Header("Bools that decide whether or not your npc will walk or run to destination")]
    public bool Walk;
    [Space]
    [Header("Bools that decide whether or not your npc will walk or run to destination")]
    public bool Run;

    private bool isPathfindingStopped;

    void Start()
    {
        if (NpcAgent == null)
        {
            Debug.LogError("This npc doesn't have a navmeshagent component! Please attach one to it.");
        }

        // The destination is assigned only here, so a Destination that moves later is not followed
        // by the agent.
        NpcAgent.destination = Destination.position;
    }

    void Update()
    {
        // Distance is measured from this object's own transform, so the agent must move this same
        // object for the checks below to see progress.
        DistanceFromDestination = Vector3.Distance(transform.position, Destination.position);

        // At 0.5 units or less the whole block is skipped, so AtDestination keeps its last value.
        if (DistanceFromDestination > 0.5f)
        {
            AtDestination = false;

            // Walk towards destination
            if (Walk)
            {
                NpcAgent.speed = WalkSpeed;
                NpcAnimation.CrossFade(NpcWalkAnim);
            }

            // Run towards destination
            if (Run)
            {
                // If both flags are set, Run is applied second and wins.
                NpcAgent.speed = RunSpeed;
                NpcAnimation.CrossFade(NpcRunAnim);
            }

            // Destination reach-related
            if (DistanceFromDestination <= 1f)
            {
                // Arrival covers distances above 0.5 and up to 1; for example, at 0.8 both flags
                // clear, so later frames set no speed or movement animation.
                Walk = false;
                Run = false;
                AtDestination = true;
                NpcAnimation.CrossFade(InDestinationAnim);
                // After this snap the distance is zero, so the outer check skips every later
                // frame.
                transform.position = Destination.transform.position; // Set position in one precise destination
                transform.rotation = Destination.transform.rotation; // Set rotation in one precise destination
            }
        }
    }

    // Stop the pathfinding process for the NPC
    public void StopPathfinding()
    {
        if (NpcAgent != null && !isPathfindingStopped)
        {
            NpcAgent.isStopped = true;
            // Once set, later calls do nothing.
            isPathfindingStopped = true;
        }
    }
}
