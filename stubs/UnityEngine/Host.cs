// Stand-in for the Unity engine's player loop: the host (player/ or a test) drives frames, scenes, input and prefabs through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Action> messages = new List<Action>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int loading, frameCount;
        static string pendingScene;
        internal static string sceneName;
        static bool inFrame;
        public static bool pointerOverUI;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void RegisterResource(string path, Object obj) { resources[path] = obj; }

        // a prefab is an asset outside the scene that only Instantiate brings in
        public static GameObject Prefab(GameObject go)
        {
            go.asset = true;
            return go;
        }

        // a finger, or the mouse button alone (no touches, as in the editor)
        public static void Touch(float x, float y, bool finger = true)
        {
            Input.mousePosition = new Vector3(x, y);
            Input.held = Input.down = true;
            Input.touchCount = finger ? 1 : 0;
        }

        public static void Move(float x, float y) { Input.mousePosition = new Vector3(x, y); }

        public static void Release()
        {
            Input.held = false;
            Input.up = true;
            Input.touchCount = 0;
        }

        public static void Key(KeyCode key) { Input.keys.Add(key); }

        internal static void Post(Action message) { messages.Add(message); }

        /// <summary>
        /// Every frame advances Time by exactly 1/60 s, unlike Unity, which measures real frame
        /// time.
        /// </summary>
        public static void Frame()
        {
            inFrame = true;
            frameCount++;
            Time.deltaTime = 1 / 60f;
            Time.time += Time.deltaTime;
            var delivered = messages.ToArray();
            messages.Clear();
            foreach (var message in delivered)
            {
                message();
            }
            var behaviours = LiveComponents<MonoBehaviour>().ToArray();
            foreach (var behaviour in behaviours.Where(b => !b.started && Runs(b)))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.started && Runs(b)))
            {
                Call(behaviour, "Update");
            }
            DG.Tweening.DOTween.Tick(Time.deltaTime);
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutine.owner == null || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(coroutine);
                }
                else if (coroutine.startFrame < frameCount && Time.time >= coroutine.resumeTime - 1e-4f)
                {
                    Step(coroutine);
                }
            }
            Input.down = Input.up = false;
            Input.keys.Clear();
            DestroyQueued();
            inFrame = false;
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static bool Runs(MonoBehaviour behaviour)
        {
            return behaviour.awoken && !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static IEnumerable<GameObject> Live()
        {
            return objects.Where(o => !o.destroyed && !o.IsAsset && o.activeInHierarchy);
        }

        internal static GameObject[] Roots()
        {
            return objects.Where(o => !o.destroyed && o.transform.parent == null && !o.asset && !o.persistent).ToArray();
        }

        internal static IEnumerable<T> LiveComponents<T>()
        {
            return Live().SelectMany(o => o.components).OfType<T>();
        }

        internal static void LoadScene(string name)
        {
            if (inFrame)
            {
                pendingScene = name;
                return;
            }
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded");
                return;
            }
            DestroyNow(objects.Where(o => !o.transform.root.gameObject.persistent && !resources.ContainsValue(o.transform.root.gameObject)).ToList());
            sceneName = name;
            loading++;
            build();
            loading--;
            foreach (var go in objects.ToArray())
            {
                AwakeAll(go);
            }
        }

        // a fresh start for a test: no objects, prefabs, saved values or tweens
        public static void Reset()
        {
            DestroyNow(objects.ToList());
            coroutines.Clear();
            messages.Clear();
            destroyQueue.Clear();
            resources.Clear();
            pendingScene = null;
            pointerOverUI = false;
            Input.held = false;
            Input.touchCount = 0;
            PlayerPrefs.DeleteAll();
            DG.Tweening.DOTween.Clear();
            BelviNia.TJAndroid.TJMiniAd.TJCfg.adOpen = true;
            AndroidJavaObject.Reset();
        }

        static void DestroyQueued()
        {
            var queued = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (var obj in queued)
            {
                if (obj is Component component && !(obj is Transform))
                {
                    Destroyed(component);
                    component.gameObject.components.Remove(component);
                }
                else if (obj != null)
                {
                    DestroyNow(new List<GameObject> { obj as GameObject ?? ((Component) obj).gameObject });
                }
            }
        }

        static void DestroyNow(List<GameObject> gameObjects)
        {
            var all = gameObjects.SelectMany(o => o.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject).Distinct().ToList();
            foreach (var go in all)
            {
                go.components.ForEach(Destroyed);
                go.destroyed = true;
            }
            foreach (var go in all)
            {
                go.transform.parentTransform?.children.Remove(go.transform);
            }
            objects.RemoveAll(o => o.destroyed);
        }

        static void Destroyed(Component component)
        {
            if (component.awoken && !component.destroyed)
            {
                Call(component, "OnDestroy");
            }
            component.destroyed = true;
        }

        internal static void AwakeAll(GameObject go)
        {
            if (loading > 0 || !go.activeInHierarchy || go.destroyed || go.IsAsset)
            {
                return;
            }
            foreach (var component in go.components.ToArray())
            {
                if (!component.awoken)
                {
                    component.awoken = true;
                    Call(component, "Awake");
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                AwakeAll(child.gameObject);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = type; method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
                }
                methods[key] = method;
            }
            return method;
        }

        /// <summary>
        /// Awake, Start, Update and OnDestroy are the only messages called by name here; Unity also
        /// sends others, such as OnEnable and LateUpdate. An exception inside one escapes
        /// Host.Frame unwrapped, while Unity logs it and goes on with the remaining scripts.
        /// </summary>
        static void Call(Component component, string name)
        {
            FindMethod(component.GetType(), name, 0)?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine, startFrame = inFrame ? frameCount : frameCount - 1 };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutines.Remove(coroutine);
                return;
            }
            // Only WaitForSeconds waits beyond one frame. Any other yielded value, including a
            // nested IEnumerator or Coroutine, waits one frame here, where Unity waits for the
            // nested routine to finish.
            var wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeTime = Time.time + (wait == null ? 0 : wait.seconds);
        }

        internal static Object Clone(Object original, Transform parent)
        {
            var source = original as GameObject ?? ((Component) original).gameObject;
            var map = new Dictionary<Object, Object>();
            loading++;
            var copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                CopyFields((Component) pair.Key, (Component) pair.Value, map);
            }
            if (parent == null)
            {
                copy.transform.localPosition = source.transform.position;
                copy.transform.localRotation = source.transform.rotation;
            }
            else
            {
                copy.transform.SetParent(parent, false);
            }
            loading--;
            AwakeAll(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                map[component] = copy.AddComponent(component.GetType());
            }
            foreach (var child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            var stubs = typeof(Host).Assembly;
            for (var type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields of the game's own types are not copied, whereas Unity's
                    // Instantiate also copies private fields marked SerializeField. Stub types get
                    // all their fields copied.
                    if ((field.IsPublic || type.Assembly == stubs) && field.Name != "children" && field.Name != "parentTransform")
                    {
                        field.SetValue(copy, Remap(field.GetValue(source), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out var copy) ? copy : obj;
            }
            if (value is Array array)
            {
                var copy = (Array) array.Clone();
                for (var i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList) Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Any other object, such as an instance of a plain serializable class, comes back as
            // the same reference, so original and clone share it. Unity gives the clone its own
            // copy.
            return value;
        }
    }
}
