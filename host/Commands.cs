/*
 * Turns typed command lines into simulated player input on the running scenes and advances game
 * time after each one. Execute parses a line and dispatches it. Click and tap first locate an
 * active object through Find, then reach its scripts by reflection or by Unity's message and
 * pointer interfaces. Swipe and touch feed synthetic touches frame by frame through Finger and
 * Put. Exceptions from the game's scripts pass through Call, which prints them so that a failing
 * command never ends the session. Look prints the active hierarchy and leaves out subtrees that
 * show nothing.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The typed commands: the player's input (buttons, taps, swipes), time passing and a look at the screen.
    /// </summary>
    public static class Commands
    {
        /// <summary>Game time run after each input, as the player watches the answer.</summary>
        const float AfterInput = 0.5f;

        /// <summary>
        /// Every finger starts at this point whatever its direction; only the delta changes.
        /// </summary>
        static readonly Vector2 ScreenCentre = new Vector2(540, 960);
        /// <summary>
        /// Length of one swipe in screen units, split evenly over Finger's four moved frames.
        /// </summary>
        const float SwipeLength = 200f;

        /// <summary>Runs one command line; false on quit.</summary>
        public static bool Execute(string line)
        {
            // The split makes at most four words, so the fourth keeps the rest of the line; "click
            // Shop Buy big potion" passes "big potion" as one argument.
            string[] w = line.Trim().Split((char[])null, 4, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return true;
            switch (w[0])
            {
                case "quit":
                    return false;
                case "click":
                    if (w.Length < 3) Console.WriteLine("usage: click <object> <Method> [arg]");
                    else Click(w[1], w[2], w.Length > 3 ? w[3] : null);
                    break;
                case "tap":
                    if (w.Length < 2) Console.WriteLine("usage: tap <object>");
                    else Tap(w[1]);
                    break;
                case "swipe":
                    // One swipe, or several in a row as fast as a thumb makes them: swipe left right left right.
                    var dirs = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(Direction).ToArray();
                    // Direction maps an unknown word to Vector2.zero, so one bad word rejects the
                    // whole line before any finger moves; game time runs only once after all
                    // swipes, which keeps a combo's swipes back to back.
                    if (dirs.Length == 0 || dirs.Any(d => d == Vector2.zero)) { Console.WriteLine("usage: swipe up|down|left|right [...]"); return true; }
                    foreach (var d in dirs) Finger(d * SwipeLength);
                    Engine.Run(AfterInput);
                    break;
                case "touch":
                    // A zero delta makes Finger report Stationary phases, which the game reads as
                    // a tap.
                    Finger(Vector2.zero);
                    Engine.Run(AfterInput);
                    break;
                case "wait":
                    float s;
                    // Invariant culture makes "0.5" parse the same way whatever the machine's
                    // locale.
                    if (w.Length > 1 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out s)) Engine.Run(s);
                    else Console.WriteLine("usage: wait <seconds>");
                    break;
                case "look":
                    Look();
                    break;
                case "server":
                    // Only the exact words fail or ok change the server's failing mode; anything
                    // else prints the usage.
                    if (w.Length > 1 && (w[1] == "fail" || w[1] == "ok")) Game.Server.Failing = w[1] == "fail";
                    else Console.WriteLine("usage: server fail|ok");
                    break;
                default:
                    Console.WriteLine("unknown command: " + w[0]);
                    break;
            }
            return true;
        }

        /// <summary>The first active object with that name, or with that path's last names (a/b).</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            foreach (var go in Engine.Objects)
            {
                // Matching starts from the path's last name and walks up, and the path need not
                // reach the root, so "Reward/Title" matches any Title whose parent is named
                // Reward.
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                int i = parts.Length - 2;
                for (; i >= 0 && t.parent != null && t.parent.name == parts[i]; i--) t = t.parent;
                // i falls below zero only when every earlier name matched a successive parent; if
                // the parents run out first, the search moves on to the next object.
                if (i < 0) return go;
            }
            Console.WriteLine("no active object named " + path);
            return null;
        }

        /// <summary>A UI button's onClick entry: a public method of a script on the object.</summary>
        static void Click(string name, string method, string arg)
        {
            var go = Find(name);
            if (go == null) return;
            // The argument count selects the overload: without an arg, only parameterless methods
            // match.
            int n = arg == null ? 0 : 1;
            foreach (var mb in go.GetComponents<MonoBehaviour>())
            {
                // Components are tried in their order on the object, and only the first one with a
                // matching public method is called.
                var mi = mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == n);
                if (mi == null) continue;
                object[] args = null;
                if (n == 1)
                {
                    Type p = mi.GetParameters()[0].ParameterType;
                    // Enum names parse case-insensitively and other types go through Convert with
                    // invariant culture, so "3" becomes an int. A failed conversion ends the
                    // command without trying any later component.
                    try { args = new[] { p.IsEnum ? Enum.Parse(p, arg, true) : Convert.ChangeType(arg, p, CultureInfo.InvariantCulture) }; }
                    catch (Exception) { Console.WriteLine("can't pass '" + arg + "' as " + p.Name); return; }
                }
                Call(() => mi.Invoke(mb, args));
                Engine.Run(AfterInput);
                return;
            }
            Console.WriteLine("no public method " + method + (n == 1 ? "(arg)" : "()") + " on " + name);
        }

        /// <summary>A touch on a 3D object (OnMouseDown) or a UI element (OnPointerClick).</summary>
        static void Tap(string name)
        {
            var go = Find(name);
            if (go == null) return;
            // Both routes run: DontRequireReceiver keeps objects without OnMouseDown silent, then
            // each click handler gets its own fresh event data.
            go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            foreach (var h in go.GetComponents<IPointerClickHandler>())
                Call(() => h.OnPointerClick(new PointerEventData(EventSystem.current)));
            Engine.Run(AfterInput);
        }

        /// <summary>One finger: down at the centre, moved by delta over a few frames (none: a tap), up.</summary>
        static void Finger(Vector2 delta)
        {
            // The first active touch panel is enabled before the touch starts, so it takes this
            // input.
            var panel = Engine.Objects.Select(g => g.GetComponent<UIdetector>())
                .FirstOrDefault(d => d != null && d.isActiveAndEnabled);
            if (panel != null) Call(panel.EnableTouch);
            Vector2 pos = ScreenCentre;
            Put(pos, Vector2.zero, TouchPhase.Began);
            // A finger lasts six frames: Began, four steps, Ended. Swiping up gives a delta of
            // (0,200), which moves 50 per step and ends at (540,1160).
            const int steps = 4;
            for (int i = 0; i < steps; i++)
            {
                Vector2 d = delta / steps;
                pos += d;
                Put(pos, d, delta == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved);
            }
            Put(pos, Vector2.zero, TouchPhase.Ended);
            // Called with no touches, so later frames see no finger down.
            Input.SetTouches();
        }

        static Vector2 Direction(string word)
        {
            switch (word)
            {
                case "up": return Vector2.up;
                case "down": return Vector2.down;
                case "left": return Vector2.left;
                case "right": return Vector2.right;
                default: return Vector2.zero;
            }
        }

        static void Put(Vector2 pos, Vector2 delta, TouchPhase phase)
        {
            // Each phase gets one frame of its own, so the scripts' updates see every phase.
            Input.SetTouches(new Touch { fingerId = 0, position = pos, deltaPosition = delta, phase = phase, tapCount = 1 });
            Engine.Step();
        }

        static void Call(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
            }
        }

        /// <summary>The scene's name and its active objects as a tree, with texts and partial fills.</summary>
        static void Look()
        {
            Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
            // Only root objects start the walk; Print recurses into the children, indenting two
            // spaces per level.
            foreach (var go in Engine.Objects.Where(g => g.transform.parent == null)) Print(go.transform, 1);
        }

        static void Print(Transform t, int depth)
        {
            // An inactive object hides its whole subtree, and so does a subtree that Bare finds
            // empty.
            if (!t.gameObject.activeSelf || Bare(t)) return;
            string line = new string(' ', 2 * depth) + t.name;
            var text = t.GetComponent<Text>();
            // Newlines are escaped so that each object stays on a single output line.
            if (text != null && text.enabled && text.text != "") line += ": \"" + text.text.Replace("\n", "\\n") + "\"";
            else if (text != null && t.childCount == 0) return; // an empty label shows nothing
            var image = t.GetComponent<Image>();
            var sprite = image != null ? image.sprite : t.GetComponent<SpriteRenderer>()?.sprite;
            if (sprite != null) line += " (" + sprite.name + ")";
            // An object without an Image counts as full. The format rounds to two places, so 0.456
            // prints 0.46, while 0.999 rounds to "1" and is left out.
            string fill = image != null ? image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "1";
            if (fill != "1") line += " [fill " + fill + "]";
            var anim = t.GetComponent<Animator>();
            if (anim != null && anim.clip != null)
                line += string.Format(CultureInfo.InvariantCulture, " [{0} {1:0.00}/{2:0.00} s]", anim.clip, anim.playbackTime, anim.clipLength);
            Console.WriteLine(line);
            for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1);
        }

        // Nothing below but transforms (markers, bones) and 3D props (meshes, particles): not worth a line.
        static bool Bare(Transform t)
        {
            // Renderers, mesh filters and particle systems are ignored only on a childless non-UI
            // leaf; any other non-transform component makes the node worth a line.
            bool prop = t.childCount == 0 && !(t is RectTransform);
            if (t.GetComponents<Component>().Any(c => !(c is Transform) && !(prop && (c is Renderer || c is MeshFilter || c is ParticleSystem)))) return false;
            // A node is bare only when each of its children is bare too.
            for (int i = 0; i < t.childCount; i++) if (!Bare(t.GetChild(i))) return false;
            return true;
        }
    }
}
