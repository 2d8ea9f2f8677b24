/*
 * Stand-in for Unity's player loop and scene manager, and the host's side of the engine: the
 * current scene's objects, prefab assets, the frame (pending Starts, Updates, animators and
 * particle systems, end-of-frame Destroy, then LoadLevel), the message calls and the held input.
 * The player stand-in and the tests drive the game through it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1.0f / 60.0f;

        // Builds the named scene's objects; set by the host.
        public static Action<string> SceneBuilder;

        // Where Debug.Log, the scene loads and the sounds are written.
        public static Action<string> Log = Console.WriteLine;

        public static bool QuitRequested { get; internal set; }

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<Object> s_Destroyed = new List<Object>();
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        internal static string s_PendingLevel;

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static void MakeAsset(GameObject go)
        {
            go.m_IsAsset = true;
            s_Objects.Remove(go);
            foreach (Transform child in go.transform)
            {
                MakeAsset(child.gameObject);
            }
        }

        // A prefab: made outside every scene, never updated nor found, kept across scene loads.
        public static GameObject NewPrefab(string name, params Type[] components)
        {
            bool isUI = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            GameObject go = new GameObject(name, isUI ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            MakeAsset(go);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                {
                    go.AddComponent(type);
                }
            }
            return go;
        }

        internal static GameObject[] SceneObjects()
        {
            return s_Objects.ToArray();
        }

        internal static List<Component> ActiveComponents()
        {
            List<Component> found = new List<Component>();
            foreach (GameObject go in s_Objects)
            {
                if (go.activeInHierarchy)
                {
                    found.AddRange(go.m_Components);
                }
            }
            return found;
        }

        // Holds the named buttons, axes and keys (name to value) for the coming frames.
        public static void Hold(IDictionary<string, float> held)
        {
            Input.s_Held = new Dictionary<string, float>(held);
        }

        // Ends the scene's objects that are not kept and builds the named scene.
        public static void LoadScene(string name)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && !go.transform.root.gameObject.m_Kept)
                {
                    DestroyNow(go);
                }
            }
            Log("[scene] " + name);
            SceneBuilder(name);
        }

        // Ends every object, kept ones included, and the held input: a fresh start for a test.
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                DestroyNow(go);
            }
            s_Destroyed.Clear();
            s_PendingLevel = null;
            QuitRequested = false;
            Time.timeScale = 1.0f;
            Hold(new Dictionary<string, float>());
            Input.s_Previous = new Dictionary<string, float>();
        }

        public static void Frame()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (Component component in ActiveComponents())
            {
                if (component is MonoBehaviour behaviour)
                {
                    behaviours.Add(behaviour);
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (IsRunnable(behaviour) && !behaviour.m_Started)
                {
                    behaviour.m_Started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (IsRunnable(behaviour) && behaviour.m_Started)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (Component component in ActiveComponents())
            {
                if (component is Animator animator && animator.enabled)
                {
                    animator.Advance(Time.deltaTime);
                }
                else if (component is ParticleSystem particleSystem)
                {
                    particleSystem.Advance(Time.deltaTime);
                }
            }
            FlushDestroyed();
            if (s_PendingLevel != null)
            {
                string level = s_PendingLevel;
                s_PendingLevel = null;
                LoadScene(level);
            }
            Input.s_Previous = Input.s_Held;
        }

        // Sends OnApplicationQuit to every behaviour, as Unity does before the player stops.
        public static void Quit()
        {
            foreach (Component component in ActiveComponents())
            {
                if (component is MonoBehaviour)
                {
                    Send(component, "OnApplicationQuit");
                }
            }
            FlushDestroyed();
        }

        private static bool IsRunnable(MonoBehaviour behaviour)
        {
            return !behaviour.m_Destroyed && !behaviour.m_PendingDestroy && !behaviour.gameObject.m_PendingDestroy
                && behaviour.isActiveAndEnabled;
        }

        internal static void Destroy(Object obj)
        {
            if (!Object.IsNull(obj))
            {
                obj.m_PendingDestroy = true;
                s_Destroyed.Add(obj);
            }
        }

        private static void FlushDestroyed()
        {
            Object[] destroyed = s_Destroyed.ToArray();
            s_Destroyed.Clear();
            foreach (Object obj in destroyed)
            {
                if (obj.m_Destroyed)
                {
                    continue;
                }
                if (obj is GameObject go)
                {
                    DestroyNow(go);
                }
                else
                {
                    Component component = (Component)obj;
                    component.gameObject.m_Components.Remove(component);
                    component.m_Destroyed = true;
                }
            }
        }

        private static void DestroyNow(GameObject go)
        {
            foreach (Transform child in go.transform)
            {
                DestroyNow(child.gameObject);
            }
            foreach (Component component in go.m_Components)
            {
                component.m_Destroyed = true;
            }
            go.m_Destroyed = true;
            s_Objects.Remove(go);
            if (go.transform.m_Parent != null)
            {
                go.transform.m_Parent.m_Children.Remove(go.transform);
            }
        }

        // Runs Awake once on each behaviour of an active object of the scene and its children.
        internal static void Awaken(GameObject go)
        {
            if (go.m_IsAsset || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.m_Components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.m_Awoken)
                {
                    behaviour.m_Awoken = true;
                    Send(behaviour, "Awake");
                }
            }
            foreach (Transform child in go.transform)
            {
                Awaken(child.gameObject);
            }
        }

        // Calls the named message, whatever its access, on the class or a base class. An
        // exception is written to the log and the frame goes on, as in Unity.
        internal static void Send(Component component, string methodName)
        {
            Type type = component.GetType();
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, methodName);
            if (!s_Methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(methodName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                        null, Type.EmptyTypes, null);
                }
                s_Methods[key] = method;
            }
            if (method != null)
            {
                try
                {
                    method.Invoke(component, null);
                }
                catch (TargetInvocationException e)
                {
                    Log(e.InnerException.ToString());
                }
            }
        }
    }
}
