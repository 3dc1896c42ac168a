// Stand-in for the Unity engine (Unity can't run here): the host's part, which Unity does for a game and which the
// example calls. It loads the objects made before the first frame as the scene, runs the frames (the fixed steps and
// physics, Start, Update, coroutines, Invokes, particles, destroys) and plays the player's finger.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Example")]

namespace UnityEngine
{
    public static class Host
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal object wait;
            internal float until;
            internal int frame, fixedStep;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<(Object obj, float time)> destroys = new List<(Object, float)>();
        internal static bool loaded;
        static int frame, fixedStep;

        // A prefab: not in the scene, found only through the fields and Resources paths that name it.
        public static void MakePrefab(GameObject prefab, string resourcesPath = null)
        {
            prefab.asset = true;
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children)
                MakePrefab(child.gameObject);
            if (resourcesPath != null)
                Resources.assets[resourcesPath] = prefab;
        }

        // Awake and OnEnable on each active object of the scene.
        public static void Load()
        {
            loaded = true;
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parentTransform is null)
                    g.Refresh();
        }

        public static void Frame()
        {
            frame++;
            // Time moves exactly 1/60 second a frame, and Update's deltaTime is that same 1/60,
            // where Unity measures real time.
            Time.time = frame / 60f;
            foreach (MonoBehaviour m in Live())
                if (!m.started && m.live)
                {
                    m.started = true;
                    m.Send("Start");
                }
            while ((fixedStep + 1) * Physics2D.step <= Time.time)
            {
                fixedStep++;
                Time.deltaTime = Physics2D.step;
                foreach (MonoBehaviour m in Live())
                    if (m.started && m.live)
                        m.Send("FixedUpdate");
                Physics2D.Step();
                Resume(r => r.wait is WaitForFixedUpdate && r.fixedStep < fixedStep);
            }
            Time.deltaTime = 1 / 60f;
            foreach (MonoBehaviour m in Live())
                if (m.started && m.live)
                    m.Send("Update");
            Resume(r => (r.wait == null || r.wait is WaitForSeconds) && r.frame < frame && r.until <= Time.time);
            foreach (var i in invokes.ToArray())
                if (i.time <= Time.time)
                {
                    invokes.Remove(i);
                    if (i.owner)
                        i.owner.Send(i.method);
                }
            foreach (GameObject g in objects.ToArray())
                if (g.activeInHierarchy)
                    foreach (ParticleSystem ps in g.GetComponents<ParticleSystem>())
                        ps.Tick();
            Resume(r => r.wait is WaitForEndOfFrame);
            foreach (var d in destroys.ToArray())
                if (d.time <= Time.time)
                {
                    destroys.Remove(d);
                    Kill(d.obj);
                }
            Input.pressed = false;
            if (Input.phase == TouchPhase.Ended)
                Input.touchCount = 0;
            else
                Input.phase = TouchPhase.Stationary;
        }

        // The finger presses, or moves while it is down, at a screen point.
        public static void Press(Vector3 screenPoint)
        {
            Input.pressed = !Input.down;
            Input.phase = Input.down ? TouchPhase.Moved : TouchPhase.Began;
            Input.down = true;
            Input.touchCount = 1;
            Input.mousePosition = screenPoint;
        }

        public static void Lift()
        {
            if (!Input.down)
                return;
            Input.down = false;
            Input.phase = TouchPhase.Ended;
        }

        static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in objects)
                foreach (Component c in g.components)
                    if (c is MonoBehaviour m && m.live)
                        list.Add(m);
            return list;
        }

        // Runs a coroutine to its next yield and notes what it waits for.
        internal static void Step(Routine r)
        {
            routines.Remove(r);
            try
            {
                if (!r.body.MoveNext())
                    return;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return;
            }
            r.wait = r.body.Current;
            r.until = r.wait is WaitForSeconds w ? Time.time + w.seconds : 0;
            r.frame = frame;
            r.fixedStep = fixedStep;
            routines.Add(r);
        }

        // A coroutine ends with its object's destruction or deactivation.
        static void Resume(Predicate<Routine> due)
        {
            foreach (Routine r in routines.ToArray())
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (due(r))
                    Step(r);
        }

        static void Kill(Object obj)
        {
            // Destroyed scripts get OnDisable but no OnDestroy, which Unity would also send.
            if (!obj)
                return;
            GameObject g = obj as GameObject;
            var all = new List<GameObject>();
            if (g)
                Collect(g, all);
            foreach (GameObject o in all)
                foreach (Component c in o.components)
                    if (c is MonoBehaviour m && m.live)
                    {
                        m.live = false;
                        m.Send("OnDisable");
                    }
            if (!g)
            {
                // A component destroyed on its own gets neither OnDisable nor OnDestroy here,
                // unlike Unity.
                var c = (Component)obj;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            g.transform.parentTransform?.children.Remove(g.transform);
            foreach (GameObject o in all)
            {
                o.destroyed = true;
                objects.Remove(o);
                foreach (Component c in o.components)
                    c.destroyed = true;
            }
        }

        static void Collect(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (Transform child in g.transform.children)
                Collect(child.gameObject, all);
        }
    }
}
