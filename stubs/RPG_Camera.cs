// Stands in for RPG_Camera, the asset-store camera controller: only switched off and on.
using UnityEngine;

public class RPG_Camera : Behaviour
{
}
