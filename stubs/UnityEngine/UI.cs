// Stand-in for the Unity engine: the UI and TextMeshPro components that src/ uses. Nothing is
// drawn; clicking a button is invoking its onClick.
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
    }

    public class Image : MonoBehaviour { }
}

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; }
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        public int value { get; set; }
    }
}
