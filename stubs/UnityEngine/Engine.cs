// Stand-in host for the Unity player loop: a plain engine with no rendering, physics or sound; not Unity.
// The host drives frames of a fixed simulated step; messages are found by name at any access level.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static float FrameStep = 0.05f;
        public static int BlankArrayLength = 40;
        public static bool QuitRequested;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> live = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(Object obj, float at)> delayedDestroys = new List<(Object, float)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static Queue<Action> later = new Queue<Action>();
        static int deferDepth;
        static readonly List<Component> pendingNew = new List<Component>(), pendingWake = new List<Component>();
        static bool inFixed, inEndOfFrame;

        internal class InvokeEntry { public MonoBehaviour owner; public string method; public float due, rate; }

        public static void Reset()
        {
            foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.parentT == null) DestroyNow(g);
            objects.Clear(); live.Clear(); destroyQueue.Clear(); delayedDestroys.Clear();
            coroutines.Clear(); invokes.Clear(); later.Clear(); pendingNew.Clear(); pendingWake.Clear(); deferDepth = 0;
            SceneManager.ResetState();
            PhotonNetwork.ResetState();
            PlayFab.Internal.Title.ResetState();
            Time.ResetState();
            Input.ResetState();
            PlayerPrefs.Reload();
            Resources.ResetState();
            Triggers.ResetState();
            ExitGames.Client.Photon.Chat.ChatClient.ResetServer();
            Facebook.Unity.FB.ResetState();
            QuitRequested = false;
        }

        public static void Later(Action a) => later.Enqueue(a);

        public static void RunSeconds(float seconds)
        {
            double end = Time.timeD + seconds - FrameStep * 0.001;
            while (Time.timeD < end) Frame();
        }

        public static void Frame()
        {
            Time.BeginFrame(FrameStep);
            Input.BeginFrame();
            int n = later.Count;
            for (int i = 0; i < n && later.Count > 0; i++) Guard(later.Dequeue());
            // What the host or a callback destroyed since the last frame is gone before a scene loads, as in Unity.
            ProcessDestroys();
            SceneManager.ProcessPending();
            foreach (var c in live.ToArray())
                if (c is Behaviour b && !b.destroyed && !b.started && b.enabled && b.notifiedEnabled)
                { b.started = true; Send(b, "Start"); }
            // Exactly one FixedUpdate pass runs per frame here, each covering FrameStep. Unity
            // runs FixedUpdate zero, one or several times per frame to keep pace with elapsed
            // time.
            inFixed = true; Call("FixedUpdate"); ResumeCoroutines(); inFixed = false;
            Triggers.Step();
            Call("Update");
            RunInvokes();
            ResumeCoroutines();
            Call("LateUpdate");
            inEndOfFrame = true; ResumeCoroutines(); inEndOfFrame = false;
            ProcessDestroys();
            Input.EndFrame();
            Time.EndFrame();
        }

        static void Call(string message)
        {
            foreach (var c in live.ToArray())
                if (c is Behaviour b && !b.destroyed && b.started && b.enabled && b.notifiedEnabled) Send(b, message);
        }

        public static void BroadcastAll(string method, params object[] args)
        {
            foreach (var c in live.ToArray())
                if (c is MonoBehaviour && !c.destroyed && c.go.activeInHierarchy) SendArgs(c, method, args ?? Array.Empty<object>());
        }

        /// <summary>
        /// No Collider is needed here. In Unity, mouse events only reach objects that have one.
        /// </summary>
        public static void Click(GameObject go)
        {
            foreach (var m in new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" })
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour b && !b.destroyed && b.enabled && go.activeInHierarchy) Send(b, m);
        }

        public static void KeyDown(KeyCode key) => Input.Press(key);

        // Marks a list whose children only the code makes: Transform.Find of a missing one gives null.
        public static void CodeMadeChildren(GameObject list) => list.transform.codeMadeChildren = true;

        public static void Quit()
        {
            foreach (var c in live.ToArray()) if (c is MonoBehaviour && !c.destroyed) Send(c, "OnApplicationQuit");
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type t, string name, int argc)
        {
            if (methods.TryGetValue((t, name, argc), out var m)) return m;
            for (var k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == argc);
            return methods[(t, name, argc)] = m;
        }
        internal static void Send(Component c, string name) => SendArgs(c, name, Array.Empty<object>());
        internal static bool SendArgs(Component c, string name, object[] args)
        {
            var m = FindMethod(c.GetType(), name, args.Length);
            if (m == null && args.Length > 1 && FindMethod(c.GetType(), name, 1) is MethodInfo one && one.GetParameters()[0].ParameterType == typeof(object[])) { m = one; args = new object[] { args }; }
            if (m == null && args.Length > 0) { m = FindMethod(c.GetType(), name, 0); args = Array.Empty<object>(); }
            if (m == null) return false;
            object r = null;
            try { r = m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            if (r is IEnumerator e2 && c is MonoBehaviour mb && !mb.destroyed) StartCoroutine(mb, e2, null);
            return true;
        }
        static void Guard(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

        // ---- objects and lifecycle ----
        internal static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;
        internal static IEnumerable<GameObject> Roots() => objects.Where(g => !g.destroyed && g.transform.parentT == null);

        internal static void Attach(GameObject go, Component c)
        {
            c.go = go;
            go.components.Add(c);
            if (!go.isAsset) live.Add(c);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go.destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) { Debug.LogError("Cannot add component of type " + type.Name); return null; }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.transform is RectTransform)) ToRect(go);
                return go.transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in req.types)
                    if (rt != null && !rt.IsAbstract && !go.components.Exists(c => !c.destroyed && rt.IsInstanceOfType(c))) AddComponent(go, rt);
            Component made = null;
            Defer(() => { made = (Component)Activator.CreateInstance(type, true); Attach(go, made); NewComponent(made); });
            return made;
        }
        internal static Component AddBlank(GameObject go, Type type) => type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) ? null : AddComponent(go, type);

        static void ToRect(GameObject go)
        {
            var old = go.transform; var rt = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            rt.go = go; rt.parentT = old.parentT;
            if (old.parentT != null) old.parentT.kids[old.parentT.kids.IndexOf(old)] = rt;
            rt.kids.AddRange(old.kids); foreach (var k in rt.kids) k.parentT = rt;
            go.components[go.components.IndexOf(old)] = rt;
            int i = live.IndexOf(old); if (i >= 0) live[i] = rt;
            go.transform = rt; old.destroyed = true;
        }

        internal static void NewComponent(Component c)
        {
            if (c.go.isAsset) Content.Fill(c); else pendingNew.Add(c);
        }

        // Runs build with Awake/OnEnable held back; afterwards new components get blank content, then wake in creation order.
        internal static void Defer(Action build)
        {
            deferDepth++;
            try { build(); }
            finally { deferDepth--; }
            if (deferDepth > 0) return;
            var news = pendingNew.ToList(); var wakes = pendingWake.ToList();
            pendingNew.Clear(); pendingWake.Clear();
            foreach (var c in news) if (!c.destroyed) Content.Fill(c);
            foreach (var c in news.Concat(wakes).Distinct().OrderBy(c => c.id))
                if (!c.destroyed && c.go.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (c.destroyed || !c.go.activeInHierarchy) return;
            if (c is Behaviour b && b.enabled && !b.notifiedEnabled) { b.notifiedEnabled = true; Send(b, "OnEnable"); }
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now)
            {
                if (deferDepth > 0) { pendingWake.AddRange(Subtree(go, true).SelectMany(g => g.components)); return; }
                foreach (var g in Subtree(go, true))
                    foreach (var c in g.components.ToArray())
                        if (!c.destroyed && g.activeInHierarchy) Wake(c);
            }
            else Sleep(Subtree(go, false));
        }

        static void Sleep(IEnumerable<GameObject> gos)
        {
            foreach (var g in gos.ToList())
                foreach (var c in g.components.ToArray())
                {
                    if (c is Behaviour b && b.notifiedEnabled) { b.notifiedEnabled = false; Send(b, "OnDisable"); }
                    if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
                }
        }

        static List<GameObject> Subtree(GameObject go, bool activeOnly)
        {
            var list = new List<GameObject>();
            void Walk(GameObject g) { if (activeOnly && !g.activeSelfFlag) return; list.Add(g); foreach (var k in g.transform.kids.ToArray()) Walk(k.gameObject); }
            Walk(go);
            return list;
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go == null || !b.awoken || !b.go.activeInHierarchy) return;
            if (b.enabled && !b.notifiedEnabled) { b.notifiedEnabled = true; Send(b, "OnEnable"); }
            else if (!b.enabled && b.notifiedEnabled) { b.notifiedEnabled = false; Send(b, "OnDisable"); }
        }

        /// <summary>
        /// A Transform passed here takes its whole GameObject with it. Unity refuses to destroy a
        /// Transform and logs an error.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed || obj.dying) return;
            obj.dying = true;
            if (obj is GameObject go)
            {
                var all = Subtree(go, false);
                Sleep(all);
                foreach (var g in all) foreach (var c in g.components.ToArray()) if (c.awoken && !c.destroyed && !c.dying) { c.dying = true; Send(c, "OnDestroy"); }
                go.transform.parentT?.kids.Remove(go.transform);
                go.transform.parentT = null;
                foreach (var g in all) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
                objects.RemoveAll(g => g.destroyed);
                live.RemoveAll(c => c.destroyed);
            }
            else if (obj is Transform) DestroyNow(((Transform)obj).go);
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.notifiedEnabled) { b.notifiedEnabled = false; Send(b, "OnDisable"); }
                if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
                live.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void ProcessDestroys()
        {
            foreach (var d in delayedDestroys.ToArray())
                if (d.at <= Time.time) { delayedDestroys.Remove(d); destroyQueue.Add(d.obj); }
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToArray(); destroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject)) return objects.Where(g => !g.destroyed && (includeInactive || g.activeInHierarchy)).ToArray();
            return live.Where(c => !c.destroyed && type.IsInstanceOfType(c) && (includeInactive || c.go.activeInHierarchy)).ToArray();
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) { Debug.LogError("Coroutine routine is null"); return null; }
            if (owner.go == null || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, method = method };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var co in coroutines.ToArray())
                if (ReferenceEquals(co.owner, owner) && match(co)) Finish(co);
        }

        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

        static void Step(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static void ResumeCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { Finish(co); continue; }
                if (Ready(co)) Step(co);
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case WaitForEndOfFrame _: return inEndOfFrame;
                case WaitForFixedUpdate _: return inFixed;
                case WaitForSeconds _: return !inFixed && !inEndOfFrame && Time.time >= co.resumeAt - 1e-5f;
                case AsyncOperation op: return !inFixed && !inEndOfFrame && op.isDone;
                case Coroutine other: return !inFixed && !inEndOfFrame && other.done;
                default: return !inFixed && !inEndOfFrame && co.lastFrame < Time.frameCount;
            }
        }

        // ---- invokes ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            if (FindMethod(owner.GetType(), method, 0) == null) { Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called."); return; }
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + Math.Max(0f, time), rate = rate });
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.OrderBy(i => i.due).ToArray())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.due > Time.time + 1e-5f) continue;
                if (inv.rate > 0f) inv.due += inv.rate; else invokes.Remove(inv);
                Send(inv.owner, inv.method);
            }
        }
    }

    public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }
}
