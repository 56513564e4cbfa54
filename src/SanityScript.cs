using UnityEngine;
using UnityEngine.UI;

using TMPro;
using ControlFreak2;
/// <summary>
/// Only holds references for the sanity display and the posed bones; it has no behaviour of its
/// own.
/// </summary>
public class SanityScript : MonoBehaviour
{
    public RawImage VignetteGUI; // Reference to the Vignette GUI image
    public YandereScript Yandere; // Reference to the YandereScript
    public TextMeshPro SanityIndicator; // Reference to the TextMeshPro UI for displaying sanity
    public AudioSource Music;
    public Animation YandereAnimation;


    public Transform YandereHead;
    public Transform YandereSpine;
    public Transform YandereLeftArm;
    public Transform YandereRightArm;
}
