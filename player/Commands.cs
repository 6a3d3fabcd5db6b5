// The player's commands: what a person does on the phone, and what Unity's inspector would show.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    /// <summary>
    /// Turns typed lines into simulated input followed by engine frames, and reaches the scene's
    /// components by reflection for call and inspect; replies and errors go to the writer given
    /// here.
    /// </summary>
    public class Commands
    {
        /// <summary>
        /// wait converts seconds to a count of these frames, e.g. wait 1 runs 30; key and each
        /// swipe phase run one.
        /// </summary>
        public const float FrameTime = 1f / 30;
        readonly TextWriter output;
        public Commands(TextWriter output) { this.output = output; }

        /// <summary>Runs one command line; false when it asks to quit.</summary>
        public bool Run(string line)
        {
            // At most three words, so call X.Y hello world passes hello world as one argument.
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            try
            {
                // A missing argument fails on words[1] or words[2] with IndexOutOfRangeException,
                // reported below as an error.
                switch (words[0])
                {
                    case "quit": return false;
                    case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                    case "key": Input.SimulateKeyDown(Enum.Parse<KeyCode>(words[1], true)); Engine.Step(FrameTime); break;
                    case "swipe": Swipe(words[1]); break;
                    case "pad": Input.SimulateController(words[1] == "on" ? true : words[1] == "off" ? false : throw new ArgumentException("pad on|off")); break;
                    case "axis": Input.SimulateAxis(words[1] == "Horizontal" || words[1] == "Vertical" ? words[1] : throw new ArgumentException("axis Horizontal|Vertical VALUE"), float.Parse(words[2], CultureInfo.InvariantCulture)); break;
                    case "call": Call(words[1], words.Length > 2 ? words[2] : null); break;
                    case "show": Show(); break;
                    case "inspect": output.WriteLine(words[1] + " = " + Format(Inspect(words[1]))); break;
                    default: output.WriteLine("unknown command: " + words[0] + " (wait, key, swipe, pad, axis, call, show, inspect, quit)"); break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is MissingMemberException || e is InvalidOperationException || e is OverflowException || e is InvalidCastException)
            {
                // Only these exception types become an error line; any other escapes Run. An
                // exception thrown inside a method that call invokes is logged by Call instead.
                output.WriteLine("error: " + e.Message);
            }
            return true;
        }

        public void Wait(float seconds)
        {
            // Rounded frame count, at least one: wait 0.01 gives 0.3, rounded to 0, raised to 1.
            // Stops early when the engine asks to quit.
            for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FrameTime)) && !Engine.QuitRequested; i++) Engine.Step(FrameTime);
        }

        void Swipe(string direction)
        {
            Vector2 start = new Vector2(Screen.width / 2, Screen.height / 2);
            // A 200-pixel move from the screen's centre: left gives (-200, 0).
            Vector2 move = direction switch { "left" => Vector2.left, "right" => Vector2.right, "up" => Vector2.up, "down" => Vector2.down, _ => throw new ArgumentException("swipe left|right|up|down") } * 200;
            // Began and Moved arrive in separate frames, the second with deltaPosition equal to
            // the whole move.
            Input.SimulateTouch(new Touch { phase = TouchPhase.Began, position = start });
            Engine.Step(FrameTime);
            Input.SimulateTouch(new Touch { phase = TouchPhase.Moved, position = start + move, deltaPosition = move });
            Engine.Step(FrameTime);
        }

        /// <summary>
        /// Game assembly first, then the engine's, matching simple names only; the first match
        /// wins, none throws ArgumentException.
        /// </summary>
        static Type GameType(string name) =>
            new[] { typeof(EndlessDodge).Assembly, typeof(Engine).Assembly }.Select(a => a.GetTypes().FirstOrDefault(t => t.Name == name)).FirstOrDefault(t => t != null)
            ?? throw new ArgumentException("no type " + name);

        static (Type type, string member) Split(string path)
        {
            // EndlessDodge.shakeAmount splits into type EndlessDodge and member shakeAmount.
            int dot = path.LastIndexOf('.');
            if (dot < 0) throw new ArgumentException("TYPE.MEMBER expected: " + path);
            return (GameType(path.Substring(0, dot)), path.Substring(dot + 1));
        }

        /// <summary>The scene's component of that type, the one on screen first.</summary>
        public static Component Find(Type type) => Engine.SceneComponents(type).OrderByDescending(c => c.gameObject.activeInHierarchy).FirstOrDefault();

        void Call(string path, string arg)
        {
            var (type, name) = Split(path);
            Component target = Find(type) ?? throw new ArgumentException("no " + type.Name + " in the scene");
            // Find prefers an active component, so an inactive one here means none is on screen.
            if (!target.gameObject.activeInHierarchy) { output.WriteLine(type.Name + " is not on screen: nothing called"); return; }
            int given = arg == null ? 0 : 1;
            // With one argument F(int) and F(int, bool = false) match but F() does not; the first
            // match in the order GetMethods returns is taken.
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Count(p => !p.IsOptional) <= given && m.GetParameters().Length >= given) ?? throw new MissingMemberException(type.Name + "." + name);
            // F(int x, bool b = false) called with 3 gets [3, false].
            object[] args = method.GetParameters().Select((p, i) => i < given ? Parse(arg, p.ParameterType) : p.DefaultValue).ToArray();
            // An exception inside the method goes to Debug.LogException, not to the output, and
            // Run carries on.
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        /// <summary>
        /// Enums by name, case-insensitive; anything else through Convert with the invariant
        /// culture, so 1.5 reads as 1.5 for a float parameter.
        /// </summary>
        static object Parse(string arg, Type type) => type.IsEnum ? Enum.Parse(type, arg, true) : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);

        object Inspect(string path)
        {
            var (type, name) = Split(path);
            const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic;
            // Non-component types have no instance, so only their static members can be read; a
            // component found may be inactive.
            object target = typeof(Component).IsAssignableFrom(type) ? Find(type) : null;
            // A field wins over a property of the same name.
            FieldInfo field = type.GetField(name, any | BindingFlags.Instance | BindingFlags.Static);
            PropertyInfo property = field == null ? type.GetProperty(name, any | BindingFlags.Instance | BindingFlags.Static) : null;
            if (field == null && property == null) throw new MissingMemberException(type.Name + "." + name);
            bool isStatic = field?.IsStatic ?? property.GetMethod.IsStatic;
            if (!isStatic && target == null) throw new ArgumentException("no " + type.Name + " in the scene");
            return field != null ? field.GetValue(isStatic ? null : target) : property.GetValue(isStatic ? null : target);
        }

        /// <summary>
        /// string comes before IEnumerable so text is not printed as characters; an int array 1, 2
        /// prints [1, 2].
        /// </summary>
        static string Format(object value) => value switch
        {
            null => "null",
            string s => s,
            float f => f.ToString(CultureInfo.InvariantCulture),
            System.Collections.IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
            _ => value.ToString()
        };

        /// <summary>The screen as text: every active object under the canvas, with its text, sprite and button.</summary>
        public void Show()
        {
            GameObject canvas = GameObject.Find("Canvas");
            if (canvas == null) return;
            void Walk(Transform t, string path)
            {
                foreach (Transform child in t)
                {
                    // An inactive object is skipped with its whole subtree.
                    if (!child.gameObject.activeSelf) continue;
                    string p = path + "/" + child.name;
                    // e.g. PixelDodgeUI/main_title_ui/Title "PIXEL DODGERS" once the leading slash
                    // is dropped.
                    string line = p.Substring(1);
                    if (child.GetComponent<Text>() is Text text && text.enabled) line += " \"" + text.text + "\"";
                    if (child.GetComponent<Image>() is Image image && image.enabled && !string.IsNullOrEmpty(image.sprite?.name)) line += " <" + image.sprite.name + ">";
                    if (child.GetComponent<Button>() != null) line += " [button]";
                    output.WriteLine(line);
                    Walk(child, p);
                }
            }
            Walk(canvas.transform, "");
        }
    }
}
