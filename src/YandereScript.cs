using UnityEngine;

/// <summary>
/// The player character's script; the other scripts hold it only for its transform.
/// </summary>
public class YandereScript : MonoBehaviour
{
}
