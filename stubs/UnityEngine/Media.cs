// Stand-in for Unity's camera, screen, input, animation, audio, particles, projector and the
// immediate-mode GUI: the members the game uses, keeping their state for real.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        // Orthographic projection: a screen point maps to a ray along the camera's forward.
        public Ray ScreenPointToRay(Vector3 p)
        {
            // Every camera is treated as orthographic here, unlike Unity, where a camera is
            // perspective unless its orthographic flag is set.
            float vx = p.x / Screen.width - 0.5f, vy = p.y / Screen.height - 0.5f;
            Vector3 o = transform.position + transform.right * (vx * 2 * orthographicSize * aspect) + transform.up * (vy * 2 * orthographicSize);
            return new Ray(o, transform.forward);
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 d = w - transform.position;
            return new Vector3(Vector3.Dot(d, transform.right) / (2 * orthographicSize * aspect) + 0.5f,
                Vector3.Dot(d, transform.up) / (2 * orthographicSize) + 0.5f, Vector3.Dot(d, transform.forward));
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 v = WorldToViewportPoint(w);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 unless the host assigns them, unlike Unity, where they report the
        /// actual window size.
        /// </summary>
        public static int width = 1920, height = 1080;
        public static int sleepTimeout;
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public enum KeyCode { None, Escape, E }

    public static class Input
    {
        static bool down, wasDown, queuedDown;
        static Vector3 pointer, queuedPointer;
        static HashSet<string> keysQueued = new HashSet<string>(), keysDown = new HashSet<string>(), keysUp = new HashSet<string>();
        static HashSet<string> buttonsQueued = new HashSet<string>(), buttons = new HashSet<string>();
        static float wheelQueued;
        static GameObject hover, pressed;

        // Host and test side: the state the next frame will see.
        internal static void SetPointer(Vector2 screen, bool isDown) { queuedPointer = screen; queuedDown = isDown; }
        internal static void PressKey(string key) => keysQueued.Add(key.ToLowerInvariant());
        internal static void PressButton(string name) => buttonsQueued.Add(name);
        internal static void Scroll(float amount) => wheelQueued += amount;

        internal static void Reset()
        {
            down = wasDown = queuedDown = false;
            keysQueued.Clear(); keysDown.Clear(); keysUp.Clear(); buttonsQueued.Clear(); buttons.Clear();
            hover = pressed = null; wheelQueued = 0;
        }

        internal static void BeginFrame()
        {
            wasDown = down;
            down = queuedDown;
            pointer = queuedPointer;
            keysUp = keysDown;
            keysDown = keysQueued;
            keysQueued = new HashSet<string>();
            buttons = buttonsQueued;
            buttonsQueued = new HashSet<string>();
            mouseScrollDelta = new Vector2(0, wheelQueued);
            wheelQueued = 0;
        }

        /// <summary>
        /// A held pointer counts as one touch here, unlike Unity on desktop, where the mouse leaves
        /// touchCount at 0.
        /// </summary>
        public static int touchCount => down ? 1 : 0;
        public static Vector3 mousePosition => pointer;
        public static Vector2 mouseScrollDelta { get; private set; }
        /// <summary>
        /// Only button 0 is ever reported as down; buttons 1 and 2 are always false here, unlike
        /// Unity, which reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int b) => b == 0 && down;
        public static bool GetMouseButtonDown(int b) => b == 0 && down && !wasDown;
        public static bool GetMouseButtonUp(int b) => b == 0 && !down && wasDown;
        public static bool GetKeyDown(string key) => keysDown.Contains(key.ToLowerInvariant());
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key.ToString().ToLowerInvariant());
        public static bool GetButtonDown(string name) => buttons.Contains(name);

        // OnMouseDown, OnMouseUp and OnMouseExit go to the collider under the pointer.
        internal static void SendMouseEvents()
        {
            // Unity also sends OnMouseEnter, OnMouseOver, OnMouseDrag and OnMouseUpAsButton; this
            // stub sends none of them.
            Camera cam = Camera.main;
            GameObject now = null;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(pointer), out var hit)) now = hit.collider.gameObject;
            if (hover != null && hover != now) hover.SendMessage("OnMouseExit", null, SendMessageOptions.DontRequireReceiver);
            hover = now;
            if (GetMouseButtonDown(0) && now != null) { pressed = now; now.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver); }
            if (GetMouseButtonUp(0) && pressed != null) { pressed.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver); pressed = null; }
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    // Clips count as one second; the state time runs at the animator's speed while it is enabled.
    public class Animator : Behaviour
    {
        public float speed = 1;
        [NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] float stateTime;
        public string state { get; private set; } = "";

        public void SetBool(string n, bool v) => parameters[n] = v;
        public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && (bool)v;
        public void SetFloat(string n, float v) => parameters[n] = v;
        public void Play(string stateName) { state = stateName; stateTime = 0; }
        public void Stop() { state = ""; stateTime = 0; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { normalizedTime = stateTime * speed };
        internal void Advance() { if (enabled && gameObject.activeInHierarchy) stateTime += Time.deltaTime; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1, volume = 1;
        public bool loop;
        [NonSerialized] float startedAt = -1;
        public bool isPlaying => startedAt >= 0 && enabled && Time.time >= startedAt &&
            (loop || (clip != null && Time.time - startedAt < clip.length / Math.Max(0.01f, Math.Abs(pitch))));
        public void Play() => startedAt = Time.time;
        public void PlayDelayed(float delay) => startedAt = Time.time + delay;
        public void Stop() => startedAt = -1;
    }

    public class ParticleSystem : Component
    {
        // Particles are only drawn, and the host draws nothing: playing has no effect here.
        public void Play() { }
    }

    public class Projector : Behaviour
    {
        public float orthographicSize;
    }

    public class GUIStyle { }
    public class GUISkin { public GUIStyle box = new GUIStyle(); }
    public static class GUI { public static GUISkin skin = new GUISkin(); }

    // Immediate-mode GUI: Button is true on the frame the host clicked that label.
    public static class GUILayout
    {
        static HashSet<string> clicked = new HashSet<string>(), nextClicks = new HashSet<string>();
        internal static List<string> drawn = new List<string>();
        public static string[] Drawn { get; private set; } = new string[0];
        internal static void Click(string label) => nextClicks.Add(label);
        internal static void EndFrame()
        {
            Drawn = drawn.ToArray();
            drawn.Clear();
            clicked = nextClicks;
            nextClicks = new HashSet<string>();
        }
        public static void BeginVertical(GUIStyle style) { }
        public static void EndVertical() { }
        public static void Label(string text) => drawn.Add(text);
        public static bool Button(string text) { drawn.Add("[" + text + "]"); return clicked.Contains(text); }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        [NonSerialized] System.Collections.Generic.Dictionary<string, float> values = new System.Collections.Generic.Dictionary<string, float>();
        /// <summary>
        /// Accepts any name and always returns true, unlike Unity, which returns false when no
        /// exposed parameter has that name; GetFloat likewise finds only values set through
        /// SetFloat, while Unity reads any exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
