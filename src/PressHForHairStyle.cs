using UnityEngine;
using ControlFreak2;
/// <summary>
/// One-way hair swap; pressing H again after the first change does nothing.
/// </summary>
public class PressHForHairStyle : MonoBehaviour
{
    public GameObject OldHair; // Reference to the old hair game object
    public GameObject NewHair; // Reference to the new hair game object

    private bool Otherhair;

    private void Start()
    {
        // Initially, show the old hair and hide the new hair
        OldHair.SetActive(true);
        NewHair.SetActive(false);
    }

    private void Update()
    {
        // Check if the 'H' key is pressed and the hair has not been changed
        if (CF2Input.GetKeyDown(KeyCode.H) && !Otherhair)
        {
            // Deactivate the old hair and activate the new hair
            OldHair.SetActive(false);
            NewHair.SetActive(true);
            // Mark that the hair has been changed
            Otherhair = true;

        }
    }
}
