// Stand-in for the Unity engine: the frame loop (messages, coroutines, invokes, destroys), run by the host
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal enum Wait
        {
            NextFrame,
            Seconds,
            EndOfFrame,
            Routine
        }

        class PendingInvoke
        {
            public MonoBehaviour owner;
            public string methodName;
            public double time;
            public long serial;
        }

        // Slack for float frame lengths adding up to a wait's end.
        const double TimeEpsilon = 1e-5;

        internal static List<GameObject> objects = new List<GameObject>();
        static List<Coroutine> routines = new List<Coroutine>();
        static List<PendingInvoke> invokes = new List<PendingInvoke>();
        static List<Object> destroyQueue = new List<Object>();
        static Dictionary<Type, Dictionary<string, Named>> methodCache = new Dictionary<Type, Dictionary<string, Named>>();

        static int frameCount;
        static double time;
        // Counts every wait and invoke set up, so a phase only handles those set up before it began.
        static long serial;

        // Runs one frame of the given length.
        public static void RunFrame(float deltaTime)
        {
            frameCount++;
            time += deltaTime;
            // Unity caps deltaTime at Time.maximumDeltaTime, but here any frame length is taken as
            // given.
            Time.deltaTime = deltaTime;
            // Each frame runs exactly one FixedUpdate and physics step of the frame's length,
            // while Unity runs FixedUpdate zero or more times per frame on its own fixed step.
            Time.fixedDeltaTime = deltaTime;
            Time.time = (float)time;
            Input.BeginFrame();

            RunStarts();
            Broadcast("FixedUpdate");
            Physics2D.Step(deltaTime);
            Broadcast("Update");
            ResumeRoutines(false);
            RunInvokes();
            Animator.Step(deltaTime);
            Broadcast("LateUpdate");
            Camera.SendVisibilityMessages();
            ResumeRoutines(true);

            // Queued destroys happen after end-of-frame coroutines here, while Unity carries them
            // out before rendering, so before WaitForEndOfFrame resumes.
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        // Destroys every object at once (OnDisable, OnDestroy) and resets time, input, physics,
        // layer names and pending work.
        public static void Clear()
        {
            while (true)
            {
                GameObject root = null;
                foreach (GameObject go in objects)
                {
                    if (!go.destroyed && ReferenceEquals(go.transform.parent, null))
                    {
                        root = go;
                        break;
                    }
                }
                if (root == null)
                {
                    break;
                }
                DestroyNow(root);
            }
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            frameCount = 0;
            time = 0;
            serial = 0;
            Time.deltaTime = 0f;
            Time.fixedDeltaTime = 0.02f;
            Time.time = 0f;
            Input.Reset();
            Physics2D.Clear();
            LayerMask.Reset();
        }

        // ---- activity

        static void CollectTree(GameObject go, List<GameObject> result)
        {
            result.Add(go);
            foreach (Transform child in go.transform.children)
            {
                CollectTree(child.gameObject, result);
            }
        }

        // Sends what a change of activity calls for, in hierarchy order.
        internal static void RefreshActivation(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(root, tree);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    RefreshComponent(c);
                }
            }
        }

        // Awake the first time its object is active, then OnEnable / OnDisable as it goes live or
        // not; coroutines stop on an inactive object.
        internal static void RefreshComponent(Component c)
        {
            GameObject go = c.gameObject;
            if (c.destroyed || go.destroyed)
            {
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (!c.awoken && go.activeInHierarchy)
            {
                c.awoken = true;
                if (mb != null)
                {
                    Call(mb, "Awake");
                }
            }
            Behaviour b = c as Behaviour;
            if (b != null && !b.destroyed)
            {
                bool shouldLive = b.awoken && b.m_Enabled && go.activeInHierarchy;
                if (shouldLive && !b.live)
                {
                    b.live = true;
                    if (mb != null)
                    {
                        Call(mb, "OnEnable");
                    }
                }
                else if (!shouldLive && b.live)
                {
                    b.live = false;
                    if (mb != null)
                    {
                        Call(mb, "OnDisable");
                    }
                }
                Animator animator = b as Animator;
                if (animator != null && b.awoken)
                {
                    animator.Activated(go.activeInHierarchy);
                }
            }
            if (mb != null && !go.activeInHierarchy)
            {
                StopRoutines(mb, null);
            }
        }

        static bool IsLive(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.m_Enabled && mb.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        result.Add(mb);
                    }
                }
            }
            return result;
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in Behaviours())
                {
                    if (!mb.started && mb.awoken && IsLive(mb))
                    {
                        mb.started = true;
                        any = true;
                        // A Start that returns IEnumerator is only called here, so its body never
                        // runs, while Unity runs such a Start as a coroutine.
                        Call(mb, "Start");
                    }
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && IsLive(mb))
                {
                    Call(mb, message);
                }
            }
        }

        // ---- messages

        // The methods of that name on a script type, private and inherited ones included.
        class Named
        {
            public MethodInfo[] all;
            public MethodInfo withoutParameters;
        }

        static Named Methods(Type type, string name)
        {
            Dictionary<string, Named> byName;
            if (!methodCache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, Named>();
                methodCache[type] = byName;
            }
            Named found;
            if (!byName.TryGetValue(name, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition)
                        {
                            list.Add(m);
                        }
                    }
                }
                found = new Named();
                found.all = list.ToArray();
                found.withoutParameters = list.Find(delegate(MethodInfo m) { return m.GetParameters().Length == 0; });
                byName[name] = found;
            }
            return found;
        }

        // Exceptions thrown inside a message are logged, as the engine does, and the frame goes on.
        static object Run(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        static bool Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Methods(mb.GetType(), name).withoutParameters;
            if (m == null)
            {
                return false;
            }
            Run(m, mb, null);
            return true;
        }

        // A one-parameter method taking the value, else a method without parameters.
        internal static bool CallWith(MonoBehaviour mb, string name, bool hasValue, object value)
        {
            if (hasValue)
            {
                foreach (MethodInfo m in Methods(mb.GetType(), name).all)
                {
                    ParameterInfo[] p = m.GetParameters();
                    if (p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value)))
                    {
                        Run(m, mb, new object[] { value });
                        return true;
                    }
                }
            }
            return Call(mb, name);
        }

        // ---- invokes

        internal static void AddInvoke(MonoBehaviour mb, string name, float delay)
        {
            PendingInvoke invoke = new PendingInvoke();
            invoke.owner = mb;
            invoke.methodName = name;
            invoke.time = time + delay;
            invoke.serial = ++serial;
            invokes.Add(invoke);
        }

        static void RunInvokes()
        {
            long phase = serial;
            foreach (PendingInvoke invoke in invokes.ToArray())
            {
                if (invoke.serial > phase || invoke.time > time + TimeEpsilon)
                {
                    continue;
                }
                invokes.Remove(invoke);
                if (invoke.owner.destroyed)
                {
                    continue;
                }
                if (!Call(invoke.owner, invoke.methodName))
                {
                    Debug.LogError("Trying to Invoke method: " + invoke.owner.GetType().Name + "." + invoke.methodName + " couldn't be called.");
                }
            }
        }

        // ---- coroutines

        internal static IEnumerator CallForRoutine(MonoBehaviour mb, string name)
        {
            foreach (MethodInfo m in Methods(mb.GetType(), name).all)
            {
                if (m.GetParameters().Length == 0 && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                {
                    return (IEnumerator)Run(m, mb, null);
                }
            }
            return null;
        }

        // Runs it at once up to its first yield.
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            co.methodName = methodName;
            routines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                bool more;
                try
                {
                    more = co.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    more = false;
                }
                if (co.done)
                {
                    return;
                }
                if (!more)
                {
                    Finish(co);
                    return;
                }

                object y = co.routine.Current;
                co.waitFrame = frameCount;
                co.waitSerial = ++serial;
                co.waitOn = null;
                if (y is WaitForSeconds)
                {
                    co.wait = Wait.Seconds;
                    co.waitUntil = time + ((WaitForSeconds)y).seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    co.wait = Wait.EndOfFrame;
                }
                else if (y is Coroutine || y is IEnumerator)
                {
                    Coroutine inner = y as Coroutine;
                    if (inner == null)
                    {
                        inner = StartRoutine(co.owner, (IEnumerator)y, null);
                    }
                    if (inner.done)
                    {
                        continue;
                    }
                    co.wait = Wait.Routine;
                    co.waitOn = inner;
                }
                else
                {
                    // Any other yielded value, WaitForFixedUpdate or WWW included, resumes next
                    // frame here, while Unity waits for what those objects stand for.
                    co.wait = Wait.NextFrame;
                }
                return;
            }
        }

        // Whoever waits on a finished coroutine goes on at once.
        static void Finish(Coroutine co)
        {
            co.done = true;
            foreach (Coroutine waiting in routines.ToArray())
            {
                if (!waiting.done && waiting.wait == Wait.Routine && waiting.waitOn == co)
                {
                    Advance(waiting);
                }
            }
        }

        static void ResumeRoutines(bool endOfFrame)
        {
            long phase = serial;
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.done || co.waitSerial > phase)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                bool ready;
                if (endOfFrame)
                {
                    ready = co.wait == Wait.EndOfFrame;
                }
                else if (co.wait == Wait.NextFrame)
                {
                    ready = co.waitFrame < frameCount;
                }
                else if (co.wait == Wait.Seconds)
                {
                    ready = co.waitFrame < frameCount && time + TimeEpsilon >= co.waitUntil;
                }
                else if (co.wait == Wait.Routine)
                {
                    ready = co.waitOn.done;
                }
                else
                {
                    ready = false;
                }
                if (ready)
                {
                    Advance(co);
                }
            }
            routines.RemoveAll(delegate(Coroutine c) { return c.done; });
        }

        internal static void StopRoutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in routines)
            {
                if (ReferenceEquals(co.owner, owner) && (methodName == null || co.methodName == methodName))
                {
                    co.done = true;
                }
            }
        }

        // ---- destroys

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(go, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        SendDisable(c);
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        SendDestroy(c);
                    }
                }
                go.transform.AttachTo(null);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components)
                    {
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (component != null)
            {
                // Destroying a Transform silently does nothing here, while Unity refuses it with
                // an error.
                if (component is Transform)
                {
                    return;
                }
                SendDisable(component);
                SendDestroy(component);
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void SendDisable(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.live)
            {
                b.live = false;
                if (b is MonoBehaviour)
                {
                    Call((MonoBehaviour)b, "OnDisable");
                }
            }
        }

        static void SendDestroy(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.awoken)
                {
                    Call(mb, "OnDestroy");
                }
                // Invokes are cancelled with the coroutines, as Unity cancels a destroyed
                // behaviour's invokes.
                StopRoutines(mb, null);
                invokes.RemoveAll(delegate(PendingInvoke i) { return ReferenceEquals(i.owner, mb); });
            }
        }
    }
}
