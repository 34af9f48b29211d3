// Stand-in for TextMeshPro (TMPro): a text component that keeps its text and colour.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text;
        public Color color = Color.white;
    }
}
