/*
 * Stand-in for Unity's serializer, as Instantiate and AddComponent use it. Instantiate makes each
 * component of the copy a new instance, then copies only the serialized fields (public or
 * [SerializeField], of serializable types); references to objects inside the copied hierarchy
 * point at their copies. A serialized string, array, list or [Serializable] class is never left
 * null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serializer
    {
        /// <summary>
        /// Past seven levels of nesting, a value is not copied but rebuilt by NewValue, which gives
        /// null for a class; Unity's own serializer allows ten levels.
        /// </summary>
        private const int MaxDepth = 7;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject copy = Clone(original, null, copies, sources);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component source in sources)
            {
                CopyFields(source, copies[source], source.GetType(), copies, 0);
            }
            EngineHost.Awaken(copy);
            return copy;
        }

        private static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> copies, List<Component> sources)
        {
            Transform from = original.transform;
            GameObject go = new GameObject(original.name, from is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.layer = original.layer;
            go.m_Active = original.m_Active;
            Transform to = go.transform;
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_Rotation = from.m_Rotation;
            to.m_LocalScale = from.m_LocalScale;
            if (from is RectTransform rect)
            {
                ((RectTransform)to).sizeDelta = rect.sizeDelta;
            }
            if (parent != null)
            {
                to.m_Parent = parent;
                parent.m_Children.Add(to);
            }
            copies[original] = go;
            copies[from] = to;
            foreach (Component component in original.m_Components)
            {
                if (!(component is Transform))
                {
                    Component instance = (Component)Activator.CreateInstance(component.GetType(), true);
                    go.Attach(instance);
                    copies[component] = instance;
                    sources.Add(component);
                }
            }
            foreach (Transform child in from.m_Children)
            {
                Clone(child.gameObject, to, copies, sources);
            }
            return go;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    bool marked = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
                    if (marked && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializable(field.FieldType))
                    {
                        yield return field;
                    }
                }
            }
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                // A jagged array or a list of lists counts as serializable here, while Unity does
                // not serialize an array or list whose elements are themselves arrays or lists.
                return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            }
            if (IsList(type))
            {
                return IsSerializable(type.GetGenericArguments()[0]);
            }
            // [Serializable] classes and structs of the game and the engine, not .NET's own.
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && type.Assembly != typeof(object).Assembly;
        }

        private static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> copies, int depth)
        {
            foreach (FieldInfo field in SerializedFields(type))
            {
                field.SetValue(to, Copy(field.GetValue(from), field.FieldType, copies, depth + 1));
            }
        }

        private static object Copy(object value, Type type, Dictionary<Object, Object> copies, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                return value != null && copies.TryGetValue((Object)value, out Object copy) ? copy : value;
            }
            if (value == null || depth > MaxDepth)
            {
                return NewValue(type, depth);
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return value;
            }
            if (type.IsArray)
            {
                Array from = (Array)value;
                Array to = Array.CreateInstance(type.GetElementType(), from.Length);
                for (int i = 0; i < from.Length; i++)
                {
                    to.SetValue(Copy(from.GetValue(i), type.GetElementType(), copies, depth), i);
                }
                return to;
            }
            if (IsList(type))
            {
                IList to = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    to.Add(Copy(item, type.GetGenericArguments()[0], copies, depth));
                }
                return to;
            }
            // A struct arrives boxed, as a copy of its own; a class gets a new instance.
            object result = type.IsValueType ? value : Activator.CreateInstance(type, true);
            CopyFields(value, result, type, copies, depth);
            return result;
        }

        private static object NewValue(Type type, int depth)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            if (depth > MaxDepth)
            {
                return null;
            }
            object value = Activator.CreateInstance(type, true);
            FillNulls(value, type, depth);
            return value;
        }

        // Gives each serialized field that is null the value Unity's serializer gives it.
        public static void FillNulls(object target, Type type, int depth)
        {
            foreach (FieldInfo field in SerializedFields(type))
            {
                if (field.GetValue(target) == null && !typeof(Object).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(target, NewValue(field.FieldType, depth + 1));
                }
            }
        }
    }
}
