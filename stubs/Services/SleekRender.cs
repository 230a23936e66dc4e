// Stand-in for SleekRender (a post-processing renderer): the component and its settings asset hold the values set; nothing is drawn.
using System;
using UnityEngine;

namespace SleekRender
{
    public class SleekRenderPostProcess : MonoBehaviour
    {
        public SleekRenderSettings settings;
    }

    [Serializable]
    public class SleekRenderSettings : UnityEngine.Object
    {
        public bool bloomEnabled;
        public bool vignetteEnabled;
        public Color vignetteColor;
    }
}
