// The host: does Unity's part for the game. It starts the first scene, runs frames, turns typed
// commands into touches, key and button presses, and prints what is on screen.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// Wraps the engine so a text console can drive the game: each command becomes engine calls
    /// followed by one or more Engine.Step frames, and Screen reports the result.
    /// </summary>
    public class Host
    {
        public const string Help = "Commands: wait S | tap X Z | hold X Z S | press SX SY | move SX SY | release | " +
            "button OBJECT METHOD [ARG] | key NAME | gui LABEL | wheel D | load SCENE | place OBJECT X Z | show | quit";

        // The methods the game's buttons are wired to in its scenes.
        static readonly string[] Wired = { "ShowLevelSelection", "LevelSelected", "ShiftLevel", "BackToMainMenu", "StartLoading",
            "ButtonPressed", "FacebookLink", "GooglePlayLink", "OnTouch", "PrepareForLuchadorSpan", "PrepareForTacoVanSpan",
            "ProceedTutorial", "Retry", "NextLevel", "MainMenu", "ShowWatchAdDialog", "ShowAd", "SetActive" };

        /// <summary>
        /// Order matters: the engine is reset with the preferences file, scenes are registered,
        /// MainMenu is loaded, and one frame is stepped so the menu has run before the first
        /// command.
        /// </summary>
        public Host(string prefsPath)
        {
            Engine.Reset(prefsPath);
            Scenes.Register();
            Engine.LoadScene("MainMenu");
            Engine.Step();
        }

        public bool Quit => Engine.quitRequested;

        /// <summary>
        /// Parses with the invariant culture so 0.5 reads the same on any locale; bad text throws
        /// FormatException, which Execute catches.
        /// </summary>
        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        // Runs one command line; false once the game has quit.
        public bool Execute(string line)
        {
            // A null separator array splits on any whitespace and RemoveEmptyEntries drops the
            // gaps, so "tap  3   4" gives three words.
            string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # run nothing.
            if (w.Length == 0 || w[0].StartsWith("#")) return !Quit;
            // rest keeps everything after the command word with its inner spaces, so "gui Start
            // Game" passes "Start Game" as one label.
            string rest = line.Trim().Substring(w[0].Length).Trim();
            try
            {
                switch (w[0].ToLowerInvariant())
                {
                    case "wait": Wait(F(w[1])); break;
                    case "tap": Tap(F(w[1]), F(w[2])); break;
                    case "hold": Hold(F(w[1]), F(w[2]), F(w[3])); break;
                    case "press": Pointer(new Vector2(F(w[1]), F(w[2])), true); break;
                    // move sends the pointer down at the new point, so a drag is a press, then
                    // moves, then a release.
                    case "move": Pointer(new Vector2(F(w[1]), F(w[2])), true); break;
                    // release lifts the pointer at the position Input.mousePosition reports.
                    case "release": Pointer(Input.mousePosition, false); break;
                    // Words after the method name are joined back with single spaces into one
                    // argument.
                    case "button": Button(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); break;
                    case "key": Key(rest); break;
                    case "gui": Engine.ClickGui(rest); Engine.Step(); Engine.Step(); break;
                    case "wheel": Engine.Scroll(F(w[1])); Engine.Step(); break;
                    case "load": Load(rest); break;
                    case "place": Place(w[1], F(w[2]), F(w[3])); break;
                    case "show": Console.Write(Screen()); break;
                    case "quit": Engine.quitRequested = true; break;
                    default: Console.WriteLine(Help); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException)
            {
                Console.WriteLine(Help);
            }
            if (Quit) Console.WriteLine("The game has quit.");
            return !Quit;
        }

        public void Wait(float seconds) => Engine.Run(seconds);

        // Opens a scene, as the editor would.
        public void Load(string scene)
        {
            Engine.LoadScene(scene);
            Engine.Step();
        }

        // Moves an object as the editor would, then runs a frame so triggers see it.
        public void Place(string objectName, float x, float z)
        {
            var go = GameObject.Find(objectName);
            if (go == null)
            {
                Console.WriteLine("No object named " + objectName + ".");
                return;
            }
            // Only x and z change; the object keeps its height.
            go.transform.position = new Vector3(x, go.transform.position.y, z);
            Engine.Step();
        }

        /// <summary>
        /// Projects the ground point (x, 0, z) through the main camera and drops depth; with no
        /// main camera it returns (0, 0).
        /// </summary>
        public static Vector2 ScreenOf(float x, float z)
        {
            Camera cam = Camera.main;
            return cam == null ? Vector2.zero : (Vector2)cam.WorldToScreenPoint(new Vector3(x, 0, z));
        }

        /// <summary>
        /// Each pointer change gets its own step, so scripts see down and up in separate frames.
        /// </summary>
        public void Pointer(Vector2 screen, bool down)
        {
            Engine.SetPointer(screen, down);
            Engine.Step();
        }

        public void Tap(float x, float z)
        {
            Vector2 p = ScreenOf(x, z);
            Pointer(p, true);
            // A tap is down and up at the same screen point on two successive steps, with no time
            // waited between them.
            Pointer(p, false);
        }

        public void Hold(float x, float z, float seconds)
        {
            Vector2 p = ScreenOf(x, z);
            Pointer(p, true);
            Wait(seconds);
            Pointer(p, false);
        }

        public void Key(string name)
        {
            // The same name is sent both as a key and as a button, so scripts reading either input
            // see it.
            Engine.PressKey(name);
            Engine.PressButton(name);
            Engine.Step();
            Engine.Step();
        }

        // What a UI button's click would do: call the method on the named object, with its argument.
        public void Button(string objectName, string method, string arg = null)
        {
            // Only methods in Wired can be called, so a command cannot reach methods the scenes'
            // buttons never use.
            if (!Wired.Contains(method))
            {
                Console.WriteLine(objectName + " has no button for " + method + ".");
                return;
            }
            // A disabled GraphicRaycaster on the UI-tagged object refuses the click; a missing UI
            // object or raycaster lets it through.
            var ui = GameObject.FindGameObjectWithTag("UI");
            var raycaster = ui == null ? null : ui.GetComponent<GraphicRaycaster>();
            if (raycaster != null && !raycaster.enabled)
            {
                Console.WriteLine("The screen does not respond.");
                return;
            }
            // A button can switch any object it refers to on or off; other calls need it on screen.
            var go = GameObject.Find(objectName) ?? (method == "SetActive" ? Engine.AllObjects.FirstOrDefault(o => o.name == objectName) : null);
            if (go == null)
            {
                Console.WriteLine("No object named " + objectName + ".");
                return;
            }
            if (method == "SetActive")
            {
                // bool.Parse accepts true or false in any letter case.
                go.SetActive(bool.Parse(arg));
            }
            else
            {
                // Searches the components of the object and its parents for a public instance
                // method with this name, taking one parameter when an argument is given and none
                // otherwise; the first one found wins.
                var target = go.GetComponentsInParent().SelectMany(c => c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .Where(m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1)).Select(m => (c, m))).FirstOrDefault();
                // With no match the default tuple is left, whose method is null.
                if (target.m == null)
                {
                    Console.WriteLine(objectName + " has no button for " + method + ".");
                    return;
                }
                object[] args = arg == null ? null : new[] { Convert(arg, target.m.GetParameters()[0].ParameterType) };
                // Exceptions thrown inside the called method arrive wrapped; the inner one is
                // logged and the command still steps a frame.
                try { target.m.Invoke(target.c, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
            Engine.Step();
        }

        /// <summary>
        /// Enums parse by name ignoring case, strings pass unchanged, and other types go through
        /// Convert.ChangeType with the invariant culture, so "2.5" becomes 2.5f for a float
        /// parameter.
        /// </summary>
        static object Convert(string s, Type t)
        {
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(string)) return s;
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Prints only x and z with at most one decimal: (2.5, 0, -10) prints as (2.5, -10).
        /// </summary>
        static string At(Vector3 p) => string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#})", p.x, p.z);
        /// <summary>
        /// Instantiated copies print under their prefab's name.
        /// </summary>
        static string Name(GameObject go) => go.name.Replace("(Clone)", "");
        /// <summary>
        /// Strips rich-text tags such as &lt;b&gt; so only visible text is printed; null becomes
        /// empty.
        /// </summary>
        static string Plain(string s) => Regex.Replace(s ?? "", "<[^>]*>", "");

        // UI that an animator moved off screen, or that it has not brought on yet, is not drawn.
        static bool Drawn(GameObject go)
        {
            // Every ancestor is checked, so a hidden panel hides all of its children.
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var a = t.gameObject.GetComponent<Animator>();
                // && binds tighter than ||: the object counts as hidden if the animator's state is
                // empty and the animator is disabled, or if the state name starts with Back_, in
                // both cases only where that ancestor has a RectTransform.
                if (a != null && t.GetComponent<RectTransform>() != null && (a.state == "" && !a.enabled || a.state.StartsWith("Back_"))) return false;
            }
            return true;
        }

        // A text picture of the screen: texts and bars, then what stands on the field.
        public string Screen()
        {
            var sb = new StringBuilder();
            // The header reads like "--- MainMenu, 1.50 s ---".
            sb.AppendFormat(CultureInfo.InvariantCulture, "--- {0}, {1:0.00} s ---\n", Engine.sceneName, Time.time);
            // Filtered once and shared by every section below, so within each section lines follow
            // the order of Engine.SceneObjects.
            var on = Engine.SceneObjects.Where(Drawn).ToList();
            foreach (var go in on)
            {
                var text = go.GetComponent<Text>();
                // Texts that are empty once tags are removed are skipped.
                if (text != null && text.enabled && Plain(text.text).Trim() != "") sb.AppendLine(Name(go) + ": " + Plain(text.text));
                var image = go.GetComponent<Image>();
                var sprite = image == null ? null : image.overrideSprite ?? image.sprite;
                // Pictures count only under a root tagged UI, so health bar fills built under wall
                // pieces and guards are left out.
                if (sprite != null && image.enabled && go.transform.root.gameObject.tag == "UI") sb.AppendLine(Name(go) + ": [" + sprite.name + "]");
                var slider = go.GetComponent<Slider>();
                // Bars likewise need a Canvas above them and a UI-tagged root.
                if (slider != null && go.GetComponentInParent<Canvas>() != null && go.transform.root.gameObject.tag == "UI")
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0} bar: {1:0.##} of {2:0.##}\n", Name(go), slider.value, slider.maxValue);
            }
            foreach (var l in GUILayout.Drawn) sb.AppendLine("GUI: " + l);
            foreach (var b in on.Select(g => g.GetComponent<LevelIndicatorMngr>()).Where(b => b != null))
                sb.AppendLine("Level badge " + b.name + " at " + At(b.transform.position) + (b.transform.Find("Star").GetComponent<Image>().sprite is Sprite star ? ", " + star.name : ""));
            foreach (var f in on.Where(g => g.tag == "GringoFactory")) sb.AppendLine("Factory " + f.name + " at " + At(f.transform.position));
            foreach (var w in on.Select(g => g.GetComponent<WallPieceManager>()).Where(w => w != null))
                sb.AppendLine(w.name + (w.alive ? string.Format(CultureInfo.InvariantCulture, ": life {0:0.#} of {1:0.#}", w.currentLife, w.initLife) : ": collapsed") + " at " + At(w.transform.position));
            foreach (var e in on.Select(g => g.GetComponent<EnemyManager>()).Where(e => e != null))
                sb.AppendLine("Guard " + e.name + (e.dead ? " dead" : string.Format(CultureInfo.InvariantCulture, ": life {0:0.#} of {1:0.#}", e.life, e.maxLife)) + " at " + At(e.transform.position));
            // Flags are listed only while their collider is enabled.
            foreach (var f in on.Select(g => g.GetComponent<AmericanFlagManager>()).Where(f => f != null && f.GetComponent<Collider>().enabled))
                sb.AppendLine("Flag at " + At(f.transform.position) + ", " + f.gringosReachedFlag + " reached it");
            foreach (var v in on.Select(g => g.GetComponent<MagnetMngr>()).Where(v => v != null))
                sb.AppendFormat(CultureInfo.InvariantCulture, "Taco van at {0}: life {1:0.#}\n", At(v.transform.position), v.life);
            foreach (var v in on.Select(g => g.GetComponent<VehicleMngr>()).Where(v => v != null && v.movementActivated))
                sb.AppendLine("Vehicle " + Name(v.gameObject) + " at " + At(v.transform.position));
            foreach (var d in on.Select(g => g.GetComponent<open_door>()).Where(d => d != null))
                sb.AppendFormat(CultureInfo.InvariantCulture, "Door {0}, turned {1:0}°\n", d.open ? "open" : "closed", d.transform.localRotation.eulerAngles.y);
            // Lists tumbleweeds, the player, shots that have a rigidbody, and enemy vehicles; the
            // && applies only to the Shot name test.
            foreach (var t in on.Where(g => g.GetComponent<TumbleweedMngr>() != null || g.tag == "Player" || Name(g) == "Shot" && g.GetComponent<Rigidbody>() != null || g.GetComponent<EnemyVehicleMngr>() != null))
                sb.AppendLine(Name(t) + " at " + At(t.transform.position));
            // Units are numbered 1, 2, 3 in list order on every call, so a number is not a lasting
            // identity; life below zero prints as 0.
            int n = 0;
            foreach (var u in on.Select(g => g.GetComponent<GringoUpdate>()).Where(u => u != null))
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0} {1}: {2}, life {3:0.#} of {4:0.#}, at {5}\n",
                    u.GetComponent<LuchadorUpdate>() != null ? "Luchador" : "Unit", ++n, u.state, Math.Max(0, u.life), u.maxLife, At(u.transform.position));
            return sb.ToString();
        }
    }
}
