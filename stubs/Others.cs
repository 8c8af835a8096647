// Stand-ins for TextMeshPro's text and the Standard Assets' first-person controller (not those
// packages themselves): FPCSupport only looks the controller up.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; }
    }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour { }
}
