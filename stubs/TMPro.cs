// Stands in for TMPro, the asset-store text package: the text component is only held.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Behaviour
    {
    }
}
