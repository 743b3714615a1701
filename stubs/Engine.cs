// Stand-in for the Unity engine's player loop: the scene, lifecycle messages sent by reflection,
// Instantiate and Destroy, coroutines and the 2D trigger step. Unity cannot run here, so the
// example and the tests drive frames through Engine, a class that only this stand-in has.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static Dictionary<long, Collider2D[]> contacts = new Dictionary<long, Collider2D[]>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        static bool loading = true;
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static int frameCount;

        /// <summary>Empties the scene and resets time, PlayerPrefs, sign-in, sound and the random seed.</summary>
        public static void Reset(int seed = 0)
        {
            objects.Clear();
            coroutines.Clear();
            keys.Clear();
            destroyQueue.Clear();
            contacts.Clear();
            loading = true;
            frameCount = 0;
            Time.time = 0;
            Time.timeScale = 1;
            PlayerPrefs.DeleteAll();
            Random.InitState(seed);
            Social.localUser = new LocalUser();
            Social.reported.Clear();
            SceneManager.requestedScene = null;
            AudioSource.Heard.Clear();
        }

        /// <summary>Takes a root object out of the scene, as a prefab asset is.</summary>
        public static void Prefab(GameObject go)
        {
            go.prefab = true;
        }

        /// <summary>Holds the key down during the next frame.</summary>
        public static void Press(KeyCode key)
        {
            keys.Add(key);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        public static void Frame()
        {
            loading = false;
            foreach (GameObject go in Live())
                if (go.transform.parent == null) Activate(go);
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.started && mb.enableSent && !mb.IsGone)
                {
                    mb.started = true;
                    // A Start declared as IEnumerator is only invoked here, so its body never
                    // runs. Unity runs such a Start as a coroutine.
                    Send(mb, "Start", null, false);
                }
            }
            // FixedUpdate runs exactly once per Frame, and each frame lasts Time.fixedDeltaTime.
            // In Unity, FixedUpdate can run zero or several times in one frame.
            Each("FixedUpdate");
            Physics();
            Resume(co => co.wait is WaitForFixedUpdate);
            Each("Update");
            Resume(co => (co.wait == null || co.wait is WaitForSeconds) && co.frame < frameCount && Time.time >= co.resumeAt - 1e-4f);
            Resume(co => co.wait is WaitForEndOfFrame);
            Destroys();
            keys.Clear();
            frameCount++;
            Time.time += Time.fixedDeltaTime;
        }

        internal static GameObject[] Live()
        {
            return objects.Where(go => go.inScene && go.activeInHierarchy).ToArray();
        }

        static MonoBehaviour[] Behaviours()
        {
            return Live().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.enabled && !mb.IsGone && mb.gameObject.activeInHierarchy) Send(mb, message, null, false);
        }

        internal static void Activate(GameObject go)
        {
            if (loading) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy || go.IsGone) return;
                if (c.destroyed) continue;
                if (!c.awoken)
                {
                    c.awoken = true;
                    Send(c, "Awake", null, false);
                }
                if (c is Behaviour b && b._enabled && !b.enableSent && go.activeInHierarchy)
                {
                    b.enableSent = true;
                    Send(c, "OnEnable", null, false);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && b.enableSent)
                {
                    b.enableSent = false;
                    Send(c, "OnDisable", null, false);
                }
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void Send(Component c, string name, object arg, bool hasArg)
        {
            if (!(c is MonoBehaviour)) return;
            Tuple<Type, string> key = Tuple.Create(c.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = c.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name);
                methods[key] = m;
            }
            if (m == null) return;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                args[i] = i == 0 && hasArg ? arg : ps[i].HasDefaultValue ? ps[i].DefaultValue : null;
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown by a message is rethrown and ends the whole Frame. Unity
                // logs it and goes on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void Advance(Coroutine co)
        {
            if (!co.routine.MoveNext())
            {
                co.done = true;
                return;
            }
            co.wait = co.routine.Current;
            co.frame = frameCount;
            co.resumeAt = co.wait is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && ready(co)) Advance(co);
            coroutines.RemoveAll(co => co.done);
        }

        // Instantiate: copies the object with its children and components, then copies the
        // serialized fields (public or [SerializeField]), pointing references inside the copy at
        // the copy; private fields keep the values their initializers give.
        internal static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component[]> pairs = new List<Component[]>();
            GameObject copy = Clone(source, map, pairs);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            foreach (Component[] pair in pairs) CopyFields(pair[0], pair[1], map, 0);
            if (copy.inScene && copy.activeInHierarchy) Activate(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map, List<Component[]> pairs)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy._activeSelf = source.activeSelf;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
                copy.components.Add(n);
                map[c] = n;
                pairs.Add(new[] { c, n });
            }
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, map, pairs).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = from.GetType(); t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                CopyFields(t.GetFields(Declared), from, to, map, depth);
            if (from is Component && from.GetType().Assembly == typeof(Object).Assembly)
                CopyFields(from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public), from, to, map, depth);
        }

        static void CopyFields(FieldInfo[] fields, object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in fields)
            {
                if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField)))) continue;
                if (Copy(f.GetValue(from), map, depth, out object value)) f.SetValue(to, value);
            }
        }

        static bool Copy(object v, Dictionary<Object, Object> map, int depth, out object value)
        {
            value = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o)
            {
                value = map.TryGetValue(o, out Object mapped) ? mapped : o;
                return true;
            }
            Type type = v.GetType();
            if (v is IList list && (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                IList copy = type.IsArray ? Array.CreateInstance(type.GetElementType(), list.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < list.Count; i++)
                {
                    Copy(list[i], map, depth, out object item);
                    if (type.IsArray) copy[i] = item;
                    else copy.Add(item);
                }
                value = copy;
                return true;
            }
            if (!type.IsSerializable || v is Delegate || depth > 8) return false;
            value = RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, value, map, depth + 1);
            return true;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (obj is GameObject || obj is Component) destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else obj.destroyed = true;
        }

        static void Destroys()
        {
            while (true)
            {
                KeyValuePair<Object, float>[] due = destroyQueue.Where(d => d.Value <= Time.time + 1e-4f).ToArray();
                if (due.Length == 0) return;
                foreach (KeyValuePair<Object, float> d in due)
                {
                    destroyQueue.Remove(d);
                    DestroyNow(d.Key);
                }
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.IsGone) return;
            if (obj is Component c)
            {
                if (c is Behaviour b && b.enableSent) Send(c, "OnDisable", null, false);
                if (c.awoken) Send(c, "OnDestroy", null, false);
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = (GameObject)obj;
            SetDying(go);
            if (go.inScene && go.activeInHierarchy) Deactivate(go);
            SendDestroy(go);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            Kill(go);
        }

        static void SetDying(GameObject go)
        {
            go.dying = true;
            foreach (Transform child in go.transform.children) SetDying(child.gameObject);
        }

        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c.awoken && go.inScene) Send(c, "OnDestroy", null, false);
            foreach (Transform child in go.transform.children.ToArray()) SendDestroy(child.gameObject);
        }

        static void Kill(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
            foreach (Component c in go.components)
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static bool Touchable(Collider2D c)
        {
            return c && c.enabled && c.gameObject.inScene && c.gameObject.activeInHierarchy && !c.gameObject.dying;
        }

        internal static Collider2D[] Colliders()
        {
            return Live().SelectMany(go => go.components.OfType<Collider2D>()).Where(Touchable).ToArray();
        }

        // The 2D step: bodies move by their velocity, then overlapping pairs where one collider is
        // a trigger get OnTriggerEnter2D, OnTriggerStay2D on later steps, and OnTriggerExit2D once
        // they part. A destroyed or deactivated collider leaves without an exit message.
        static void Physics()
        {
            // Bodies only move by their velocity here, and solid colliders never block or push
            // each other, unlike Unity's 2D physics.
            foreach (GameObject go in Live())
                foreach (Rigidbody2D rb in go.components.OfType<Rigidbody2D>())
                    go.transform.position += (Vector3)(rb.velocity * Time.fixedDeltaTime);
            Collider2D[] cols = Colliders().OrderBy(c => c.instanceID).ToArray();
            Dictionary<long, Collider2D[]> now = new Dictionary<long, Collider2D[]>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    // No Rigidbody2D is needed for a trigger message here. Unity sends trigger
                    // messages only when at least one of the two objects has a Rigidbody2D.
                    if (a.gameObject == b.gameObject || !a.isTrigger && !b.isTrigger) continue;
                    if (Vector2.Distance(a.transform.position, b.transform.position) < a.extent + b.extent)
                        now[((long)a.instanceID << 32) | (uint)b.instanceID] = new[] { a, b };
                }
            foreach (KeyValuePair<long, Collider2D[]> pair in now)
                Trigger(pair.Value, contacts.ContainsKey(pair.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (KeyValuePair<long, Collider2D[]> pair in contacts)
                if (!now.ContainsKey(pair.Key)) Trigger(pair.Value, "OnTriggerExit2D");
            contacts = now;
        }

        static void Trigger(Collider2D[] pair, string message)
        {
            for (int k = 0; k < 2; k++)
            {
                if (!Touchable(pair[0]) || !Touchable(pair[1])) return;
                foreach (Component c in pair[k].gameObject.components.ToArray())
                    if (!c.IsGone) Send(c, message, pair[1 - k], true);
            }
        }
    }
}
