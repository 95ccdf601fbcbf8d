// Stand-in for Unity's serializer rules, as Instantiate and JsonUtility apply them: which fields are
// serialized, and the copy of serialized values with references into a copied hierarchy remapped.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly Dictionary<System.Type, FieldInfo[]> allFields = new Dictionary<System.Type, FieldInfo[]>();
        static readonly Dictionary<System.Type, FieldInfo[]> jsonFields = new Dictionary<System.Type, FieldInfo[]>();

        // Serialized fields, base classes first, up to (not into) Component.
        internal static FieldInfo[] Fields(System.Type t)
        {
            if (!allFields.TryGetValue(t, out FieldInfo[] result))
            {
                result = Collect(t, false);
                allFields[t] = result;
            }
            return result;
        }

        // Fields JsonUtility reads and writes: the script's own (no engine base class), without Object references or events.
        internal static FieldInfo[] JsonFields(System.Type t)
        {
            if (!jsonFields.TryGetValue(t, out FieldInfo[] result))
            {
                var list = new List<FieldInfo>();
                foreach (FieldInfo f in Collect(t, t.Assembly != engine))
                {
                    System.Type ft = ElementType(f.FieldType) ?? f.FieldType;
                    if (!typeof(Object).IsAssignableFrom(ft) && !typeof(UnityEventBase).IsAssignableFrom(ft))
                    {
                        list.Add(f);
                    }
                }
                result = list.ToArray();
                jsonFields[t] = result;
            }
            return result;
        }

        static FieldInfo[] Collect(System.Type t, bool userOnly)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var list = new List<FieldInfo>();
            for (System.Type x = t; x != null && x != typeof(object) && x != typeof(Object) && x != typeof(Component); x = x.BaseType)
            {
                if (userOnly && x.Assembly == engine)
                {
                    break;
                }
                var level = new List<FieldInfo>();
                foreach (FieldInfo f in x.GetFields(flags))
                {
                    if (IsSerialized(f))
                    {
                        level.Add(f);
                    }
                }
                list.InsertRange(0, level);
            }
            return list.ToArray();
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized)
            {
                return false;
            }
            // Any instance field declared in the engine assembly counts, whatever its type or
            // access, unless it is static, readonly or marked NonSerialized. So a stub field stays
            // out of copies only when it carries NonSerialized.
            if (f.DeclaringType.Assembly == engine)
            {
                return true;
            }
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(System.Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            System.Type e = ElementType(t);
            if (e != null)
            {
                return ElementType(e) == null && IsSerializableType(e);
            }
            if (t.Assembly == engine)
            {
                return t.IsValueType || (t.Attributes & TypeAttributes.Serializable) != 0;
            }
            if (t.IsAbstract || t.IsInterface || t.IsPointer || t.ContainsGenericParameters || typeof(System.Delegate).IsAssignableFrom(t)
                || t.Assembly == typeof(object).Assembly || (t.Namespace ?? "").StartsWith("System"))
            {
                return false;
            }
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        // The element type of a one-dimensional array or a List<T>; null for anything else.
        internal static System.Type ElementType(System.Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            }
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        internal static object New(System.Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null) != null)
            {
                return System.Activator.CreateInstance(t, true);
            }
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        // What Unity's serializer gives a loaded script: no serialized string, collection, event or [Serializable]
        // class left null, nested ones included.
        internal static void FillNulls(object target, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                System.Type t = f.FieldType;
                if (f.DeclaringType.Assembly == engine || typeof(Object).IsAssignableFrom(t) || t.IsValueType)
                {
                    continue;
                }
                object v = f.GetValue(target);
                if (v == null)
                {
                    f.SetValue(target, CopyValue(null, t, o => o, 0));
                }
                else if (depth < 10 && t != typeof(string) && ElementType(t) == null && !(v is UnityEventBase) && !(v is AnimationCurve))
                {
                    FillNulls(v, depth + 1);
                }
            }
        }

        internal static void CopyFields(object from, object to, System.Func<Object, Object> remap)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, remap, 0));
            }
        }

        // A serialized value as Unity's copy gives it: references into the copy remapped, collections and
        // [Serializable] classes new, and no null string, collection or serializable class.
        static object CopyValue(object v, System.Type t, System.Func<Object, Object> remap, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t))
            {
                return v == null ? null : remap((Object)v);
            }
            if (t == typeof(string))
            {
                return v ?? "";
            }
            if (t.IsPrimitive || t.IsEnum)
            {
                return v;
            }
            System.Type e = ElementType(t);
            if (e != null)
            {
                var src = (IList)v;
                int n = src == null ? 0 : src.Count;
                if (t.IsArray)
                {
                    System.Array arr = System.Array.CreateInstance(e, n);
                    for (int i = 0; i < n; i++)
                    {
                        arr.SetValue(CopyValue(src[i], e, remap, depth + 1), i);
                    }
                    return arr;
                }
                var list = (IList)System.Activator.CreateInstance(t);
                for (int i = 0; i < n; i++)
                {
                    list.Add(CopyValue(src[i], e, remap, depth + 1));
                }
                return list;
            }
            if (v is UnityEventBase ev)
            {
                return ev.CloneRemapped(remap);
            }
            if (v is AnimationCurve curve)
            {
                return new AnimationCurve(curve.keys);
            }
            if ((t.Assembly == engine && t.IsValueType) || !IsSerializableType(t) || depth > 10)
            {
                return v;
            }
            object copy = New(t);
            if (v != null)
            {
                foreach (FieldInfo f in Fields(t))
                {
                    f.SetValue(copy, CopyValue(f.GetValue(v), f.FieldType, remap, depth + 1));
                }
            }
            return copy;
        }
    }
}
