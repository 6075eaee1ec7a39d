// Stand-in for SleekRender's post-processing settings asset: keeps the values; nothing is rendered.
using UnityEngine;

namespace SleekRender
{
    public class SleekRenderSettings : ScriptableObject
    {
        public bool colorizeEnabled;
        public Color colorize = Color.white;
    }
}
