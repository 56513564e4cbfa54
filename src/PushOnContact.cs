using UnityEngine;
using System.Collections;

/// <summary>
/// Pushes the player away on contact: both sides' scripts are paused for one second while the push
/// and dodge animations play.
/// </summary>
public class PushOnContact : MonoBehaviour
{
    public GameObject NPC; // The NPC to be animated
    public GameObject Player;
    public Animation NPCAnim; // The NPC's animation component
    public Animation PlayerAnim; // The player's animation component

    private void Start()
    {
        // Get the animation components
        NPCAnim = GetComponent<Animation>();
        PlayerAnim = Player.GetComponent<Animation>();
    }

    void OnTriggerEnter(Collider collider)
    {
        // A disabled script still hears of triggers, so it checks that it is on before it pushes
        if (enabled && collider.CompareTag("Player"))
        {
            // Start the coroutine to disable scripts and play animations
            StartCoroutine(PushPlayer());
        }
    }

    IEnumerator PushPlayer()
    {
        // Disable scripts for both NPC and player
        Player.GetComponent<PlayerController>().enabled = false;
        NPC.GetComponent<StudentScript>().enabled = false;

        // Make the player and NPC face each other
        Player.transform.LookAt(NPC.transform);
        // Both LookAt calls use positions taken before either turn, so they face each other even
        // though the player turns first.
        NPC.transform.LookAt(Player.transform);

        // Play NPC's animation and player's animation
        NPCAnim.Play("f02_pushCouncilCasual_00");
        PlayerAnim.Play("dodge_00");

        // Wait for a while (you can adjust this time as needed)
        yield return new WaitForSeconds(1.0f);

        // Turn on scripts again
        NPC.GetComponent<StudentScript>().enabled = true;
        Player.GetComponent<PlayerController>().enabled = true;

        // Set NPC's animation back to idle pose
        NPCAnim.Play("f02_idleCouncilCasual_00");
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            // Disable this script when leaving the collider
            NPC.GetComponent<PushOnContact>().enabled = false;
        }
    }
}
