// Stand-in for TextMesh Pro's UI text (TMPro): only its text.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text;
    }
}
