/*
 * Turns each typed line into an action on the running game and a text reply. Execute splits the
 * line into words and dispatches on the first one. Argument, number and target errors are raised
 * as CommandException and come back as the reply. Clicks, touches, drags and calls run the game's
 * handler through Handle, advance one engine frame, then report ScreenView.Status. The finger's
 * target and position are shared static state, so a drag needs an earlier touch down on the same
 * object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The player's typed commands: buttons, touches, keys, waiting and looking at the screen.
    /// </summary>
    public static class Commands
    {
        public const string Help =
            "screen                      show the screen: active objects with their texts, buttons [in brackets], music, coins\n" +
            "click <target>              tap a button (its click handler)\n" +
            "touch <target> down|up      put a finger down on / lift it off an object with touch handlers\n" +
            "drag <target> <dx> <dy>     move the finger that is down on the object by dx, dy pixels\n" +
            "key <key> [down|up]         press and release a key (X, UpArrow, DownArrow, LeftArrow, RightArrow), or hold / release it\n" +
            "call <target> <method> [args]  run a handler of a component on the target (e.g. call CostumeSlot#3 SelectThis)\n" +
            "look <target>               what the screen shows of an object: on or off, position, z rotation; an image's sprite, alpha, fill\n" +
            "wait <seconds>              let time pass\n" +
            "log                         show what the game logged since the last command (sounds, links, ads)\n" +
            "quit                        close the game\n" +
            "A target is an object's name or a component's type, with #n for the n-th one on screen (e.g. EquipmentSlot#2).";

        /// <summary>
        /// Filled by the logger that CaptureLog installs. The list itself is the lock, taken for
        /// every add and for TakeLog's join and clear, so no line can slip in between the join and
        /// the clear and be lost.
        /// </summary>
        static readonly List<string> logLines = new List<string>();
        /// <summary>
        /// Touch down sets these to the object and its screen point; drag moves the point and touch
        /// up clears the target.
        /// </summary>
        static Vector2 fingerPosition;
        static GameObject fingerTarget;

        /// <summary>
        /// Until this runs nothing fills logLines, so the log command replies with an empty string.
        /// </summary>
        public static void CaptureLog()
        {
            EngineLoop.Log = line => { lock (logLines) { logLines.Add(line); } };
        }

        /// <summary>Runs one command line and returns what the player sees; false when the game should close.</summary>
        public static bool Execute(string line, out string output)
        {
            output = string.Empty;
            // Null separators split on any whitespace and empty entries are dropped, so '  click
            // Play ' gives the two words click and Play.
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first word starts with # are comments: nothing runs, the
            // output stays empty and the game goes on.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return true;
            }
            try
            {
                // The verb ignores case, but the touch phase is compared exactly, so 'touch X
                // DOWN' gets the usage message.
                switch (words[0].ToLowerInvariant())
                {
                    case "help":
                        output = Help;
                        break;
                    case "screen":
                        output = ScreenView.Render();
                        break;
                    case "click":
                        output = Click(Find(Arg(words, 1)));
                        break;
                    case "touch":
                        output = Touch(Find(Arg(words, 1)), Arg(words, 2));
                        break;
                    case "drag":
                        output = Drag(Find(Arg(words, 1)), Number(Arg(words, 2)), Number(Arg(words, 3)));
                        break;
                    case "key":
                        // With no third word the key is pressed and released in this one command.
                        output = Key(Arg(words, 1), words.Length > 2 ? words[2] : "press");
                        break;
                    case "call":
                        // Every word after the method name becomes an argument, and their count
                        // picks which method runs.
                        output = Call(Arg(words, 1), Arg(words, 2), words.Skip(3).ToArray());
                        break;
                    case "look":
                        output = Look(Find(Arg(words, 1)));
                        break;
                    case "wait":
                        // Time passes through EngineLoop.Run before the status is read, e.g. 'wait
                        // 1.5' for a second and a half.
                        EngineLoop.Run(Number(Arg(words, 1)));
                        output = ScreenView.Status();
                        break;
                    case "log":
                        output = TakeLog();
                        break;
                    case "quit":
                    // Only these two words return false; every other path, errors included,
                    // returns true and the game keeps running.
                    case "exit":
                        return false;
                    default:
                        output = "unknown command: " + words[0] + " (try help)";
                        break;
                }
            }
            catch (CommandException e)
            {
                output = e.Message;
            }
            return true;
        }

        /// <summary>
        /// Join and clear happen under one lock, so each captured line is reported once and the
        /// next call starts empty.
        /// </summary>
        public static string TakeLog()
        {
            lock (logLines)
            {
                string text = string.Join("\n", logLines);
                logLines.Clear();
                return text;
            }
        }

        static string Arg(string[] words, int index)
        {
            if (index >= words.Length)
            {
                throw new CommandException("missing argument (try help)");
            }
            return words[index];
        }

        /// <summary>
        /// The invariant culture makes the dot the decimal separator on any machine.
        /// NumberStyles.Float allows a sign and an exponent but no thousands separator, so '1,5'
        /// gives 'not a number: 1,5'.
        /// </summary>
        static float Number(string word)
        {
            float value;
            if (!float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                throw new CommandException("not a number: " + word);
            }
            return value;
        }

        /// <summary>Finds the n-th live object (active ones first) that has the name or a component of the type.</summary>
        public static GameObject Find(string target)
        {
            string name = target;
            int index = 1;
            // Only a # after the first character splits off an index: 'EquipmentSlot#2' asks for
            // the second EquipmentSlot, while a target with no # asks for the first.
            int hash = target.LastIndexOf('#');
            if (hash > 0)
            {
                name = target.Substring(0, hash);
                index = int.Parse(target.Substring(hash + 1), CultureInfo.InvariantCulture);
            }
            // OrderBy is stable, so active matches come first and each group keeps the depth-first
            // screen order; with two active slots and one inactive one, Slot#3 is the inactive
            // one.
            var matches = ScreenOrder()
                .Where(go => Matches(go, name))
                .OrderBy(go => go.activeInHierarchy ? 0 : 1)
                .ToList();
            if (index < 1 || index > matches.Count)
            {
                throw new CommandException("no " + target + " on screen");
            }
            return matches[index - 1];
        }

        /// <summary>Every live object in the order the screen lists them: roots in turn, each depth first.</summary>
        static List<GameObject> ScreenOrder()
        {
            var order = new List<GameObject>();
            // Null entries are skipped, and only parentless objects start a walk, so children are
            // reached through their roots' transforms.
            foreach (var root in EngineLoop.SceneObjects().Where(go => go != null && go.transform.parent == null))
            {
                AddDepthFirst(root.transform, order);
            }
            return order;
        }

        /// <summary>
        /// Pre-order walk: a parent comes before its children, children follow sibling order, and
        /// whether they are active is not checked.
        /// </summary>
        static void AddDepthFirst(Transform t, List<GameObject> order)
        {
            order.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++)
            {
                AddDepthFirst(t.GetChild(i), order);
            }
        }

        static bool Matches(GameObject go, string name)
        {
            // Copies made by Instantiate match without their suffix: 'DamageText(Clone)' minus its
            // last seven characters is 'DamageText'.
            string own = go.name.EndsWith("(Clone)") ? go.name.Substring(0, go.name.Length - 7) : go.name;
            if (string.Equals(own, name, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            // Otherwise a component's type name counts, so 'Button#2' finds the second object
            // carrying a Button; null components are skipped.
            return go.GetComponents<Component>().Any(c => c != null && string.Equals(c.GetType().Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>What a screen would show of the object, images included.</summary>
        static string Look(GameObject go)
        {
            var text = new StringBuilder();
            // World position is shown with one decimal and z rotation with at most one, so a
            // rotation of 90 shows as '90'.
            text.AppendFormat(CultureInfo.InvariantCulture, "{0}: {1}, at x {2:0.0} y {3:0.0}, rotation {4:0.#}", go.name,
                go.activeInHierarchy ? "on" : "off", go.transform.position.x, go.transform.position.y, go.transform.eulerAngles.z);
            var image = go.GetComponent<Image>();
            if (image != null)
            {
                text.AppendFormat(CultureInfo.InvariantCulture, "; image {0}, alpha {1:0.##}, fill {2:0.##}",
                    image.sprite != null ? image.sprite.name : "none", image.color.a, image.fillAmount);
            }
            return text.ToString();
        }

        /// <summary>
        /// The checks run in order. No Button is an error, a reason from WhyNotTouchable becomes
        /// the reply, and a disabled or non-interactable button 'does not respond'. Only after all
        /// of them does onClick run.
        /// </summary>
        static string Click(GameObject go)
        {
            var button = go.GetComponent<Button>();
            if (button == null)
            {
                throw new CommandException(go.name + " is not a button");
            }
            string blocked = ScreenView.WhyNotTouchable(go);
            if (blocked != null)
            {
                return blocked;
            }
            if (!button.enabled || !button.interactable)
            {
                return go.name + " does not respond";
            }
            // Handle keeps an exception in the game's click code from ending the command; the
            // frame that follows lets the click's effects show before the status is read.
            Handle(() => button.onClick.Invoke());
            EngineLoop.Frame();
            return ScreenView.Status();
        }

        static string Touch(GameObject go, string phase)
        {
            string blocked = ScreenView.WhyNotTouchable(go);
            if (blocked != null)
            {
                return blocked;
            }
            var data = new PointerEventData(EventSystem.current);
            data.pointerId = 0;
            if (phase == "down")
            {
                fingerTarget = go;
                fingerPosition = RectTransformUtility.WorldToScreenPoint(null, go.transform.position);
                data.position = fingerPosition;
                data.pressPosition = fingerPosition;
                foreach (var handler in go.GetComponents<IPointerDownHandler>())
                {
                    Handle(() => handler.OnPointerDown(data));
                }
            }
            else if (phase == "up")
            {
                // Lifting on the object the finger went down on uses the point the drags left it
                // at; lifting elsewhere uses that object's own position.
                data.position = go == fingerTarget ? fingerPosition : RectTransformUtility.WorldToScreenPoint(null, go.transform.position);
                foreach (var handler in go.GetComponents<IPointerUpHandler>())
                {
                    Handle(() => handler.OnPointerUp(data));
                }
                // Any touch up clears the target, even one on another object, so a drag after it
                // is refused.
                fingerTarget = null;
            }
            else
            {
                throw new CommandException("touch <target> down|up");
            }
            EngineLoop.Frame();
            return ScreenView.Status();
        }

        static string Drag(GameObject go, float dx, float dy)
        {
            // Only the object of the last touch down, not yet cleared by a touch up, takes drags.
            if (go != fingerTarget)
            {
                return "no finger is down on " + go.name;
            }
            var data = new PointerEventData(EventSystem.current);
            data.pointerId = 0;
            // delta carries this step and position carries the running total: a touch down at
            // (540, 300) and two drags of 0 100 end at (540, 500), each with delta (0, 100).
            data.delta = new Vector2(dx, dy);
            fingerPosition += new Vector2(dx, dy);
            data.position = fingerPosition;
            foreach (var handler in go.GetComponents<IDragHandler>())
            {
                Handle(() => handler.OnDrag(data));
            }
            EngineLoop.Frame();
            return ScreenView.Status();
        }

        /// <summary>
        /// Key names parse ignoring case, so 'uparrow' works. 'press' runs both halves with a frame
        /// after each, so the key is down for one frame. 'down' and 'up' each run one half and
        /// leave the other to a later command.
        /// </summary>
        static string Key(string name, string how)
        {
            KeyCode key;
            if (!Enum.TryParse(name, true, out key))
            {
                throw new CommandException("unknown key: " + name);
            }
            if (how == "down" || how == "press")
            {
                Input.SetKey(key, true);
                EngineLoop.Frame();
            }
            if (how == "up" || how == "press")
            {
                Input.SetKey(key, false);
                EngineLoop.Frame();
            }
            return ScreenView.Status();
        }

        /// <summary>Runs a method of a component on the target, as a button or an animation event wired to it would.</summary>
        static string Call(string target, string method, string[] args)
        {
            // The target is found first, so a wrong target reports 'no ... on screen' before any
            // method is searched.
            GameObject go = Find(target);
            foreach (var component in go.GetComponents<MonoBehaviour>())
            {
                // Public and non-public instance methods are searched component by component. The
                // first whose name and parameter count match runs, so overloads with the same
                // count are not told apart by type.
                foreach (var info in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (info.Name != method || info.GetParameters().Length != args.Length)
                    {
                        continue;
                    }
                    // Enum parameters take a member name ignoring case. Other types go through
                    // Convert.ChangeType with the invariant culture, e.g. '3' for an int or 'true'
                    // for a bool.
                    object[] values = info.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                    // Invoke wraps the method's own exception in a TargetInvocationException,
                    // which Handle unwraps before logging.
                    Handle(() => info.Invoke(component, values));
                    EngineLoop.Frame();
                    return ScreenView.Status();
                }
            }
            // Reached when no component has a match, e.g. 'no method SelectThis with 1 arguments
            // on CostumeSlot'.
            throw new CommandException("no method " + method + " with " + args.Length + " arguments on " + go.name);
        }

        /// <summary>Runs a handler as Unity's event system does: an exception is logged and the game goes on.</summary>
        static void Handle(Action handler)
        {
            try
            {
                handler();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static object Convert(string word, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, word, true);
            }
            // The method is itself named Convert, so the framework class is written out as
            // System.Convert.
            return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Private to Commands, so only this class throws it; Execute catches it and replies with
        /// its message.
        /// </summary>
        class CommandException : Exception
        {
            public CommandException(string message) : base(message)
            {
            }
        }
    }
}
