/*
 * Drives the game from typed commands. The constructor registers the scenes and boots the engine
 * with a PlayerPrefs file. Main then hands each line of standard input to Run until input ends or
 * Engine.quit is set. Run takes the first word as the command and the remainder as its text. It
 * either advances the engine in fixed frames or uses helpers that search the live components by
 * type name, object name or label text, in order to invoke methods by reflection, press buttons,
 * move the stick or print state. Badly formed arguments end in a one-line "cannot read" reply, and
 * the loop goes on.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using StartApp;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Does the engine's part: builds the scenes, runs frames of 0.02 s and carries out the typed
    /// commands; answers go to standard output, the game's log to standard error.
    /// </summary>
    public class Game
    {
        /// <summary>
        /// One frame's length in seconds; wait divides its time by this, so "wait 1" runs 50
        /// frames.
        /// </summary>
        const float FrameStep = 0.02f;
        /// <summary>
        /// The same path is handed to Engine.Boot and read back by the prefs command, so both see
        /// the file that PlayerPrefs writes.
        /// </summary>
        readonly string prefsFile;

        public Game(string prefsFile)
        {
            this.prefsFile = prefsFile;
            Scenes.Register();
            Engine.Boot(prefsFile);
        }

        public bool Over => Engine.quit;

        public static void Main(string[] args)
        {
            // Without an argument, prefs go to PlayerPrefs.txt in the working directory.
            var game = new Game(args.Length > 0 ? args[0] : "PlayerPrefs.txt");
            string line;
            // Over is checked before reading, so once a command makes the game quit, no further
            // line is read.
            while (!game.Over && (line = Console.ReadLine()) != null)
                game.Run(line);
        }

        public void Run(string line)
        {
            // Split with a count of 2 keeps everything after the first space together: "click
            // Level 1" gives command "click" and rest "Level 1", which click uses whole as a
            // label. Args splits the rest again and drops empty entries, so repeated spaces
            // between numbers do no harm.
            string[] words = line.Trim().Split(' ', 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // A blank or all-space line trims to "" and lands on the empty case, which does
                // nothing.
                switch (words[0])
                {
                    // The text "call Type.Method 3" gives the parts Type and Method plus one
                    // argument; with no dot, reading the second part throws
                    // IndexOutOfRangeException, which the catch below reports.
                    case "call": Call(args[0].Split('.'), args.Skip(1).FirstOrDefault()); break;
                    case "click": Click(rest); break;
                    // An unknown key name makes Enum.Parse throw ArgumentException, reported as
                    // "cannot read".
                    case "key": Input.PressKey(Enum.Parse<KeyCode>(rest)); break;
                    case "tilt": Input.acceleration = new Vector3(Number(args[0]), Number(args[1]), 0); break;
                    case "stick": Stick(Number(args[0]), Number(args[1])); break;
                    case "wait":
                        // The frame count is rounded from seconds over FrameStep: "wait 1" gives
                        // 50 frames. The loop stops early if a frame makes the game quit.
                        for (int i = (int)Math.Round(Number(rest) / FrameStep); i > 0 && !Engine.quit; i--)
                            Engine.Frame(FrameStep);
                        break;
                    case "show": Show(rest); break;
                    // Lines are split on tabs and sorted by the key field, so output order does
                    // not depend on write order; a line with fewer than three fields throws and is
                    // reported as unreadable.
                    case "prefs":
                        if (File.Exists(prefsFile))
                            foreach (string[] p in File.ReadAllLines(prefsFile).Select(l => l.Split('\t')).OrderBy(p => p[1]))
                                Console.WriteLine(p[1] + " = " + p[2]);
                        break;
                    case "": break;
                    default: Console.WriteLine("unknown command " + words[0]); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("cannot read: " + line);
            }
        }

        /// <summary>
        /// Invariant culture makes "0.5" parse the same whatever the machine's locale.
        /// </summary>
        static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        static void Call(string[] typeAndMethod, string arg)
        {
            // The first live component whose runtime type's short name matches is used, so with
            // several instances only one is reachable.
            Component target = Engine.LiveComponents().FirstOrDefault(c => c.GetType().Name == typeAndMethod[0]);
            // Method is null both when no such component is live and when its type has no public
            // method of that name.
            MethodInfo method = target?.GetType().GetMethod(typeAndMethod[1]);
            if (method == null)
            {
                Console.WriteLine("no active " + string.Join(".", typeAndMethod));
                return;
            }
            try
            {
                // Every parameter is filled from the one text argument, converted to that
                // parameter's type; "call Pause.X 3" passes 3 as an int to a one-int method. A
                // parameterless method gets an empty array. A conversion FormatException reaches
                // Run's catch.
                method.Invoke(target, method.GetParameters().Select(p => Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                Console.WriteLine("called " + string.Join(".", typeAndMethod));
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(string.Join(".", typeAndMethod) + " failed: " + e.InnerException.Message);
            }
        }

        /// <summary>
        /// The object's own Text is tried first, then the first direct child carrying a Text; null
        /// when neither exists. This is how a button is found by the words on its child label.
        /// </summary>
        static string TextOf(GameObject g) =>
            g.GetComponent<Text>()?.text ?? g.transform.Cast<Transform>().Select(c => c.GetComponent<Text>()).FirstOrDefault(t => t != null)?.text;

        /// <summary>
        /// Presses the active button named or labelled so, unless it is not interactable or a canvas
        /// group above it blocks raycasts; a toggle is turned on.
        /// </summary>
        static void Click(string label)
        {
            // Buttons and toggles both match, by object name or by TextOf, and the first match in
            // live-component order wins.
            Component target = Engine.LiveComponents().FirstOrDefault(c => (c is Button || c is Toggle) && (c.gameObject.name == label || TextOf(c.gameObject) == label));
            if (target == null)
                Console.WriteLine("no active button " + label);
            else if (target is Button b && !b.interactable)
                Console.WriteLine(label + " is not interactable");
            else
            {
                // The search starts at the target itself, so a CanvasGroup on the button's own
                // object also counts.
                CanvasGroup blocking = Above(target.transform, g => !g.blocksRaycasts);
                if (blocking != null)
                {
                    Console.WriteLine(label + " is behind " + blocking.gameObject.name + ", which blocks it");
                    return;
                }
                Console.WriteLine("pressed " + label);
                // A toggle is only ever switched on, never off, so clicking an already-on toggle
                // changes nothing.
                if (target is Button button)
                    button.onClick.Invoke();
                else
                    ((Toggle)target).isOn = true;
            }
        }

        /// <summary>
        /// Climbs from t through each parent and returns the nearest CanvasGroup that passes test.
        /// Groups that fail it are passed over, and null comes back once the root's parent is
        /// reached.
        /// </summary>
        static CanvasGroup Above(Transform t, Func<CanvasGroup, bool> test) =>
            t == null ? null : t.GetComponent<CanvasGroup>() is CanvasGroup g && test(g) ? g : Above(t.parent, test);

        /// <summary>
        /// x and y are in stick units. The pointer is placed x·range and y·range from the stick's
        /// centre, so OnDrag's division by range gives x and y back. With range 50, "stick 0.5 0"
        /// puts it 25 right, giving 0.5; lengths over 1 are clamped. "stick 0 0" releases instead.
        /// </summary>
        static void Stick(float x, float y)
        {
            var stick = Engine.LiveComponents().OfType<VirtualJoyStick>().FirstOrDefault();
            if (stick == null)
                Console.WriteLine("no stick on screen");
            else if (x == 0 && y == 0)
                stick.OnPointerUp(new PointerEventData());
            else
                stick.OnDrag(new PointerEventData { position = new Vector2(stick.transform.position.x + x * stick.range, stick.transform.position.y + y * stick.range) });
        }

        static void Show(string name)
        {
            if (name == "")
            {
                Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, time scale {Time.timeScale}, banners [{string.Join(", ", StartAppWrapper.banners)}]");
                // Lists enabled texts, skipping any whose nearest enclosing fully transparent
                // (alpha 0) CanvasGroup exists.
                foreach (Text t in Engine.LiveComponents().OfType<Text>().Where(t => t.enabled && Above(t.transform, g => g.alpha == 0) == null))
                    Console.WriteLine(t.gameObject.name + ": " + t.text);
                return;
            }
            // Engine.Objects is searched rather than live components, so inactive objects such as
            // templates under Prefabs can be shown too.
            var named = Engine.Objects.Where(o => o.name == name).ToList();
            // With no match, the list below is empty and ForEach prints nothing more.
            if (named.Count == 0)
                Console.WriteLine("no object " + name);
            // Active objects of that name, else the inactive ones.
            named.Where(o => o.activeInHierarchy == named.Any(a => a.activeInHierarchy)).ToList().ForEach(ShowObject);
        }

        /// <summary>
        /// Builds one line from whichever components the object has; each part is added only when
        /// its component is present.
        /// </summary>
        static void ShowObject(GameObject g)
        {
            string parts = "active " + g.activeInHierarchy + ", position " + g.transform.position;
            // A button's text is read through TextOf, so its child label counts; any other object
            // shows only a Text of its own.
            if ((g.GetComponent<Button>() != null ? TextOf(g) : g.GetComponent<Text>()?.text) is string text)
                parts += ", text " + text;
            if (g.GetComponent<CanvasGroup>() is CanvasGroup canvas)
                parts += ", alpha " + canvas.alpha;
            if (g.GetComponent<Animator>() is Animator animator)
                parts += ", animator " + animator.last;
            if (g.GetComponent<Renderer>() is Renderer renderer)
                parts += ", renderer " + (renderer.enabled ? "on" : "off");
            if (g.GetComponent<Button>() is Button button)
                parts += button.interactable ? ", interactable" : ", not interactable";
            if (g.GetComponent<Toggle>() is Toggle toggle)
                parts += toggle.isOn ? ", on" : ", off";
            if (g.GetComponent<Image>() is Image image)
                parts += ", fill " + image.fillAmount + ", scale " + g.transform.localScale;
            // Children are tested with activeSelf, so a child is listed as showing even when this
            // object itself is inactive.
            if (g.transform.Cast<Transform>().Any(c => c.gameObject.activeSelf))
                parts += ", showing " + string.Join(" ", g.transform.Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(c => c.gameObject.name));
            Console.WriteLine(g.name + ": " + parts);
        }
    }
}
