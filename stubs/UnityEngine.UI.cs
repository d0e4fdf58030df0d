// A stand-in for the Unity engine's UI controls (UnityEngine.UI), not the engine: only the members
// that src/ and the example call.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
        public bool interactable { get; set; } = true;
    }

    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}
