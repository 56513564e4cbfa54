/*
 * Lets the player pick up one weapon with E when it is within 2 units, and drop it with R. Pickup
 * moves the weapon to the hand slot, freezes its physics and blends a fist pose on the hand.
 * Dropping undoes each of those steps.
 */
using UnityEngine;
using ControlFreak2;

public class Weapon : MonoBehaviour
{
    public GameObject weapon;
    public Transform hand;
    public GameObject HandItemPosition;
    public Rigidbody WeaponRB;
    public AudioSource WeaponPickUpSound;
    public Animation PlayerAnim;
    public Transform MyHand;
    public Collider weaponcollider;

    private bool holdingWeapon = false;
    private bool canPickupWeapon = false;

    void Update()
    {
        // canPickupWeapon is set from this distance only at the end of Update, so a key press uses
        // the range from the previous frame.
        float distanceToKnife = Vector3.Distance(transform.position, weapon.transform.position);
        if (CF2Input.GetKeyDown(KeyCode.E) && !holdingWeapon && canPickupWeapon)
        {
            weapon.transform.position = HandItemPosition.transform.position;
            weapon.transform.rotation = HandItemPosition.transform.rotation;
            // The weapon becomes a sibling of HandItemPosition, so it follows the hand at that
            // slot's pose.
            weapon.transform.parent = HandItemPosition.transform.parent;
            WeaponPickUpSound.Play();
            PlayerAnim["f02_fist_00"].layer = 5;
            PlayerAnim["f02_fist_00"].AddMixingTransform(MyHand);
            PlayerAnim.Blend("f02_fist_00");
            // It is kinematic and has no collider while held, so gravity and collisions leave it
            // in the hand.
            WeaponRB.isKinematic = true;
            weaponcollider.enabled = false;
            holdingWeapon = true;
        }
        else if (CF2Input.GetKeyDown(KeyCode.R) && holdingWeapon)
        {
            // After unparenting, the weapon is placed at the hand slot in world space, and the
            // restored physics let it fall from there.
            weapon.transform.parent = null;
            weapon.transform.position = HandItemPosition.transform.position;
            weapon.transform.rotation = HandItemPosition.transform.rotation;
            WeaponRB.isKinematic = false;
            weaponcollider.enabled = true;
            holdingWeapon = false;
            PlayerAnim.Stop("f02_fist_00");

        }

        if (distanceToKnife < 2)
        {
            canPickupWeapon = true;
        }
        else
        {
            canPickupWeapon = false;
        }
    }
}
