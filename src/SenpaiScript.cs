/*
 * Drives the moment the yandere enters the senpai's trigger. On entry it plays a heartbeat, blends
 * a shy pose on the spine, switches the music from Insane to Full and swaps the GUIs.
 * OnTriggerExit undoes the heartbeat, the pose and the pink GUI. Update only logs while the shy
 * clip is playing.
 */
using UnityEngine;
using System.Collections;
using ControlFreak2;

public class SenpaiScript : MonoBehaviour
{
    public Animation YandereAnim;
    public Animation SenpaiAnim;
    public Collider Yandere;
    public GameObject Trigger;
    public Transform YandereSpine;
    public AudioSource HeartYandere;
    public AudioSource Full;
    public AudioSource Insane;
    public AudioSource NoticedSound;
    public GameObject LowerGUI;
    public GameObject PinkGUI;
    public Camera MainCamera;
    public Transform SenpaiNoticedCamPos;
    public Transform YandereNoticedCamPos;

    private bool isInsideTrigger;
    private bool RPGCameraActive = true;

    void Awake()
    {
        // The shy clip is stopped at start, so it plays only after a trigger entry.
        YandereAnim.Stop("f02_shy_00");
    }

    /// <summary>
    /// Unity runs this as a coroutine once per entry, so F is checked only in the frame the yandere
    /// enters.
    /// </summary>
    IEnumerator OnTriggerEnter(Collider other)
    {
        if (other == Yandere)
        {
            isInsideTrigger = true;
            HeartYandere.Play();
            // Blend the shy pose on the upper body
            YandereAnim["f02_shy_00"].layer = 2;
            YandereAnim["f02_shy_00"].AddMixingTransform(YandereSpine);
            YandereAnim.Blend("f02_shy_00");
            Full.volume = 1;
            Insane.volume = 0;
            LowerGUI.SetActive(false);
            YandereAnim.Stop("f02_yanderePose_00");
            PinkGUI.SetActive(true);

            if (CF2Input.GetKeyDown(KeyCode.F))
            {
                yield return new WaitForSeconds(0.2f);
                // Toggle all RPG cameras
                RPGCameraActive = !RPGCameraActive;
                foreach (RPG_Camera cam in FindObjectsOfType<RPG_Camera>())
                {
                    cam.enabled = RPGCameraActive;
                }
                NoticedSound.Play();
                SenpaiAnim.Play("scaredIdle_01");
                MainCamera.transform.position = SenpaiNoticedCamPos.position;
                MainCamera.transform.rotation = SenpaiNoticedCamPos.rotation;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other == Yandere)
        {
            isInsideTrigger = false;
            HeartYandere.Stop();
            // The music and LowerGUI set on entry are not restored here.
            YandereAnim.Stop("f02_shy_00");
            PinkGUI.SetActive(false);
        }
    }

    void Update()
    {
        if (isInsideTrigger)
        {
            AnimationState shyState = YandereAnim["f02_shy_00"];
            // This logs every frame the shy clip is enabled and before the end of its first cycle,
            // while normalizedTime is below 1.
            if (shyState.enabled && shyState.normalizedTime < 1f)
            {
                Debug.Log("The animation f02_shy_00 is played a sucessfully!.");
            }
        }
    }
}
