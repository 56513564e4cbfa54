using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using static Clock;



/// <summary>
/// Walks to LockerSpot at walk speed on start, idles there facing the locker, and runs to HomeSpot
/// when scared.
/// </summary>
public class StudentScript : MonoBehaviour
{


    public bool FemaleStudent;
    public bool MaleStudent;
    public Clock ClockManager; // Reference to your Clock script
    public YandereScript YandereScript; // Reference to your Yandere script
    public NavMeshAgent StudentMovement; // Student's NavMesh agent (AI for movement)
    public GameObject SpeechLines; // Text Mesh for subtitles
    public Collider FOVZone; // FOV detection zone collider
    public Transform LockerSpot; // Spot where student walks to locker in the morning


    public Transform MorningSpot;
    public Transform HomeSpot; // Spot where student walks to home
    public bool ScaredOfMurder;

    // Reference to the student's walking and idle animations
    public AnimationClip walkAnimationFemale;
    public AnimationClip walkAnimationMale;
    public AnimationClip idleAnimationFemale;
    public AnimationClip idleAnimationMale;
    /// <summary>
    /// SpeedRun is not read in this class; the flee speed is set directly to 2.85.
    /// </summary>
    private float SpeedWalk = 1f;
    private float SpeedRun = 4f;

    private bool isWalking; // To track whether the student is walking or idle
    private bool isPerformingMorningRoutine; // To track whether the student is performing the morning routine

    public bool ContinueWalkingToLocker = true;

    void Start()
    {
        // Get the NavMeshAgent and start the first destination (locker spot)
        StudentMovement = GetComponent<NavMeshAgent>();

        SetDestination();
    }

    void SetDestination()
    {
        // With ContinueWalkingToLocker false, or no LockerSpot, the student stays put and
        // isWalking stays false.
        if (LockerSpot != null && ContinueWalkingToLocker) // Check if the flag is true
        {
            StudentMovement.SetDestination(LockerSpot.position);
            StudentMovement.speed = SpeedWalk;
            isWalking = true;
            // Play student's walking animation
            if (FemaleStudent)
            {
                // Only clip names are used, so the clips must also be in the student's Animation
                // component. With neither gender flag set, no animation plays.
                StudentMovement.GetComponent<Animation>().Play(walkAnimationFemale.name);
            }
            else if (MaleStudent)
            {
                StudentMovement.GetComponent<Animation>().Play(walkAnimationMale.name);
            }
        }
    }

    void Update()
    {
        // Check if the student has reached their destination
        if (isWalking && Vector3.Distance(transform.position, LockerSpot.position) < 0.1f)
        {
            // Student has reached the destination, update the state
            isWalking = false;
            // Play student's idle animation
            if (FemaleStudent)
            {
                StudentMovement.GetComponent<Animation>().Play(idleAnimationFemale.name);
            }
            else if (MaleStudent)
            {
                StudentMovement.GetComponent<Animation>().Play(idleAnimationMale.name);
            }

            // Set the student's rotation to match the locker spot's rotation
            transform.rotation = LockerSpot.rotation;
        }

        // Check if the subtitles should be enabled/disabled
        if (SpeechLines != null)
        {
            // Reactivated every frame, so any other code that hides SpeechLines is undone on the
            // next frame.
            SpeechLines.SetActive(true); // Enable subtitles
        }

        // Check if it's 6:04 AM and the student hasn't performed the morning routine yet
        if (ClockManager.currentHour == 6 && ClockManager.currentMinute == 4 && !isPerformingMorningRoutine)
        {
            isPerformingMorningRoutine = true; // Set the flag to indicate that the morning routine has been performed
        }
    }

    /// <summary>
    /// A dead student's collider entering the FOVZone trigger is a body seen; a student's own
    /// body does not count.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        KillScript body = other.GetComponentInParent<KillScript>();
        if (FOVZone != null && body != null && body.isDead && body.Student != this)
        {
            NoticedBody();
        }
    }

    void NoticedBody()
    {
        if (ScaredOfMurder)
        {
            StartCoroutine(ScaredCorpse());
        }
    }


    /// <summary>
    /// Freezes the student for 5 seconds, then sprints to HomeSpot at 2.85.
    /// </summary>
    IEnumerator ScaredCorpse()
    {
        // Play student's idle animation
        if (FemaleStudent)
        {
            StudentMovement.GetComponent<Animation>().Play(idleAnimationFemale.name);
        }
        else if (MaleStudent)
        {
            StudentMovement.GetComponent<Animation>().Play(idleAnimationMale.name);
        }
        StudentMovement.isStopped = true;

        CancelDestination();

        yield return new WaitForSeconds(5);

        // isStopped is turned back on here because CancelDestination set it off just above.
        StudentMovement.isStopped = false;
        StudentMovement.SetDestination(HomeSpot.position);
        StudentMovement.speed = 2.85f;

        if (FemaleStudent)
        {
            StudentMovement.GetComponent<Animation>().Play("f02_sprint_00");
        }
        else if (MaleStudent)
        {
            StudentMovement.GetComponent<Animation>().Play("sprint_00");
        }
    }

    /// <summary>
    /// KillScript calls this before moving the student, so the agent must already be assigned by
    /// Start.
    /// </summary>
    public void CancelDestination()
    {
        StudentMovement.isStopped = true;
        isPerformingMorningRoutine = false;
    }
}
