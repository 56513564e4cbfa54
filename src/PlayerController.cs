using UnityEngine;

/// <summary>
/// The player's control script; PushOnContact switches it off and back on during the push.
/// </summary>
public class PlayerController : MonoBehaviour
{
}
