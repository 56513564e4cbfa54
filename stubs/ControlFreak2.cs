// Stands in for ControlFreak2, the asset-store input package: its GetKeyDown reads the stand-in
// engine's keyboard.
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetKeyDown(KeyCode key) => Input.GetKeyDown(key);
    }
}
