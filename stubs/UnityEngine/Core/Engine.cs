// Engine stand-in: the frame loop, message dispatch and the host's API (class Engine).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static int s_Suppress;
        internal static int s_Version;
        internal static List<GameObject> s_GameObjects = new List<GameObject>();
        internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        static List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
        static Dictionary<Type, object> s_LiveCache = new Dictionary<Type, object>();
        static int s_LiveVersion = -1;
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();
        internal static bool s_InFrame;
        internal static Dictionary<string, KeyValuePair<int, Action>> s_Scenes = new Dictionary<string, KeyValuePair<int, Action>>();
        internal static Scene s_ActiveScene;
        internal static string s_PendingScene;

        internal static double s_Time, s_UnscaledTime;
        internal const float FixedDeltaTime = 0.02f;
        internal static float s_DeltaTime, s_UnscaledDeltaTime, s_TimeScale = 1f;
        internal static int s_FrameCount;

        public static TextWriter Log = Console.Out;
        public static bool QuitRequested;
        static string s_PrefsFile;
        public static string PrefsFile { get { return s_PrefsFile; } set { s_PrefsFile = value; PlayerPrefs.s_Loaded = false; } }

        public static void SetAxis(string name, float value) { Input.s_Axes[name] = value; }
        public static void SetButton(string name, bool pressed) { Input.s_ButtonsHeld[name] = pressed; }
        public static void PressKey(KeyCode key) { Input.s_KeysPending.Add(key); }
        public static void SetTouchCount(int count) { Input.s_TouchCount = count; }

        public static void RegisterScene(string name, int buildIndex, Action build) { s_Scenes[name] = new KeyValuePair<int, Action>(buildIndex, build); }

        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name);
            go.m_IsPrefabRoot = true;
            s_Version++;
            return go;
        }

        public static void Reset()
        {
            s_Suppress = 0;
            s_Version++;
            foreach (GameObject go in s_GameObjects) { go.m_Destroyed = true; foreach (Component c in go.m_Components) c.m_Destroyed = true; }
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_PendingStart.Clear();
            s_DestroyQueue.Clear();
            s_LiveCache.Clear();
            Coroutines.s_All.Clear();
            Invokes.s_All.Clear();
            s_Scenes.Clear();
            s_ActiveScene = default(Scene);
            s_PendingScene = null;
            s_InFrame = false;
            s_Time = s_UnscaledTime = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0;
            s_TimeScale = 1f;
            s_FrameCount = 0;
            Coroutines.s_FixedSteps = 0;
            Input.Reset();
            PlayerPrefs.s_Prefs.Clear();
            PlayerPrefs.s_Loaded = false;
            SceneManager.Internal_Reset();
            Physics.Internal_Reset();
            QuitRequested = false;
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        public static void Frame()
        {
            s_InFrame = true;
            try
            {
                s_FrameCount++;
                // Every frame here lasts exactly 0.02 seconds of unscaled time, so one FixedUpdate
                // runs per frame whenever the time scale is above zero; in Unity, frame time
                // follows real elapsed time, and a frame can run zero or several fixed steps.
                s_UnscaledDeltaTime = FixedDeltaTime;
                s_DeltaTime = FixedDeltaTime * s_TimeScale;
                s_UnscaledTime += 0.02;
                s_Time += s_DeltaTime;
                Input.NewFrame();
                RunStarts();
                if (s_DeltaTime > 0)
                {
                    Broadcast("FixedUpdate");
                    if (Physics.autoSimulation) Physics.Internal_Step(FixedDeltaTime);
                    Coroutines.s_FixedSteps++;
                    Coroutines.RunPhase(Coroutines.Phase.Fixed);
                }
                RunStarts();
                Broadcast("Update");
                Coroutines.RunPhase(Coroutines.Phase.Update);
                Invokes.Run();
                Animator.Internal_StepAll(s_DeltaTime);
                RunStarts();
                Broadcast("LateUpdate");
                RunDestroys();
            }
            finally { s_InFrame = false; }
            if (s_PendingScene != null)
            {
                string scene = s_PendingScene;
                s_PendingScene = null;
                DoLoadScene(scene);
            }
        }

        internal static void AddGameObject(GameObject go) { s_GameObjects.Add(go); s_Version++; }
        internal static void AddBehaviour(MonoBehaviour mb) { s_Behaviours.Add(mb); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < s_GameObjects.Count; i++)
                if (s_GameObjects[i].InScene) yield return s_GameObjects[i];
        }

        internal static List<T> Live<T>() where T : Component
        {
            if (s_LiveVersion != s_Version) { s_LiveCache.Clear(); s_LiveVersion = s_Version; }
            if (s_LiveCache.TryGetValue(typeof(T), out object cached)) return (List<T>)cached;
            var list = new List<T>();
            foreach (GameObject go in s_GameObjects)
            {
                if (!go.InScene || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                    if (c is T t && !c.m_Destroyed && (!(c is Behaviour b) || b.enabled)) list.Add(t);
            }
            s_LiveCache[typeof(T)] = list;
            return list;
        }

        static bool IsLive(GameObject go) { return !go.m_Destroyed && !go.m_Dying && go.m_ActiveSelf; }

        internal static void UpdateActive(GameObject go)
        {
            if (s_Suppress > 0 || go.m_Destroyed) return;
            Transform p = go.m_Transform.m_Parent;
            bool parentActive = p == null ? !go.IsAsset : (p.m_GameObject.InScene && p.m_GameObject.activeInHierarchy);
            Refresh(go, parentActive);
        }

        static bool ActiveNow(GameObject go) { return go.InScene && go.activeInHierarchy; }

        static void Refresh(GameObject go, bool parentActive)
        {
            bool active = parentActive && IsLive(go);
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                if (active && !mb.m_Awoken)
                {
                    mb.m_Awoken = true;
                    Call(mb, "Awake", null, false);
                    active = ActiveNow(go);
                }
                bool should = active && mb.enabled && !mb.m_Destroyed;
                if (should && !mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = true;
                    if (!mb.m_Started && !mb.m_StartPending) { mb.m_StartPending = true; s_PendingStart.Add(mb); }
                    Call(mb, "OnEnable", null, false);
                    active = ActiveNow(go);
                }
                else if (!should && mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    Call(mb, "OnDisable", null, false);
                    active = ActiveNow(go);
                }
            }
            if (go.m_WasActive && !active)
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb) Coroutines.Stop(mb, x => true);
            go.m_WasActive = active;
            foreach (Transform ch in go.m_Transform.m_Children.ToArray())
                if (ch.m_Parent == go.m_Transform) Refresh(ch.m_GameObject, active);
        }

        static void RunStarts()
        {
            if (s_PendingStart.Count == 0) return;
            MonoBehaviour[] pending = s_PendingStart.ToArray();
            s_PendingStart.Clear();
            foreach (MonoBehaviour mb in pending)
            {
                mb.m_StartPending = false;
                if (mb.m_Destroyed || mb.m_Started) continue;
                if (!mb.m_OnEnableCalled) continue;
                mb.m_Started = true;
                Call(mb, "Start", null, false);
            }
        }

        static void Broadcast(string message)
        {
            int n = s_Behaviours.Count;
            for (int i = 0; i < n && i < s_Behaviours.Count; i++)
            {
                MonoBehaviour mb = s_Behaviours[i];
                if (mb.m_Destroyed || !mb.m_Started || !mb.m_OnEnableCalled) continue;
                Call(mb, message, null, false);
            }
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            found = list.ToArray();
            s_Methods[(type, name)] = found;
            return found;
        }

        internal static object Call(object target, string name, object arg, bool hasArg)
        {
            MethodInfo[] ms = Methods(target.GetType(), name);
            if (ms.Length == 0) return null;
            MethodInfo pick = null;
            foreach (MethodInfo m in ms)
                if (m.GetParameters().Length == (hasArg ? 1 : 0)) { pick = m; break; }
            if (pick == null) pick = ms[0];
            object[] args = null;
            ParameterInfo[] ps = pick.GetParameters();
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                object a = arg;
                if (a != null && !pt.IsInstanceOfType(a) && a is IConvertible && typeof(IConvertible).IsAssignableFrom(pt)) a = Convert.ChangeType(a, pt);
                if (a == null && pt.IsValueType) a = Activator.CreateInstance(pt);
                args = new[] { a };
            }
            try { return pick.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, s_Time + t));
        }

        static void RunDestroys()
        {
            while (true)
            {
                int i = s_DestroyQueue.FindIndex(e => e.Value <= s_Time + 1e-6);
                if (i < 0) break;
                Object obj = s_DestroyQueue[i].Key;
                s_DestroyQueue.RemoveAt(i);
                if (obj) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            // Objects that are neither GameObjects nor components fall through to the last branch
            // and are only marked destroyed, with no OnDisable or OnDestroy; Unity sends both
            // messages to a ScriptableObject it destroys.
            if (obj is GameObject go)
            {
                if (go.m_Dying) return;
                var all = new List<GameObject>();
                Gather(go.m_Transform, all);
                foreach (GameObject g in all) g.m_Dying = true;
                UpdateActive(go);
                foreach (GameObject g in all)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Call(mb, "OnDestroy", null, false);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components) Kill(c);
                    g.m_Destroyed = true;
                }
                if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                go.m_Transform.m_Parent = null;
                s_GameObjects.RemoveAll(g => g.m_Destroyed);
                s_Version++;
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; Call(mb, "OnDisable", null, false); }
                    if (mb.m_Awoken && !mb.m_Destroyed) Call(mb, "OnDestroy", null, false);
                }
                Kill(c);
                c.m_GameObject.m_Components.Remove(c);
                s_Version++;
            }
            else obj.m_Destroyed = true;
        }

        static void Kill(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb) { Coroutines.Stop(mb, x => true); Invokes.Cancel(mb, null); }
        }

        static void Gather(Transform t, List<GameObject> all)
        {
            all.Add(t.m_GameObject);
            foreach (Transform c in t.m_Children) Gather(c, all);
        }

        internal static void LoadScene(string name)
        {
            if (!s_Scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            // Outside a frame, this stub loads the scene at once, while Unity's
            // SceneManager.LoadScene never loads immediately and completes in the next frame.
            if (s_InFrame) s_PendingScene = name;
            else DoLoadScene(name);
        }

        static void DoLoadScene(string name)
        {
            foreach (GameObject go in s_GameObjects.ToArray())
                if (go.InScene && go.m_Transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
            KeyValuePair<int, Action> scene = s_Scenes[name];
            s_ActiveScene = new Scene(name, scene.Key);
            s_Suppress++;
            try { scene.Value?.Invoke(); }
            finally { s_Suppress--; }
            ActivateAll();
            SceneManager.Internal_RaiseLoaded(s_ActiveScene);
        }

        internal static void ActivateAll()
        {
            if (s_Suppress > 0) return;
            foreach (GameObject go in s_GameObjects.ToArray())
                if (go.m_Transform.m_Parent == null) UpdateActive(go);
        }
    }
}
