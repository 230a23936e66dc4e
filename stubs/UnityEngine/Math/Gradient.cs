// Stand-in for UnityEngine's Gradient, GradientColorKey and GradientAlphaKey (colour keys and alpha keys, blended by Evaluate).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        private GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        private GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])m_ColorKeys.Clone(); }
            set { m_ColorKeys = Sorted(value, k => k.time); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])m_AlphaKeys.Clone(); }
            set { m_AlphaKeys = Sorted(value, k => k.time); }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            int n = m_ColorKeys.Length;
            if (n > 0)
            {
                c = m_ColorKeys[n - 1].color;
                if (time <= m_ColorKeys[0].time)
                {
                    c = m_ColorKeys[0].color;
                }
                for (int i = 1; i < n; i++)
                {
                    if (time <= m_ColorKeys[i].time && time > m_ColorKeys[i - 1].time)
                    {
                        GradientColorKey k0 = m_ColorKeys[i - 1], k1 = m_ColorKeys[i];
                        c = Color.Lerp(k0.color, k1.color, (time - k0.time) / (k1.time - k0.time));
                        break;
                    }
                }
            }
            float alpha = 1f;
            n = m_AlphaKeys.Length;
            if (n > 0)
            {
                alpha = m_AlphaKeys[n - 1].alpha;
                if (time <= m_AlphaKeys[0].time)
                {
                    alpha = m_AlphaKeys[0].alpha;
                }
                for (int i = 1; i < n; i++)
                {
                    if (time <= m_AlphaKeys[i].time && time > m_AlphaKeys[i - 1].time)
                    {
                        GradientAlphaKey k0 = m_AlphaKeys[i - 1], k1 = m_AlphaKeys[i];
                        alpha = Mathf.Lerp(k0.alpha, k1.alpha, (time - k0.time) / (k1.time - k0.time));
                        break;
                    }
                }
            }
            c.a = alpha;
            return c;
        }

        private static T[] Sorted<T>(T[] keys, Func<T, float> time)
        {
            T[] copy = keys == null ? new T[0] : (T[])keys.Clone();
            Array.Sort(copy, (p, q) => time(p).CompareTo(time(q)));
            return copy;
        }
    }
}
