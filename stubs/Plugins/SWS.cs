// Stand-in for the Simple Waypoint System plug-in (SWS), not the real thing. Paths register by object name;
// splineMove moves its object along a path in straight segments (by speed or by time, linear), invoking
// events[i] on reaching waypoint i; navMove sends a NavMeshAgent from waypoint to waypoint. Both advance in
// Update with Time.deltaTime. Only the members the game's scripts call.
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
    public static class WaypointManager
    {
        public static readonly Dictionary<string, PathManager> Paths = new Dictionary<string, PathManager>();
    }

    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints = new Transform[0];
        [NonSerialized] string key;

        void Awake()
        {
            PathManager old;
            if (WaypointManager.Paths.TryGetValue(name, out old) && old != null && !ReferenceEquals(old, this))
            {
                Debug.LogWarning("Called AddPath() but a path with name " + name + " already exists");
                return;
            }
            key = name;
            WaypointManager.Paths[key] = this;
        }

        void OnDestroy()
        {
            PathManager p;
            if (key != null && WaypointManager.Paths.TryGetValue(key, out p) && ReferenceEquals(p, this))
                WaypointManager.Paths.Remove(key);
        }
    }

    public class splineMove : MonoBehaviour
    {
        public enum TimeValue { time, speed }
        public enum LoopType { none, loop, pingPong }

        public PathManager pathContainer;
        public bool moveToPath;
        public TimeValue timeValue = TimeValue.speed;
        public float speed = 5f;
        public LoopType loopType = LoopType.none;
        public AxisConstraint lockRotation = AxisConstraint.None;
        [NonSerialized] public List<UnityEvent> events = new List<UnityEvent>();
        [NonSerialized] public Tweener tween;
        [NonSerialized] float resumeIn;

        void Update()
        {
            if (resumeIn > 0f && (resumeIn -= Time.deltaTime) <= 0f) Resume();
            if (tween != null) tween.Step(Time.deltaTime);
        }

        public void SetPath(PathManager newPath)
        {
            Stop();
            pathContainer = newPath;
            StartMove();
        }

        public void StartMove()
        {
            if (pathContainer == null) { Debug.LogWarning(name + " has no path to move along"); return; }
            Stop();
            Transform[] wps = pathContainer.waypoints;
            int offset = moveToPath ? 1 : 0;
            Vector3[] points = new Vector3[wps.Length + offset];
            if (moveToPath) points[0] = transform.position;
            for (int i = 0; i < wps.Length; i++) points[i + offset] = wps[i].position;
            if (events == null) events = new List<UnityEvent>();
            while (events.Count < wps.Length) events.Add(new UnityEvent());
            if (!moveToPath && points.Length > 0) transform.position = points[0];
            tween = new PathTweener(this, points, offset);
        }

        public void Stop()
        {
            resumeIn = 0f;
            if (tween != null) tween.Kill();
            tween = null;
        }

        public void Pause(float seconds = 0f)
        {
            if (tween != null) tween.Pause();
            resumeIn = seconds;
        }

        public void Resume()
        {
            resumeIn = 0f;
            if (tween != null) tween.Play();
        }

        // One linear tween over the polyline; point k carries event k - offset (the approach point has none).
        sealed class PathTweener : Tweener
        {
            readonly splineMove owner;
            readonly Vector3[] points;
            readonly float[] along;
            readonly int offset;
            int pass = -1, fired;

            public PathTweener(splineMove owner, Vector3[] points, int offset)
            {
                this.owner = owner; this.points = points; this.offset = offset;
                along = new float[points.Length];
                for (int i = 1; i < points.Length; i++) along[i] = along[i - 1] + Vector3.Distance(points[i - 1], points[i]);
                float length = points.Length > 0 ? along[points.Length - 1] : 0f;
                if (owner.timeValue == TimeValue.time) duration = Mathf.Max(owner.speed, 0f);
                else duration = owner.speed > 0f ? length / owner.speed : float.PositiveInfinity;
                if (owner.loopType != LoopType.none) loops = -1;
                loopType = owner.loopType == LoopType.pingPong ? DG.Tweening.LoopType.Yoyo : DG.Tweening.LoopType.Restart;
                target = owner.transform;
            }

            internal override float Ease(float x) { return x; }

            internal override void Apply(float local, int loop)
            {
                int n = points.Length;
                if (n == 0) return;
                if (loop != pass)
                {
                    if (pass >= 0) Fire(n, pass);
                    pass = loop;
                    fired = loop > 0 && loopType == DG.Tweening.LoopType.Yoyo ? 1 : 0;
                }
                float d = Progress(local, loop) * along[n - 1];
                int seg = 1;
                while (seg < n - 1 && along[seg] < d) seg++;
                Vector3 pos = points[0];
                if (n > 1)
                {
                    float len = along[seg] - along[seg - 1];
                    float t = len > 0f ? Mathf.Clamp01((d - along[seg - 1]) / len) : 1f;
                    pos = points[seg - 1] + (points[seg] - points[seg - 1]) * t;
                }
                Transform tr = owner.transform;
                Vector3 delta = pos - tr.position;
                tr.position = pos;
                if ((owner.lockRotation & AxisConstraint.X) != 0) delta.y = 0f;
                if (delta.sqrMagnitude > 1e-8f) tr.rotation = Quaternion.LookRotation(delta, Vector3.up);

                bool back = loopType == DG.Tweening.LoopType.Yoyo && loop % 2 == 1;
                int reached = 0;
                for (int i = 0; i < n; i++)
                    if (back ? along[i] >= d - 1e-4f : along[i] <= d + 1e-4f) reached++;
                Fire(reached, loop);
            }

            void Fire(int reached, int loop)
            {
                bool back = loopType == DG.Tweening.LoopType.Yoyo && loop % 2 == 1;
                while (fired < reached && !killed)
                {
                    int order = fired++;
                    int e = (back ? points.Length - 1 - order : order) - offset;
                    if (e >= 0 && e < owner.events.Count && owner.events[e] != null) owner.events[e].Invoke();
                }
            }
        }
    }

    public class navMove : MonoBehaviour
    {
        public enum LoopType { none, loop, pingPong }

        const float ReachDistance = 0.1f;
        public PathManager pathContainer;
        public bool onStart;
        public LoopType loopType = LoopType.none;
        [NonSerialized] public int currentPoint;
        [NonSerialized] NavMeshAgent agent;
        [NonSerialized] bool moving;
        [NonSerialized] int step = 1;

        void Start()
        {
            if (onStart) StartMove();
        }

        public void StartMove()
        {
            agent = GetComponent<NavMeshAgent>();
            if (pathContainer == null || pathContainer.waypoints.Length == 0 || agent == null)
            {
                Debug.LogWarning(name + " has no path or NavMeshAgent to move with");
                return;
            }
            currentPoint = 0;
            step = 1;
            moving = true;
            agent.SetDestination(pathContainer.waypoints[0].position);
        }

        void Update()
        {
            if (!moving || pathContainer == null || agent == null) return;
            Transform[] wps = pathContainer.waypoints;
            Vector3 d = wps[currentPoint].position - transform.position;
            d.y = 0f;
            if (d.magnitude > agent.stoppingDistance + ReachDistance) return;
            int last = wps.Length - 1;
            switch (loopType)
            {
                case LoopType.none:
                    if (currentPoint >= last) { moving = false; return; }
                    currentPoint++;
                    break;
                case LoopType.loop:
                    currentPoint = currentPoint >= last ? 0 : currentPoint + 1;
                    break;
                case LoopType.pingPong:
                    if (last == 0) { moving = false; return; }
                    if (currentPoint + step < 0 || currentPoint + step > last) step = -step;
                    currentPoint += step;
                    break;
            }
            agent.SetDestination(wps[currentPoint].position);
        }
    }
}
