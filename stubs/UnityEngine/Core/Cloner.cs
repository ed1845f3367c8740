// Engine stand-in: Object.Instantiate (clones a hierarchy, copies serialized fields, remaps references).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Serialization.NewInstance(so.GetType());
                Serialization.CopyFields(so, copy, o => o == (object)so ? copy : o, 0);
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject srcGo = original as GameObject ?? ((Component)original).m_GameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone;
            Engine.s_Suppress++;
            try
            {
                clone = Build(srcGo.m_Transform, map);
                foreach (var pair in map)
                    if (pair.Key is Component sc && pair.Key.GetType() != typeof(Transform))
                    {
                        Func<Object, Object> remap = o => map.TryGetValue(o, out Object r) ? r : o;
                        Serialization.CopyFields(sc, pair.Value, remap, 0);
                        if (sc is Behaviour sb) ((Behaviour)pair.Value).enabled = sb.enabled;
                    }
                clone.name = srcGo.name + "(Clone)";
                Transform t = clone.m_Transform;
                if (parent != null) t.SetParent(parent, false);
                if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            }
            finally { Engine.s_Suppress--; }
            Engine.UpdateActive(clone);
            return original is GameObject ? clone : map[original];
        }

        static GameObject Build(Transform src, Dictionary<Object, Object> map)
        {
            GameObject sg = src.m_GameObject;
            var go = new GameObject(sg.name);
            go.m_ActiveSelf = sg.m_ActiveSelf;
            go.tag = sg.tag;
            go.layer = sg.layer;
            if (src.GetType() != typeof(Transform)) go.AddComponent(src.GetType());
            Transform t = go.m_Transform;
            t.m_LocalPosition = src.m_LocalPosition;
            t.m_LocalRotation = src.m_LocalRotation;
            t.m_LocalScale = src.m_LocalScale;
            map[sg] = go;
            map[src] = t;
            var used = new HashSet<Component> { t };
            foreach (Component c in sg.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component nc = go.m_Components.Find(x => x.GetType() == c.GetType() && !used.Contains(x)) ?? go.AddComponent(c.GetType());
                used.Add(nc);
                map[c] = nc;
            }
            foreach (Transform ch in src.m_Children)
            {
                GameObject cg = Build(ch, map);
                cg.m_Transform.m_Parent = t;
                t.m_Children.Add(cg.m_Transform);
            }
            return go;
        }
    }
}
