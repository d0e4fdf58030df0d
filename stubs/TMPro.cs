// A stand-in for TextMeshPro's text component (TMPro), not the engine's package: only the member
// that src/ and the example call.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}
