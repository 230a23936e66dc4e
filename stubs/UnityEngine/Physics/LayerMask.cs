// Stand-in for UnityEngine's LayerMask (a 32-bit layer mask, convertible to and from int; layer names by number).
namespace UnityEngine
{
    [System.Serializable]
    public struct LayerMask
    {
        private static readonly string[] s_LayerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
                return -1;
            return System.Array.IndexOf(s_LayerNames, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer != -1)
                    mask |= 1 << layer;
            }
            return mask;
        }
    }
}
