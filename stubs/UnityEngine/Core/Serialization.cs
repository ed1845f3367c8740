// Engine stand-in: Unity's serialized-field rules (used by Instantiate and JsonUtility).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Dictionary<(Type, bool), FieldInfo[]> s_Fields = new Dictionary<(Type, bool), FieldInfo[]>();

        internal static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        static bool IsCoreBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(ScriptableObject) || t == typeof(object) || t == typeof(ValueType);
        }

        internal static bool IsListType(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        internal static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : IsListType(t) ? t.GetGenericArguments()[0] : null; }

        static bool IsSerializableClass(Type t)
        {
            return !t.IsAbstract && !t.IsInterface && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static bool CanSerialize(Type t, bool element = false)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if ((t.IsArray && t.GetArrayRank() == 1) || IsListType(t))
                return !element && CanSerialize(ElementType(t), true);
            if (t.IsValueType && IsEngineType(t)) return true;
            return IsSerializableClass(t);
        }

        // Fields Unity would serialize: game types use public/[SerializeField] fields of serializable types;
        // engine types (allEngineFields) every instance field that is not [NonSerialized].
        internal static FieldInfo[] Fields(Type type, bool allEngineFields)
        {
            if (s_Fields.TryGetValue((type, allEngineFields), out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            var chain = new List<Type>();
            for (Type t = type; t != null && !IsCoreBase(t); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (allEngineFields && IsEngineType(t)) { list.Add(f); continue; }
                    if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (CanSerialize(f.FieldType)) list.Add(f);
                }
            found = list.ToArray();
            s_Fields[(type, allEngineFields)] = found;
            return found;
        }

        internal static object NewInstance(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static void CopyFields(object src, object dst, Func<Object, Object> remap, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType(), true))
                f.SetValue(dst, Copy(f.GetValue(src), remap, depth));
        }

        internal static object Copy(object v, Func<Object, Object> remap, int depth)
        {
            // A null stays null in the copy here, while Unity's serializer turns a null array,
            // List or serializable class into an empty or new one.
            if (v == null) return null;
            if (v is Object o) return remap(o);
            Type t = v.GetType();
            // Past depth 10 the original value is shared with the copy here, while Unity's
            // serializer does not go beyond ten levels.
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 10) return v;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), remap, depth + 1), i);
                return na;
            }
            if (IsListType(t))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) nl.Add(Copy(e, remap, depth + 1));
                return nl;
            }
            if (t.IsValueType && (IsEngineType(t) || !t.IsDefined(typeof(SerializableAttribute), false))) return v;
            if (!t.IsValueType && !IsSerializableClass(t)) return v;
            object n = NewInstance(t);
            CopyFields(v, n, remap, depth + 1);
            return n;
        }
    }
}
