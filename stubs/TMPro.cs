// Stand-in for TextMesh Pro, part of the Unity engine, which can't be had here: a text with its
// colour.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text;
        public Color color;
    }
}
