// Stand-in for the KBEngine client plugin: the event bus (fireIn reaches the game server stand-in,
// fireOut answers are delivered in the frame loop by the KBEMain component on the Launcher), the
// entity base class and KBEngineApp. Only the members that src/, the host and the tests call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace KBEngine
{
    public class Event
    {
        class Handler
        {
            public object target;
            public MethodInfo method;
        }

        static readonly Dictionary<string, List<Handler>> outHandlers = new Dictionary<string, List<Handler>>();
        static readonly Queue<(string name, object[] args)> outEvents = new Queue<(string, object[])>();

        /// <summary>Binds the public method funcname of obj to the event, by name.</summary>
        public static bool registerOut(string eventname, object obj, string funcname)
        {
            MethodInfo method = obj.GetType().GetMethod(funcname, BindingFlags.Instance | BindingFlags.Public);
            if (method == null)
            {
                Debug.LogError("Event::registerOut: " + obj + " has no method " + funcname);
                return false;
            }
            if (!outHandlers.TryGetValue(eventname, out List<Handler> list)) outHandlers[eventname] = list = new List<Handler>();
            list.Add(new Handler { target = obj, method = method });
            return true;
        }

        public static void deregisterOut(object obj)
        {
            foreach (List<Handler> list in outHandlers.Values) list.RemoveAll(h => ReferenceEquals(h.target, obj));
        }

        /// <summary>A request to the server.</summary>
        public static void fireIn(string eventname, params object[] args) => GameServer.Instance.OnFireIn(eventname, args);

        /// <summary>An answer for the client, delivered in the frame loop.</summary>
        public static void fireOut(string eventname, params object[] args) => outEvents.Enqueue((eventname, args));

        /// <summary>Delivers the queued answers; an answer fired meanwhile waits for the next frame.</summary>
        public static void processOutEvents()
        {
            int count = outEvents.Count;
            for (int i = 0; i < count; i++)
            {
                (string name, object[] args) = outEvents.Dequeue();
                if (!outHandlers.TryGetValue(name, out List<Handler> list)) continue;
                foreach (Handler h in list.ToArray())
                {
                    // A handler whose object is destroyed is skipped.
                    if (h.target is UnityEngine.Object o && o == null) continue;
                    try
                    {
                        h.method.Invoke(h.target, args);
                    }
                    catch (Exception e)
                    {
                        Engine.LogError(e is TargetInvocationException t ? t.InnerException : e);
                    }
                }
            }
        }
    }

    public class Entity
    {
        public int id;
        public string className;

        /// <summary>A call to this entity's part on the server.</summary>
        public void baseCall(string methodname, params object[] arguments) => GameServer.Instance.OnBaseCall(this, methodname, arguments);
    }

    public class KBEngineApp
    {
        public static KBEngineApp app;

        public Dictionary<int, Entity> entities = new Dictionary<int, Entity>();
        public int entity_id;

        /// <summary>Equal unless a test sets them.</summary>
        public string clientVersion = "2.5.0", serverVersion = "2.5.0", clientScriptVersion = "0.1.0", serverScriptVersion = "0.1.0";

        public Entity player() => entities.TryGetValue(entity_id, out Entity e) ? e : null;

        public string serverErr(ushort id)
        {
            switch (id)
            {
                case 0: return "SUCCESS";
                case 4: return "ERR_NAME_PASSWORD";
                case 7: return "ERR_ACCOUNT_CREATE_FAILED";
                case 23: return "ERR_NOT_FOUND_ACCOUNT";
                default: return "ERR " + id;
            }
        }
    }

    /// <summary>The plugin's component on the Launcher: makes the app and delivers answers each frame.</summary>
    public class KBEMain : MonoBehaviour
    {
        void Awake()
        {
            KBEngineApp.app = new KBEngineApp();
        }

        void Update()
        {
            Event.processOutEvents();
        }

        void OnDestroy()
        {
            KBEngineApp.app = null;
        }
    }
}
