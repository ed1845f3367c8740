// Stand-in for UnityEngine.LayerMask and the project's layer table (part of the engine stand-in).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        int m_Mask;

        // Unity's built-in layers, then the names the game asks for; the host may add more.
        static readonly Dictionary<int, string> layers = new Dictionary<int, string>
        {
            { 0, "Default" },
            { 1, "TransparentFX" },
            { 2, "Ignore Raycast" },
            { 4, "Water" },
            { 5, "UI" },
            { 8, "Player" },
            { 9, "RicochetElement" },
        };

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static void Internal_Define(int layer, string name)
        {
            if (layer < 0 || layer > 31)
                throw new ArgumentOutOfRangeException("layer");
            foreach (KeyValuePair<int, string> pair in new List<KeyValuePair<int, string>>(layers))
                if (pair.Value == name && pair.Key != layer)
                    layers.Remove(pair.Key);
            if (string.IsNullOrEmpty(name))
                layers.Remove(layer);
            else
                layers[layer] = name;
        }

        public static string LayerToName(int layer)
        {
            string name;
            return layers.TryGetValue(layer, out name) ? name : "";
        }

        public static int NameToLayer(string layerName)
        {
            foreach (KeyValuePair<int, string> pair in layers)
                if (pair.Value == layerName)
                    return pair.Key;
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null)
                throw new ArgumentNullException("layerNames");
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1)
                    mask |= 1 << layer;
            }
            return mask;
        }
    }
}
