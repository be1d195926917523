// Stand-in for Unity's LayerMask: layers by name (Default is 0, Ignore Raycast 2).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        /// <summary>
        /// Unity also has Water (layer 4) and UI (layer 5) built in; those names give no bit here.
        /// </summary>
        static string[] LayerNames = { "Default", "TransparentFX", "Ignore Raycast" };

        public int value;

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = Array.IndexOf(LayerNames, n);
                if (layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            LayerMask m = new LayerMask();
            m.value = value;
            return m;
        }
    }
}
