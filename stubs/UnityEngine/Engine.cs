// Stand-in for the Unity engine's player loop: the scene's objects, their messages, invokes, coroutines and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float time;
            public float repeat;
        }

        internal static List<GameObject> scene = new List<GameObject>();
        internal static Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static List<Object> assets = new List<Object>();
        static List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        static List<InvokeEntry> invokes = new List<InvokeEntry>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static int building;
        static List<GameObject> built = new List<GameObject>();
        internal static int sceneToLoad = -1;
        static float fixedAccumulator;
        static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        // The scene's objects, destroyed, so that cached references to them compare equal to null;
        // Host.Reset then sets the engine's state back to its start.
        internal static void Clear()
        {
            foreach (GameObject go in scene.ToArray())
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return scene.Where(go => !go.destroyed).ToArray();
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!includeInactive && !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (Component c in go.components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                        yield return c;
            }
        }

        internal static void AddToScene(GameObject go)
        {
            go.inScene = true;
            scene.Add(go);
            if (building > 0)
                built.Add(go);
        }

        internal static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            go.inScene = false;
            scene.Remove(go);
            built.Remove(go);
            foreach (Transform child in go.transform.children)
                MarkAsset(child.gameObject);
        }

        static bool Live(GameObject go)
        {
            return go.inScene && !go.destroyed && building == 0;
        }

        // Runs build with messages held; what it made gets Awake and OnEnable after it.
        internal static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building > 0)
                return;
            GameObject[] made = built.ToArray();
            built.Clear();
            // A loaded scene's objects start before those that their Awakes make.
            foreach (GameObject go in made)
                if (go.inScene && go.activeInHierarchy)
                    pendingStarts.AddRange(go.components.OfType<MonoBehaviour>());
            foreach (GameObject go in made)
                if (go.inScene && go.activeInHierarchy)
                    AwakeAndEnable(go, false);
        }

        internal static void ComponentAdded(Component c)
        {
            if (Live(c.gameObject) && c.gameObject.activeInHierarchy)
                AwakeAndEnable(c);
        }

        static void AwakeAndEnable(Component c)
        {
            if (c.destroyed)
                return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake", null, false);
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.enabledValue && !c.enabledCalled && c.gameObject.activeInHierarchy)
            {
                c.enabledCalled = true;
                Send(c, "OnEnable", null, false);
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !mb.started && !pendingStarts.Contains(mb))
                pendingStarts.Add(mb);
        }

        static void AwakeAndEnable(GameObject go, bool recurse)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                    return;
                AwakeAndEnable(c);
            }
            if (recurse)
                foreach (Transform child in go.transform.children.ToArray())
                    if (child.gameObject.activeInHierarchy)
                        AwakeAndEnable(child.gameObject, true);
        }

        internal static void Activate(GameObject go)
        {
            if (Live(go))
                AwakeAndEnable(go, true);
        }

        internal static void Deactivate(GameObject go)
        {
            if (!Live(go))
                return;
            foreach (GameObject g in Hierarchy(go))
            {
                foreach (Coroutine co in coroutines.Where(co => co.owner.gameObject == g).ToArray())
                    co.done = true;
                foreach (Component c in g.components.ToArray())
                    if (c.enabledCalled)
                    {
                        c.enabledCalled = false;
                        Send(c, "OnDisable", null, false);
                    }
            }
        }

        internal static void ParentChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset || (go.transform.parent != null && go.transform.root.gameObject.isAsset))
            {
                if (!go.isAsset)
                    MarkAsset(go);
                return;
            }
            if (!wasActive && go.activeInHierarchy)
                Activate(go);
            else if (wasActive && !go.activeInHierarchy)
                Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!Live(b.gameObject) || !b.gameObject.activeInHierarchy)
                return;
            if (b.enabledValue)
                AwakeAndEnable(b);
            else if (b.enabledCalled)
            {
                b.enabledCalled = false;
                Send(b, "OnDisable", null, false);
            }
        }

        static List<GameObject> Hierarchy(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            all.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
                all.AddRange(Hierarchy(child.gameObject));
            return all;
        }

        // Messages: found by name on the component's class, the lowest declaration winning.
        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                MethodInfo[] methods = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod).ToArray();
                if (methods.Length > 0)
                {
                    found = methods.OrderByDescending(m => m.GetParameters().Length).First();
                    break;
                }
            }
            methodCache[key] = found;
            return found;
        }

        internal static object Call(Component c, string name, object arg, bool hasArg)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null)
                return null;
            object[] args = new object[0];
            if (m.GetParameters().Length == 1)
            {
                Type p = m.GetParameters()[0].ParameterType;
                if (hasArg && (arg == null || p.IsInstanceOfType(arg)))
                    args = new object[] { arg };
                else if (!hasArg)
                    args = new object[] { p.IsValueType ? Activator.CreateInstance(p) : null };
                else
                    return null;
            }
            return m.Invoke(c, args);
        }

        internal static void Send(Component c, string name, object arg, bool hasArg)
        {
            if (c.destroyed || !(c is MonoBehaviour))
                return;
            try
            {
                object result = Call(c, name, arg, hasArg);
                IEnumerator routine = result as IEnumerator;
                // Any message that returns an IEnumerator runs as a coroutine here, Update and
                // Awake included; Unity allows this only for some messages, such as Start.
                if (routine != null)
                    StartCoroutine((MonoBehaviour)c, routine, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static void SendToAll(string name, Func<MonoBehaviour, bool> filter)
        {
            foreach (GameObject go in SceneObjects())
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed && filter(mb))
                        Send(mb, name, null, false);
                }
        }

        internal static void Broadcast(string name, object arg, bool hasArg)
        {
            foreach (GameObject go in SceneObjects())
                foreach (Component c in go.components.ToArray())
                    Send(c, name, arg, hasArg);
        }

        // Instantiate: the copy made anew, with the original's serialized fields.
        internal static Object Instantiate(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (source == null && original is Component)
                source = ((Component)original).gameObject;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject clone = CloneObjects(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToArray())
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map);
            clone.name = source.name + "(Clone)";
            building++;
            try
            {
                if (parent != null)
                    clone.transform.SetParent(parent, placed);
                if (placed)
                {
                    clone.transform.position = position;
                    clone.transform.rotation = rotation;
                }
                else if (parent == null)
                {
                    clone.transform.localPosition = source.transform.localPosition;
                    clone.transform.localRotation = source.transform.localRotation;
                }
            }
            finally
            {
                building--;
            }
            if (clone.transform.root.gameObject.isAsset)
                MarkAsset(clone);
            else if (building == 0)
                Activate(clone);
            if (original is Component)
                return (Object)map[original];
            return clone;
        }

        static GameObject CloneObjects(GameObject source, Dictionary<object, object> map)
        {
            GameObject clone = new GameObject(source.name, false);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.activeSelfValue = source.activeSelfValue;
            map[source] = clone;
            if (source.transform is RectTransform)
                clone.transform.ReplaceWith(new RectTransform());
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectValue = clone;
                Behaviour b = c as Behaviour;
                if (b != null)
                    ((Behaviour)copy).enabledValue = b.enabledValue;
                clone.components.Add(copy);
                map[c] = copy;
            }
            AddToScene(clone);
            foreach (Transform child in source.transform.children)
            {
                GameObject childClone = CloneObjects(child.gameObject, map);
                childClone.transform.parentValue = clone.transform;
                clone.transform.children.Add(childClone.transform);
            }
            return clone;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            bool engineType = type.Assembly == typeof(Engine).Assembly;
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform))
                    continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly)
                        continue;
                    if (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        yield return f;
                }
            }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            // A null stays null here; Unity's serializer would give the copy an empty string or,
            // for a serializable class, a new instance instead.
            if (value == null)
                return null;
            if (value is Object)
            {
                object mapped;
                if (map.TryGetValue(value, out mapped))
                    return mapped;
                return value;
            }
            Type type = value.GetType();
            // Delegates are shared with the original here, unlike Unity, which does not serialize
            // them and leaves the copy's own initial value.
            if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate)
                return value;
            Array array = value as Array;
            // Nested arrays and lists are copied too here, though Unity's serializer skips such
            // fields and leaves the copy's own initial value.
            if (array != null)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    list.Add(CopyValue(item, map));
                return list;
            }
            if (type.IsValueType)
                return value;
            if (type.IsSerializable || type.Assembly == typeof(Engine).Assembly)
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            // An object whose class is neither serializable nor an engine type is shared with the
            // original here; Unity does not serialize such a field, so its copy keeps the field's
            // initial value.
            return value;
        }

        // Destroy: at the end of the frame, or after a delay.
        internal static void DestroyLater(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                if (go.inScene && go.activeInHierarchy)
                    Deactivate(go);
                foreach (GameObject g in Hierarchy(go))
                {
                    foreach (Component c in g.components.ToArray())
                        if (c.awoken)
                            Send(c, "OnDestroy", null, false);
                    foreach (Component c in g.components)
                        c.destroyed = true;
                    g.destroyed = true;
                    scene.Remove(g);
                }
                if (go.transform.parentValue != null)
                    go.transform.parentValue.children.Remove(go.transform);
            }
            else if (comp != null)
            {
                if (comp.enabledCalled)
                {
                    comp.enabledCalled = false;
                    Send(comp, "OnDisable", null, false);
                }
                if (comp.awoken)
                    Send(comp, "OnDestroy", null, false);
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
            }
            else
                obj.destroyed = true;
        }

        // Invokes and coroutines.
        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            InvokeEntry e = new InvokeEntry();
            e.target = target;
            e.method = method;
            e.time = Time.time + delay;
            e.repeat = repeat;
            invokes.Add(e);
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(e => e.target == target && (method == null || e.method == method));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.methodName = methodName;
            if (routine == null)
            {
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName, Coroutine which)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner && (which == null || co == which) && (methodName == null || co.methodName == methodName))
                    co.done = true;
        }

        static bool Waiting(Coroutine co)
        {
            if (co.waitingFor == null)
                return false;
            if (co.waitingFor is WaitForSeconds)
                return Time.time < co.resumeTime;
            Coroutine other = co.waitingFor as Coroutine;
            if (other != null)
                return !other.done;
            CustomYieldInstruction custom = co.waitingFor as CustomYieldInstruction;
            if (custom != null)
                return custom.keepWaiting;
            // Any other yielded value holds the coroutine only until the next pass, as null does;
            // Unity resumes its other yield instructions at their own points in the frame.
            return false;
        }

        static void Resume(Coroutine co)
        {
            while (!co.done)
            {
                if (co.owner == null)
                {
                    co.done = true;
                    return;
                }
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                        co.done = true;
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null && !(current is CustomYieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingFor = current;
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null)
                    co.resumeTime = Time.time + wait.seconds;
                return;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && !Waiting(co))
                {
                    co.waitingFor = null;
                    Resume(co);
                }
            coroutines.RemoveAll(co => co.done);
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.OrderBy(e => e.time).ToArray())
            {
                if (!invokes.Contains(e) || e.time > Time.time)
                    continue;
                if (e.target == null)
                {
                    invokes.Remove(e);
                    continue;
                }
                if (e.repeat > 0)
                    e.time += e.repeat;
                else
                    invokes.Remove(e);
                if (e.target.gameObject.activeInHierarchy)
                    Send(e.target, e.method, null, false);
            }
        }

        static void RunStarts()
        {
            while (true)
            {
                MonoBehaviour[] ready = pendingStarts.Where(mb => mb.destroyed || mb.isActiveAndEnabled).ToArray();
                if (ready.Length == 0)
                    return;
                foreach (MonoBehaviour mb in ready)
                {
                    pendingStarts.Remove(mb);
                    if (mb.destroyed || mb.started)
                        continue;
                    mb.started = true;
                    Send(mb, "Start", null, false);
                }
            }
        }

        static bool Updatable(MonoBehaviour mb)
        {
            return mb.started && mb.isActiveAndEnabled;
        }

        // One frame of the player loop.
        internal static void Frame()
        {
            Time.BeginFrame();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                SendToAll("FixedUpdate", Updatable);
                foreach (Rigidbody2D body in FindObjects(typeof(Rigidbody2D), false).Cast<Rigidbody2D>().ToArray())
                    body.Step(Time.fixedDeltaTime);
                if (Host.Physics != null)
                    Host.Physics();
                Time.inFixedStep = false;
            }
            RunStarts();
            SendToAll("Update", Updatable);
            RunInvokes();
            RunCoroutines();
            SendToAll("LateUpdate", Updatable);
            Host.GUITexts.Clear();
            // OnGUI runs once a frame here, unlike Unity, which calls it once for each GUI event,
            // so several times a frame.
            SendToAll("OnGUI", mb => mb.isActiveAndEnabled);
            Host.GUIClick = null;
            // Destroys run after OnGUI here, so a component destroyed earlier in the frame still
            // gets OnGUI; Unity carries them out before rendering, which comes ahead of OnGUI.
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
                if (d.Value <= Time.time)
                {
                    destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            Input.EndFrame();
            if (sceneToLoad >= 0)
            {
                int index = sceneToLoad;
                sceneToLoad = -1;
                LoadScene(index);
            }
        }

        internal static void LoadScene(int index)
        {
            foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.keptOnLoad).ToArray())
                DestroyNow(go);
            Action builder;
            if (sceneBuilders.TryGetValue(index, out builder))
                Build(builder);
        }
    }
}
