// Stand-in for the engine's animation, audio, rendering, camera, navigation, Android bridge and event types; not the real engine.
// Plain: these components keep and report the state the game's scripts set. Nothing is rendered, played or animated;
// only time-bound state (audio playback end, animation state time, agent movement) advances in OnEngineFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // ---- Animation (legacy) and Animator ----

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public sealed class AnimationEvent
    {
        public string functionName = "";
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
        public float time;
        public SendMessageOptions messageOptions = SendMessageOptions.RequireReceiver;
    }

    public class AnimationClip : Object
    {
        AnimationEvent[] clipEvents = new AnimationEvent[0];
        public float length = 1f;   // no curves here: the host sets the length it needs
        public AnimationEvent[] events { get { return (AnimationEvent[])clipEvents.Clone(); } }
        public void AddEvent(AnimationEvent evt) { clipEvents = clipEvents.Concat(new[] { evt }).ToArray(); }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        internal float stateLength;
        public float length { get { return stateLength; } }
        /// <summary>
        /// Only the bare state name matches in this stub, unlike Unity, whose IsName also accepts
        /// the layer-qualified path.
        /// </summary>
        public bool IsName(string name) { return !string.IsNullOrEmpty(name) && name == stateName; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        RuntimeAnimatorController controller;
        [NonSerialized] Dictionary<string, object> parameters;
        [NonSerialized] string currentState;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller ?? (controller = new RuntimeAnimatorController { name = "Empty Controller" }); }
            set { controller = value; }
        }

        Dictionary<string, object> Params { get { return parameters ?? (parameters = new Dictionary<string, object>()); } }
        T Get<T>(string name) { object v; return Params.TryGetValue(name, out v) && v is T ? (T)v : default(T); }

        // Triggers stay set: there are no transitions to consume them.
        public void SetTrigger(string name) { Params[name] = true; }
        public void SetBool(string name, bool value) { Params[name] = value; }
        public void SetInteger(string name, int value) { Params[name] = value; }
        public void SetFloat(string name, float value) { Params[name] = value; }
        public bool GetBool(string name) { return Get<bool>(name); }
        public int GetInteger(string name) { return Get<int>(name); }
        public float GetFloat(string name) { return Get<float>(name); }

        // There is no state graph: the current state is the one last named by Play or CrossFade.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { currentState = stateName; }
        /// <summary>
        /// The switch is immediate in this stub, and transitionDuration, layer and normalizedTime
        /// are ignored, unlike Unity, which blends from the old state over the transition.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) { currentState = stateName; }

        /// <summary>
        /// layerIndex is ignored here, whereas Unity reports the state of the layer asked for.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var clip = controller == null ? null : controller.animationClips.FirstOrDefault(c => c != null && c.name == currentState);
            return new AnimatorStateInfo { stateName = currentState, stateLength = clip != null ? clip.length : 1f };
        }
    }

    public sealed class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float length = 1f;
        public float speed = 1f;
        public float time;
        public float weight;
        public int layer;
        public bool enabled;
        public WrapMode wrapMode;
    }

    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        AnimationClip[] clips = new AnimationClip[0];
        string[] clipNames = new string[0];
        [NonSerialized] List<AnimationState> stateList;

        List<AnimationState> States
        {
            get
            {
                if (stateList != null) return stateList;
                stateList = new List<AnimationState>();
                for (int i = 0; i < clips.Length; i++) stateList.Add(NewState(clipNames[i], clips[i]));
                return stateList;
            }
        }
        static AnimationState NewState(string name, AnimationClip c)
        {
            return new AnimationState { name = name, clip = c, length = c != null ? c.length : 1f };
        }

        public void AddClip(AnimationClip c, string newName)
        {
            clips = clips.Concat(new[] { c }).ToArray();
            clipNames = clipNames.Concat(new[] { newName }).ToArray();
            if (stateList != null) stateList.Add(NewState(newName, c));
        }

        // A state named but never added is made on first use (no clip data here), length 1 s.
        public AnimationState this[string name]
        {
            get
            {
                // A name with no state gives null in Unity; this stub adds a state instead, so a
                // lookup never gives null.
                var s = States.FirstOrDefault(x => x.name == name);
                if (s == null) States.Add(s = NewState(name, null));
                return s;
            }
        }
        public IEnumerator GetEnumerator() { return States.ToList().GetEnumerator(); }

        public bool isPlaying { get { return States.Any(s => s.enabled); } }
        public bool IsPlaying(string name) { return States.Any(s => s.name == name && s.enabled); }

        public bool Play()
        {
            if (clip == null) return false;
            var s = this[clip.name];
            if (s.clip == null) { s.clip = clip; s.length = clip.length; }
            return Play(clip.name);
        }
        public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
        /// <summary>
        /// An unknown name still plays and returns true in this stub, unlike Unity, which returns
        /// false when no state of that name exists.
        /// </summary>
        public bool Play(string name, PlayMode mode)
        {
            var s = this[name];
            StopOthers(s, mode);
            s.enabled = true;
            s.weight = 1f;
            return true;
        }
        /// <summary>
        /// fadeLength is ignored here: the state plays at once, whereas Unity fades the weights
        /// over fadeLength.
        /// </summary>
        public void CrossFade(string name, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(name, mode); }
        /// <summary>
        /// The weight jumps to targetWeight at once in this stub rather than fading over fadeLength
        /// as in Unity.
        /// </summary>
        public void Blend(string name, float targetWeight = 1f, float fadeLength = 0.3f)
        {
            var s = this[name];
            s.enabled = true;
            s.weight = targetWeight;
        }
        public void Stop()
        {
            foreach (var s in States) { s.enabled = false; s.time = 0f; }
        }
        void StopOthers(AnimationState keep, PlayMode mode)
        {
            foreach (var s in States)
                if (s != keep && (mode == PlayMode.StopAll || s.layer == keep.layer)) { s.enabled = false; s.time = 0f; }
        }

        internal override void OnEngineFrame()
        {
            if (stateList == null) return;
            foreach (var s in stateList.Where(x => x.enabled))
            {
                s.time += Time.deltaTime * s.speed;
                bool once = s.wrapMode == WrapMode.Default || s.wrapMode == WrapMode.Once;
                if (once && s.time >= s.length) { s.enabled = false; s.time = 0f; }
            }
        }
    }

    // ---- Audio ----

    public sealed class AudioClip : Object
    {
        float clipLength;
        AudioClip() { }
        public float length { get { return clipLength; } }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, clipLength = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, mute;
        public bool playOnAwake = true;
        public float spatialBlend;
        public float minDistance = 1f, maxDistance = 500f;
        [NonSerialized] bool playing, paused;
        [NonSerialized] float position, oneShotLeft;

        public bool isPlaying { get { return playing || oneShotLeft > 0f; } }
        public float time { get { return position; } set { position = value; } }

        public void Play()
        {
            if (clip == null) return;
            if (!paused) position = 0f;
            playing = true;
            paused = false;
        }
        public void Stop() { playing = paused = false; position = 0f; oneShotLeft = 0f; }
        public void Pause() { if (playing) { playing = false; paused = true; } }
        public void UnPause() { if (paused) { playing = true; paused = false; } }
        /// <summary>
        /// volumeScale is ignored here, since nothing is mixed.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            if (oneShot != null) oneShotLeft = Math.Max(oneShotLeft, oneShot.length);
        }
        // A source of its own at the point, removed once the clip has played (a null clip throws).
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Object.Destroy(go, clip.length);
        }

        internal override void OnEngineAwake() { if (playOnAwake) Play(); }

        // Audio runs on real time, so the unscaled step is used.
        internal override void OnEngineFrame()
        {
            float dt = Time.unscaledDeltaTime;
            if (oneShotLeft > 0f) oneShotLeft = Math.Max(0f, oneShotLeft - dt);
            if (!playing) return;
            if (clip == null) { Stop(); return; }
            position += dt;
            if (position < clip.length) return;
            if (loop && clip.length > 0f) position %= clip.length;
            else { playing = false; position = 0f; }
        }
    }

    // ---- Rendering ----

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader in this stub, unlike Unity, which returns null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object { }
    public class RenderTexture : Texture { }
    public class Sprite : Object { }

    public class Material : Object
    {
        public Shader shader;
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        Material() : this((Shader)null) { }
        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "Material";
            colors["_Color"] = Color.white;
        }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { Texture t; textures.TryGetValue("_MainTex", out t); return t; } set { textures["_MainTex"] = value; } }
        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
        public Color GetColor(string propertyName) { Color c; colors.TryGetValue(propertyName, out c); return c; }
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
        public float GetFloat(string propertyName) { float f; floats.TryGetValue(propertyName, out f); return f; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] bool ownMaterial;

        // As in the engine: reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (!ownMaterial || sharedMaterial == null)
                {
                    sharedMaterial = sharedMaterial == null ? new Material(Shader.Find("Standard")) : new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = value != null; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }

        public void CombineMeshes(CombineInstance[] combine)
        {
            verts = combine.Where(c => c.mesh != null).SelectMany(c => c.mesh.verts.Select(v => c.transform.MultiplyPoint3x4(v))).ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [NonSerialized] bool ownMesh;

        // As in the engine: reading mesh gives this filter its own copy of the shared one.
        public Mesh mesh
        {
            get
            {
                if (!ownMesh || sharedMesh == null)
                {
                    sharedMesh = sharedMesh == null ? new Mesh() : new Mesh { name = sharedMesh.name + " Instance", vertices = sharedMesh.vertices };
                    ownMesh = true;
                }
                return sharedMesh;
            }
            set { sharedMesh = value; ownMesh = value != null; }
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public float startWidth = 1f, endWidth = 1f;
        public Color startColor = Color.white, endColor = Color.white;

        public int positionCount { get { return positions.Length; } }
        public Vector3 GetPosition(int index) { return positions[index]; }
        public void SetVertexCount(int count) { Array.Resize(ref positions, Math.Max(0, count)); }
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            positions = (Vector3[])positions.Clone();   // copy on write: a clone may share the array
            positions[index] = position;
        }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        [NonSerialized] bool playing;
        public bool isPlaying { get { return playing; } }

        public void Play(bool withChildren = true) { foreach (var p in Family(withChildren)) p.playing = true; }
        public void Stop(bool withChildren = true) { foreach (var p in Family(withChildren)) p.playing = false; }
        IEnumerable<ParticleSystem> Family(bool withChildren)
        {
            return withChildren && gameObject != null ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
        internal override void OnEngineAwake() { if (playOnAwake) playing = true; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        // The first enabled camera on an object tagged MainCamera.
        public static Camera main
        {
            get
            {
                return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>())
                    .FirstOrDefault(c => c != null && c.enabled);
            }
        }

        // Perspective projection onto a Screen.width x Screen.height screen; z is the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = (float)Math.Tan(fieldOfView * Math.PI / 360.0), aspect = (float)Screen.width / Screen.height;
            return new Vector3((1f + p.x / (p.z * h * aspect)) * 0.5f * Screen.width, (1f + p.y / (p.z * h)) * 0.5f * Screen.height, p.z);
        }

        // Each frame the camera's image goes to OnRenderImage(source, destination) of the scripts on it; a null destination is the screen.
        internal override void OnEngineFrame()
        {
            foreach (var mb in GetComponents<MonoBehaviour>().Where(b => b.enabled && b.started))
            {
                var m = mb.GetType().GetMethod("OnRenderImage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                try { if (m != null) m.Invoke(mb, new object[] { new RenderTexture { name = name }, null }); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogError(e.InnerException); }
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 x 1080 here, unlike Unity, which reports the real display or
        /// window size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class GL
    {
        /// <summary>
        /// Nothing is cleared in this stub; Unity clears the depth and/or color of the active
        /// render target.
        /// </summary>
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth = 1f) { }
    }

    public static class Graphics
    {
        // Nothing is drawn: the blit is logged with the shader it goes through.
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
            Debug.Log("Graphics.Blit(" + (source == null ? "null" : source.name) + " -> " + (dest == null ? "screen" : dest.name) + ", shader " + (mat == null || mat.shader == null ? "none" : mat.shader.name) + ")");
        }
    }

    // ---- UI bits that live in UnityEngine ----

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Built from sizeDelta and pivot alone, this matches Unity only when the anchors coincide;
        /// Unity also adds the span between the anchors in the parent.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    // ---- Navigation ----

    // Moves its transform straight toward the destination at speed on its own height (the water or ground it stands on), turning at
    // angularSpeed; no navmesh, no acceleration. A destination that is not a finite point is refused and the path kept.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, angularSpeed = 120f, acceleration = 8f, stoppingDistance;
        [NonSerialized] Vector3 target;
        [NonSerialized] bool pathSet, stopped;

        public Vector3 destination { get { return pathSet ? target : transform.position; } set { SetDestination(value); } }
        public bool SetDestination(Vector3 target)
        {
            float sum = target.x + target.y + target.z;
            if (float.IsNaN(sum) || float.IsInfinity(sum)) return false;
            this.target = target; pathSet = true; return true;
        }
        public bool hasPath { get { return pathSet; } }
        /// <summary>
        /// Always false here, unlike Unity, where it stays true while a requested path is still
        /// being computed.
        /// </summary>
        public bool pathPending { get { return false; } }
        /// <summary>
        /// Straight-line distance, height included, in this stub; Unity measures along the corners
        /// of the computed path.
        /// </summary>
        public float remainingDistance { get { return pathSet ? Vector3.Distance(transform.position, target) : 0f; } }
        public bool isStopped { get { return stopped; } set { stopped = value; } }
        public void Stop() { stopped = true; }
        public void Resume() { stopped = false; }
        public void ResetPath() { pathSet = false; }

        internal override void OnEngineFrame()
        {
            if (!pathSet || stopped) return;
            var to = target - transform.position;
            to.y = 0f;
            float dist = to.magnitude;
            if (dist <= stoppingDistance || dist == 0f) return;
            float step = Math.Min(speed * Time.deltaTime, dist - stoppingDistance);
            transform.position += to / dist * step;
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(to, Vector3.up), angularSpeed * Time.deltaTime);
        }
    }

    // ---- Android bridge: every call is logged and answers a default value ----

    public static class AndroidJNI
    {
        public static int AttachCurrentThread() { Debug.Log("AndroidJNI.AttachCurrentThread()"); return 0; }
    }

    public class AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; Debug.Log("new " + GetType().Name + "(" + className + Args(args) + ")"); }
        AndroidJavaObject(string className) { this.className = className; }

        static string Args(object[] args) { return args == null || args.Length == 0 ? "" : ", " + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()).ToArray()); }

        // An object-typed answer is another logging proxy (named after the member), so a chain of calls keeps going.
        T Answer<T>(string call, string member)
        {
            Debug.Log("AndroidJavaObject(" + className + ")." + call);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + member) : default(T);
        }

        public void Call(string methodName, params object[] args) { Debug.Log("AndroidJavaObject(" + className + ").Call(" + methodName + Args(args) + ")"); }
        public T Call<T>(string methodName, params object[] args) { return Answer<T>("Call<" + typeof(T).Name + ">(" + methodName + Args(args) + ")", methodName); }
        public T GetStatic<T>(string fieldName) { return Answer<T>("GetStatic<" + typeof(T).Name + ">(" + fieldName + ")", fieldName); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        /// <summary>
        /// Only listeners added at run time exist here; Unity's UnityEvent also invokes the
        /// persistent listeners set up in the Inspector.
        /// </summary>
        [NonSerialized] List<UnityAction> calls;
        List<UnityAction> Calls { get { return calls ?? (calls = new List<UnityAction>()); } }
        public void AddListener(UnityAction call) { Calls.Add(call); }
        public void RemoveListener(UnityAction call) { Calls.Remove(call); }
        public void RemoveAllListeners() { Calls.Clear(); }
        public void Invoke() { foreach (var c in Calls.ToArray()) c(); }   // a null listener throws, as in the engine
    }

    [Serializable]
    public abstract class UnityEvent<T0>
    {
        [NonSerialized] List<UnityAction<T0>> calls;
        List<UnityAction<T0>> Calls { get { return calls ?? (calls = new List<UnityAction<T0>>()); } }
        public void AddListener(UnityAction<T0> call) { Calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Calls.Remove(call); }
        public void RemoveAllListeners() { Calls.Clear(); }
        public void Invoke(T0 arg0) { foreach (var c in Calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // MenuController has `using UnityEngine.SocialPlatforms;` and uses nothing from it.
    public interface ISocialPlatform { }
}
