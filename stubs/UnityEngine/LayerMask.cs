// Stand-in for the Unity engine: LayerMask and the layer names (set by the host)
namespace UnityEngine
{
    public struct LayerMask
    {
        private int m_Mask;

        // Index = layer number; filled by the host.
        public static string[] layerNames = NewLayerNames();

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int mask)
        {
            LayerMask m = new LayerMask();
            m.m_Mask = mask;
            return m;
        }

        // -1 when no layer has that name.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            return System.Array.IndexOf(layerNames, layerName);
        }

        static string[] NewLayerNames()
        {
            string[] names = new string[32];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = "";
            }
            names[0] = "Default";
            return names;
        }

        internal static void Reset()
        {
            layerNames = NewLayerNames();
        }
    }
}
