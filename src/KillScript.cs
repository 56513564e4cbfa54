/*
 * Runs a one-time stab kill on one student. When F is pressed with the yandere within 0.6 units,
 * Update pins the student to KillSpot, plays a defend clip and blends the stab clip. It then
 * starts PerformKill, which plays the fall, turns the student into a ragdoll and sets isDead,
 * which StudentScript reads when a body enters its view. The music also switches from Full to
 * Insane, a notice shows briefly, and three laughs follow.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using ControlFreak2;

public class KillScript : MonoBehaviour
{
	public bool isDead;
	public bool Female;
	public bool Male;
	public GameObject LowerGUI;
	public YandereScript YandereChan;
	public StudentScript Student;
	public NavMeshAgent StudentMovement;
	public Animation YandereAnims;
	public Animation StudentAnims;
	public Transform YandereHips;
    public AudioSource YandereLaugth1;
    public AudioSource YandereLaugth2;
    public AudioSource YandereLaugth3;
	public Transform KillSpot;
	public GameObject BloodSplater;
	public Collider[] RagdollCollision;
	public Rigidbody[] RagdollRigidbody;
	public AudioSource YS_Stab;
	public AudioSource Full;
	public AudioSource Insane;
	public GameObject NotificationManager;
	/// <summary>
	/// This flag is never cleared, so a second F press can't start another kill on this student.
	/// </summary>
	private bool isKilling;
    void Awake()
	{
		NotificationManager.SetActive(false);
		BloodSplater.SetActive(false);
		LowerGUI.SetActive(false);
	}
    void Update()
	{
		if (CF2Input.GetKeyDown(KeyCode.F))
		{
			if (!isKilling && Vector3.Distance(YandereChan.transform.position,Student.transform.position) < 0.6f)
			{
			isKilling = true;
			Student.CancelDestination();
			Student.transform.LookAt(YandereChan.transform);
			// The student faces the yandere first, and then the KillSpot pose overrides that
			// rotation.
			Student.transform.position = KillSpot.position;
			Student.transform.rotation = KillSpot.rotation;
				
				if (Female)
				{
				StudentAnims.Play("f02_defend_00");
				}
				else if (Male)
				{
				StudentAnims.Play("defend_00");
				}
			// Layer 5 with a hips mixing transform plays the stab only on the hips' bone
			// hierarchy, above the lower layers.
			YandereAnims["f02_stab_00"].layer = 5;
			YandereAnims["f02_stab_00"].AddMixingTransform(YandereHips);
			YandereAnims.Blend("f02_stab_00");
			StartCoroutine(PerformKill());
			}
		}
    }
	IEnumerator PerformKill()
	{
        // Timeline from the F press: fall and stab sound at 0.4 s, blood, GUI and pose at 0.6 s,
        // ragdoll and death at 1.0 s, notice hidden at 2.5 s, laughs at 7.5, 12.5 and 17.5 s.
        yield return new WaitForSeconds(0.4f);

				if (Female)
				{
				StudentAnims.Play("f02_down_22");
				}
				else if (Male)
				{
				StudentAnims.Play("down_22");
				}

		YS_Stab.Play();
        yield return new WaitForSeconds(0.2f);

			if (BloodSplater != null)
			{
			BloodSplater.SetActive(true);
			}
			if (LowerGUI != null)
			{
			LowerGUI.SetActive(true);
			}
        YandereAnims.Stop("f02_stab_00");
		YandereAnims["f02_yanderePose_00"].layer = 5;
		YandereAnims["f02_yanderePose_00"].AddMixingTransform(YandereHips);
		YandereAnims.Blend("f02_yanderePose_00");
		// Muting Full and raising Insane swaps the music.
		Full.volume = 0;
		Insane.volume = 0.9f;
		yield return new WaitForSeconds(0.4f);
        Ragdoll();
        StudentMovement.enabled = false;
        StudentAnims.Stop();
        isDead = true;
        NotificationManager.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		NotificationManager.SetActive(false);
		yield return new WaitForSeconds(5);
		YandereLaugth1.Play();
		yield return new WaitForSeconds(5);
		YandereLaugth2.Play();
		yield return new WaitForSeconds(5);
		YandereLaugth3.Play();
	}
    public void Ragdoll()
    {
        // The Animation component must be off so it stops posing the bones, and the non-kinematic
        // rigidbodies let physics move the body.
        StudentAnims.enabled = false;
        foreach (Collider col in RagdollCollision)
        {
            col.enabled = true;
        }
        foreach (Rigidbody rb in RagdollRigidbody)
        {
            rb.isKinematic = false;
        }
      }
}
