// Part of the engine stand-in: the one world (scene objects, scripts, coroutines, destroys, level loads) and the frame loop that the player and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 0.02f;

        private static readonly List<GameObject> sceneObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        private static readonly HashSet<Behaviour> live = new HashSet<Behaviour>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<AsyncOperation> pendingLevelOps = new List<AsyncOperation>();
        private static float fixedTimeLeft;

        public static void Reset()
        {
            foreach (GameObject go in sceneObjects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            sceneObjects.Clear();
            scripts.Clear();
            awoken.Clear();
            live.Clear();
            started.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            pendingLevelOps.Clear();
            fixedTimeLeft = 0f;
            Time.Reset();
            Random.Reset();
            Input.Reset();
            Resources.Reset();
            PlayerPrefs.Reload();
            Application.Reset();
            AndroidPhone.Reset();
        }

        public static void Step()
        {
            Time.Advance(FrameTime);
            fixedTimeLeft += Time.deltaTime;
            while (fixedTimeLeft >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedTimeLeft -= Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                EngineStep.Run(true);
            }
            foreach (MonoBehaviour script in scripts.ToArray())
            {
                StartIfDue(script);
            }
            CallAll("Update");
            LoadLevels(true);
            foreach (Coroutine routine in coroutines.ToArray())
            {
                routine.Step();
            }
            coroutines.RemoveAll(c => c.m_Done);
            EngineStep.Run(false);
            CallAll("LateUpdate");
            CallOnGUI();
            foreach (KeyValuePair<Object, float> pending in pendingDestroys.ToArray())
            {
                if (pending.Value <= Time.time)
                {
                    pendingDestroys.Remove(pending);
                    DestroyNow(pending.Key);
                }
            }
            LoadLevels(false);
            Input.EndFrame();
            PlayerPrefs.Flush();
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return sceneObjects.ToArray();
        }

        internal static void Register(GameObject go)
        {
            sceneObjects.Add(go);
        }

        internal static void Adopt(GameObject go)
        {
            go.m_IsAsset = false;
            sceneObjects.Add(go);
            foreach (Component c in go.m_Components)
            {
                MonoBehaviour script = c as MonoBehaviour;
                if (script != null)
                {
                    scripts.Add(script);
                }
            }
            foreach (Transform child in go.transform.m_Children)
            {
                Adopt(child.gameObject);
            }
            if (go.transform.parent == null)
            {
                RefreshActivation(go);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour script = c as MonoBehaviour;
            if (script != null && !c.m_GameObject.m_IsAsset)
            {
                scripts.Add(script);
            }
            Behaviour behaviour = c as Behaviour;
            if (behaviour != null)
            {
                RefreshBehaviour(behaviour);
            }
        }

        internal static void RefreshActivation(GameObject go)
        {
            if (go.m_IsAsset || go.m_Destroyed)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                Behaviour behaviour = c as Behaviour;
                if (behaviour != null)
                {
                    RefreshBehaviour(behaviour);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                RefreshActivation(child.gameObject);
            }
            if (!go.activeInHierarchy)
            {
                coroutines.RemoveAll(r => r.m_Owner.m_GameObject == go);
            }
        }

        internal static void RefreshBehaviour(Behaviour behaviour)
        {
            GameObject go = behaviour.m_GameObject;
            if (go == null || go.m_IsAsset || behaviour.m_Destroyed)
            {
                return;
            }
            MonoBehaviour script = behaviour as MonoBehaviour;
            if (script != null && go.activeInHierarchy && !awoken.Contains(script))
            {
                awoken.Add(script);
                Messages.Call(script, "Awake");
                if (behaviour.m_Destroyed)
                {
                    return;
                }
            }
            bool shouldLive = go.activeInHierarchy && behaviour.m_Enabled;
            if (shouldLive && !live.Contains(behaviour))
            {
                live.Add(behaviour);
                if (script != null)
                {
                    Messages.Call(script, "OnEnable");
                }
            }
            else if (!shouldLive && live.Contains(behaviour))
            {
                live.Remove(behaviour);
                if (script != null)
                {
                    Messages.Call(script, "OnDisable");
                }
            }
        }

        private static void StartIfDue(MonoBehaviour script)
        {
            if (live.Contains(script) && !started.Contains(script))
            {
                started.Add(script);
                Messages.Call(script, "Start");
            }
        }

        // A message with its value to every live script, as Unity sends OnApplicationPause.
        internal static void Broadcast(string methodName, object value)
        {
            foreach (MonoBehaviour script in scripts.ToArray())
            {
                System.Reflection.MethodInfo method = Messages.Find(script.GetType(), methodName);
                if (live.Contains(script) && method != null)
                {
                    Messages.Call(script, method, value);
                }
            }
        }

        private static void CallAll(string callback)
        {
            foreach (MonoBehaviour script in scripts.ToArray())
            {
                if (!live.Contains(script))
                {
                    continue;
                }
                StartIfDue(script);
                if (live.Contains(script))
                {
                    Messages.Call(script, callback);
                }
            }
        }

        private static void CallOnGUI()
        {
            foreach (MonoBehaviour script in scripts.ToArray())
            {
                if (live.Contains(script) && Messages.Find(script.GetType(), "OnGUI") != null)
                {
                    GUI.Begin();
                    Messages.Call(script, "OnGUI");
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            coroutine.Step();
            if (!coroutine.m_Done)
            {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.m_Owner == owner)
                {
                    c.m_Done = true;
                }
            }
            coroutines.RemoveAll(c => c.m_Owner == owner);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.m_Children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!(c is Transform))
                    {
                        DestroyNow(c);
                    }
                }
                go.transform.SetParent(null, false);
                go.transform.m_Destroyed = true;
                go.m_Destroyed = true;
                sceneObjects.Remove(go);
                return;
            }
            Component component = obj as Component;
            if (component == null || component is Transform)
            {
                obj.m_Destroyed = true;
                return;
            }
            MonoBehaviour script = component as MonoBehaviour;
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null && live.Remove(behaviour) && script != null)
            {
                Messages.Call(script, "OnDisable");
            }
            if (script != null)
            {
                StopCoroutines(script);
                if (awoken.Remove(script))
                {
                    Messages.Call(script, "OnDestroy");
                }
                started.Remove(script);
                scripts.Remove(script);
            }
            component.m_Destroyed = true;
            component.m_GameObject.m_Components.Remove(component);
        }

        internal static AsyncOperation LoadLevel(string levelName, bool async)
        {
            AsyncOperation operation = new AsyncOperation();
            operation.m_LevelName = levelName;
            operation.m_Progress = async ? 0f : 1f;
            pendingLevelOps.Add(operation);
            return operation;
        }

        private static void LoadLevels(bool async)
        {
            foreach (AsyncOperation op in pendingLevelOps.ToArray())
            {
                if (async && !op.isDone)
                {
                    op.m_Progress = Mathf.Min(1f, op.m_Progress + 0.5f);
                }
                if (!op.isDone)
                {
                    continue;
                }
                pendingLevelOps.Remove(op);
                foreach (GameObject go in sceneObjects.ToArray())
                {
                    if (go.transform.parent == null && !go.m_DontDestroyOnLoad)
                    {
                        DestroyNow(go);
                    }
                }
                Application.m_LoadedLevelName = op.m_LevelName;
                Time.LevelLoaded();
                LevelBuilders.Build(op.m_LevelName);
                Debug.Log("Loaded level " + op.m_LevelName);
            }
        }
    }
}
