// Stand-in for Unity's player loop and MonoBehaviour: messages (Awake, Start, Update, mouse), coroutines and
// Invoke in simulated time. EngineHost is the host side, for player/ and the tests: load a scene built in
// code, keep objects as prefabs, step time, click, clear. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// A coroutine or an Invoke call waits in EngineHost's shared lists until Frame finds it due,
    /// and Step runs Frame once for each 0.02 seconds of simulated time.
    /// </summary>
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double wakeAt;
        internal bool endOfFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            EngineHost.Resume(co);
            return co;
        }

        public void Invoke(string methodName, float time)
        {
            EngineHost.invokes.Add((this, methodName, EngineHost.now + time));
        }

        public void CancelInvoke(string methodName)
        {
            EngineHost.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Unity's deltaTime is the measured length of the last frame, but here it is always the
        /// fixed FrameTime of 0.02 seconds.
        /// </summary>
        public static float deltaTime => EngineHost.FrameTime;
        public static float time => (float)EngineHost.now;
    }

    public static class EngineHost
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static double now;
        private static bool loading;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Builds a scene: objects made in <paramref name="build"/> get Awake once it is all built, as when Unity loads a scene.</summary>
        public static void Load(Action build)
        {
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (GameObject go in objects.ToArray()) WakeUp(go);
        }

        /// <summary>Keeps an object as an asset (a prefab): out of play, but readable and instantiable.</summary>
        public static T KeepAsPrefab<T>(T obj) where T : Object
        {
            (obj as GameObject ?? ((Component)(Object)obj).gameObject).isAsset = true;
            return obj;
        }

        public static IEnumerable<GameObject> Roots => objects.Where(go => go.Running && go.transform.parent == null);

        public static void Clear()
        {
            foreach (GameObject go in objects.Where(go => go.transform.parent == null).ToArray()) Object.Destroy(go);
            coroutines.Clear();
            invokes.Clear();
            now = 0;
        }

        public static void Step(float seconds)
        {
            for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds / FrameTime)); i < n; i++) Frame();
        }

        /// <summary>A mouse click on the object: OnMouseDown, OnMouseUp and OnMouseUpAsButton to its behaviours.</summary>
        public static void Click(GameObject go)
        {
            // Unity sends mouse messages only to active objects that have a collider, but here
            // every live component of the object gets them, whatever the object's state or
            // colliders.
            foreach (string message in new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" })
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c) Send(c, message);
                }
            }
        }

        internal static void WakeUp(GameObject root)
        {
            if (loading || !root.Running) return;
            foreach (Component c in root.GetComponentsInChildren<Component>())
            {
                if (c.awoken || !c) continue;
                c.awoken = true;
                Send(c, "Awake");
            }
        }

        private static void Frame()
        {
            now += FrameTime;
            Component[] live = objects.Where(go => go.Running).SelectMany(go => go.components).ToArray();
            foreach (Component c in live)
            {
                if (c.started || !c) continue;
                c.started = true;
                Send(c, "Start");
            }
            foreach (Component c in live)
            {
                if (c) Send(c, "Update");
            }
            foreach (var due in invokes.Where(i => i.at <= now + 1e-6).ToArray())
            {
                invokes.Remove(due);
                if (due.owner) Send(due.owner, due.method);
            }
            foreach (Coroutine co in coroutines.Where(co => !co.endOfFrame && co.wakeAt <= now + 1e-6).ToArray()) Resume(co);
            foreach (Coroutine co in coroutines.Where(co => co.endOfFrame).ToArray()) Resume(co);
        }

        internal static void Resume(Coroutine co)
        {
            coroutines.Remove(co);
            // Unity also stops a behaviour's coroutines when its object is deactivated, but here
            // only a destroyed owner ends them.
            if (!co.owner) return;
            if (!co.routine.MoveNext()) return;
            co.endOfFrame = co.routine.Current is WaitForEndOfFrame;
            // Yielding another Coroutine waits one frame here, whereas Unity waits until that
            // coroutine has finished.
            co.wakeAt = now + (co.routine.Current is WaitForSeconds w ? w.seconds : FrameTime);
            coroutines.Add(co);
        }

        // Unity finds its messages whatever their access level
        private static void Send(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m == null) return;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            return methods[(type, name)] = found;
        }
    }
}
