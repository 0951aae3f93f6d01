// Stand-in for Unity's player (Unity engine): it loads the boot scene, runs frames at a fixed step and takes the user's input one
// command a line: tree, click/press/release/input on a widget (delivered as NGUI's camera delivers them), touch, pause/resume, key,
// wait and quit.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Player
{
    // One start of the player: from the boot scene until it quits.
    public class Session
    {
        // Game time of one frame.
        public const float FrameStep = 1f / 30f;

        // Frames run after each command, for its effects to show.
        const int FramesPerCommand = 3;

        readonly TextWriter output;

        public Session(TextWriter output)
        {
            this.output = output;
        }

        public bool HasQuit
        {
            get { return EngineLoop.HasQuit; }
        }

        // The engine loads the first scene of the build and runs its first frame.
        public void Boot()
        {
            Scenes.Install();
            Scenes.Build(0);
            RunFrames(1);
        }

        public void RunFrames(int count)
        {
            Stopwatch clock = new Stopwatch();
            for (int i = 0; i < count && !EngineLoop.HasQuit; i++)
            {
                clock.Restart();
                EngineLoop.Frame(FrameStep);
                // Replies come over real connections: while one is awaited, a frame lasts its real time; else frames run freely.
                int rest = EngineLoop.WaitingCount > 0 ? (int)(FrameStep * 1000 - clock.ElapsedMilliseconds) : 0;
                Thread.Sleep(Math.Max(rest, 1));
            }
        }

        // One command line; empty lines and # comments do nothing.
        public void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                return;
            if (EngineLoop.HasQuit)
            {
                output.WriteLine("error: the program has quit");
                return;
            }
            output.WriteLine("> " + line);
            string rest;
            string command = NextWord(line, out rest);
            try
            {
                if (Run(command, rest))
                    RunFrames(FramesPerCommand);
            }
            catch (FormatException e)
            {
                output.WriteLine("error: " + e.Message);
            }
            if (EngineLoop.HasQuit)
                output.WriteLine("quit");
        }

        // False when the command was refused.
        bool Run(string command, string rest)
        {
            string arg;
            switch (command)
            {
                case "tree":
                    foreach (GameObject root in EngineLoop.SceneRoots())
                        PrintTree(root.transform, 0);
                    return true;
                case "click":
                case "press":
                case "release":
                    return Widget(command, Unquote(rest));
                case "input":
                    arg = NextWord(rest, out rest);
                    return TypeInto(arg, Unquote(rest));
                case "touch":
                case "touch2":
                    return Touch(command == "touch" ? 0 : 1, rest);
                case "pause":
                case "resume":
                    EngineLoop.ApplicationPause(command == "pause");
                    return true;
                case "key":
                    if (rest != "escape")
                        throw new FormatException("unknown key '" + rest + "' (known: escape)");
                    Input.SetKey(KeyCode.Escape, true);
                    RunFrames(1);
                    Input.SetKey(KeyCode.Escape, false);
                    return true;
                case "wait":
                    float seconds = Parse(rest);
                    RunFrames((int)Math.Ceiling(seconds / FrameStep));
                    return true;
                case "quit":
                    EngineLoop.ApplicationQuit();
                    return false;
                default:
                    throw new FormatException("unknown command '" + command + "'");
            }
        }

        // As NGUI's camera does for a touch on the widget: OnPress(true), then OnPress(false) and OnClick when it lifts.
        bool Widget(string command, string name)
        {
            if (name.Length == 0)
                throw new FormatException("missing argument");
            GameObject go = Find(name);
            if (go == null)
                return false;
            if (command != "release")
                go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            if (command == "click")
                RunFrames(1);
            if (command != "press")
            {
                go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                if (command == "click")
                    go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }
            return true;
        }

        // Typing into the field: its value changes, then the keyboard's done key submits it. A slider takes the number typed.
        bool TypeInto(string name, string text)
        {
            GameObject go = Find(name);
            if (go == null)
                return false;
            UIInput field = go.GetComponent<UIInput>();
            UISlider slider = go.GetComponent<UISlider>();
            if (field == null && slider != null)
            {
                // A slider dragged to the value typed (0 to 1).
                slider.value = Parse(text);
                return true;
            }
            if (field == null)
            {
                output.WriteLine("error: " + name + " is not a text field (no UIInput) or slider (no UISlider)");
                return false;
            }
            field.value = text;
            go.SendMessage("OnSubmit", SendMessageOptions.DontRequireReceiver);
            return true;
        }

        // touch down|move|up X Y, screen pixels from the bottom left; finger 0 also drives the mouse.
        bool Touch(int finger, string rest)
        {
            string phaseWord = NextWord(rest, out rest);
            TouchPhase phase;
            if (phaseWord == "down")
                phase = TouchPhase.Began;
            else if (phaseWord == "move")
                phase = TouchPhase.Moved;
            else if (phaseWord == "up")
                phase = TouchPhase.Ended;
            else
                throw new FormatException("touch takes down, move or up, not '" + phaseWord + "'");
            float x = Parse(NextWord(rest, out rest));
            float y = Parse(rest);
            Input.SetTouch(finger, phase, new Vector2(x, y));
            return true;
        }

        // An active object by name or by path ("a/b/c", the end of its path from the root); the first in the tree when several match.
        GameObject Find(string name)
        {
            List<GameObject> found = new List<GameObject>();
            string[] parts = name.Split('/');
            foreach (GameObject root in EngineLoop.SceneRoots())
                Collect(root.transform, parts, found);
            if (found.Count == 0)
            {
                output.WriteLine("error: no active object named '" + name + "'");
                return null;
            }
            if (found.Count > 1)
                output.WriteLine("note: " + found.Count + " objects match '" + name + "'; using " + PathOf(found[0].transform));
            return found[0];
        }

        static void Collect(Transform t, string[] parts, List<GameObject> found)
        {
            if (!t.gameObject.activeSelf)
                return;
            if (Matches(t, parts))
                found.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++)
                Collect(t.GetChild(i), parts, found);
        }

        static bool Matches(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.name != parts[i])
                    return false;
            return true;
        }

        static string PathOf(Transform t)
        {
            string path = t.name;
            for (Transform p = t.parent; p != null; p = p.parent)
                path = p.name + "/" + path;
            return path;
        }

        // One line an active object: its name, its components and the values its widgets show; children indented below.
        void PrintTree(Transform t, int depth)
        {
            GameObject go = t.gameObject;
            if (!go.activeSelf)
                return;
            StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
            List<string> types = new List<string>();
            foreach (Component c in go.GetComponents<Component>())
                if (!(c is Transform))
                    types.Add(c.GetType().Name);
            if (types.Count > 0)
                line.Append(" [").Append(string.Join(", ", types)).Append(']');
            if (t is RectTransform rect && rect.anchoredPosition != Vector2.zero)
                line.Append(" at=(").Append(Number(rect.anchoredPosition.x)).Append(',').Append(Number(rect.anchoredPosition.y)).Append(')');
            // The 3D objects of a scene (not the UI): where they are and how they are turned.
            if (!(t is RectTransform) && t.root.GetComponent<DorreZa.Utils.GlobalObject>() == null)
            {
                if (t.localPosition != Vector3.zero)
                    line.Append(" pos=").Append(Triple(t.localPosition));
                if (t.localEulerAngles != Vector3.zero)
                    line.Append(" rot=").Append(Triple(t.localEulerAngles));
            }
            Vector3 scale = t.localScale;
            if (scale != Vector3.one)
                line.Append(" scale=").Append(scale.x == scale.y && scale.y == scale.z ? Number(scale.x)
                    : "(" + Number(scale.x) + "," + Number(scale.y) + "," + Number(scale.z) + ")");
            UILabel label = go.GetComponent<UILabel>();
            if (label != null)
                line.Append(" text=").Append(Quote(label.text));
            UnityEngine.UI.Text uiText = go.GetComponent<UnityEngine.UI.Text>();
            if (uiText != null)
                line.Append(" text=").Append(Quote(uiText.text));
            UITexture texture = go.GetComponent<UITexture>();
            if (texture != null)
                line.Append(" texture=").Append(TextureText(texture.mainTexture));
            UnityEngine.UI.RawImage rawImage = go.GetComponent<UnityEngine.UI.RawImage>();
            if (rawImage != null)
                line.Append(" texture=").Append(TextureText(rawImage.texture));
            UIInput field = go.GetComponent<UIInput>();
            if (field != null)
                line.Append(" value=").Append(Quote(field.value));
            UIToggle toggle = go.GetComponent<UIToggle>();
            if (toggle != null)
                line.Append(" value=").Append(toggle.value ? "on" : "off");
            UISlider slider = go.GetComponent<UISlider>();
            if (slider != null)
                line.Append(" value=").Append(Number(slider.value));
            output.WriteLine(line.ToString());
            for (int i = 0; i < t.childCount; i++)
                PrintTree(t.GetChild(i), depth + 1);
        }

        static string Triple(Vector3 v)
        {
            return "(" + Unsigned(Number(v.x)) + "," + Unsigned(Number(v.y)) + "," + Unsigned(Number(v.z)) + ")";
        }

        // No "-0" for what rounds to nothing.
        static string Unsigned(string number)
        {
            return number == "-0" ? "0" : number;
        }

        static string TextureText(Texture texture)
        {
            return texture == null ? "none" : texture.name + " " + texture.width + "x" + texture.height;
        }

        // Whole numbers as such, others to two places.
        static string Number(float value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        static string Quote(string text)
        {
            return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"";
        }

        // The first word (or "quoted words") of the text; rest is what follows it.
        static string NextWord(string text, out string rest)
        {
            text = text.TrimStart();
            int end;
            string word;
            if (text.StartsWith("\""))
            {
                end = text.IndexOf('"', 1);
                if (end < 0)
                    end = text.Length;
                word = text.Substring(1, Math.Max(0, end - 1));
                end = Math.Min(text.Length, end + 1);
            }
            else
            {
                end = text.IndexOf(' ');
                if (end < 0)
                    end = text.Length;
                word = text.Substring(0, end);
            }
            rest = text.Substring(end).Trim();
            if (word.Length == 0)
                throw new FormatException("missing argument");
            return word;
        }

        static string Unquote(string text)
        {
            return text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\"") ? text.Substring(1, text.Length - 2) : text;
        }

        static float Parse(string text)
        {
            float value;
            if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                throw new FormatException("not a number: '" + text + "'");
            return value;
        }
    }
}
