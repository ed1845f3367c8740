// Stand-in for UnityEngine.Vector4 (part of the engine stand-in).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;
    }
}
