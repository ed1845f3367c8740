// Stand-in for UnityEngine.LayerMask and the project's layer table (part of the engine stand-in).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        int m_Mask;

        // The layers the game asks for by name (Unity's numbers for the built-in ones); the host adds more.
        static readonly Dictionary<int, string> layers = new Dictionary<int, string>
        {
            { 0, "Default" },
            { 2, "Ignore Raycast" },
            { 8, "Player" },
            { 9, "RicochetElement" },
        };

        public int value { get { return m_Mask; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static void Internal_Define(int layer, string name) { layers[layer] = name; }

        public static int NameToLayer(string layerName)
        {
            foreach (KeyValuePair<int, string> pair in layers)
                if (pair.Value == layerName)
                    return pair.Key;
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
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
