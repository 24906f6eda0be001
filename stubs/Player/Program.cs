// Stand-in for the Unity player: it opens the first scene (a GameObject carrying the game's start component,
// Game), runs the frame loop at 30 frames a second, prints the active UI as text and takes typed commands from
// standard input or a script file:
//   show                  print the active objects, with their labels' and inputs' text, their buttons (greyed
//                         when their isEnabled is off), check boxes and sprites
//   click <path>          deliver a click to the object at that path, as NGUI does (none to a button whose
//                         isEnabled is off); a name in the path followed by [N] is the Nth of the active objects
//                         of that name there (rows of a list)
//   type <path> <text>    set the text of the input at that path
//   key <KeyCode>         press and release a key
//   hold <KeyCode>        press a key and keep it down; release <KeyCode> lets it go
//   mouse <x> <y>         move the mouse to that screen point
//   touch <phase> <x> <y> [finger]  a finger (0 by default) begins, moves or ends at that screen point; it stays
//                         on the screen over the frames until it ends
//   native <path> <text>  deliver a native text message to the object at that path, as the platform does
//   level <name>          load the level levels/<name>.txt of the data folder beside the scene (level effects)
//   inspect <path>        print the object's transform, active flag, components, lights and material values
//   wait <seconds>        let the game run
//   quit                  end the program
// Options: --data <folder> (the player's data folder, default: the repo's assets/), --script <file>,
// --update <url> (the update folder, file:// or http:// on this machine: the game patches from it at the start).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        const float FrameTime = 1f / 30f;

        /// <summary>The fingers on the screen, by id.</summary>
        static readonly SortedDictionary<int, Touch> fingers = new SortedDictionary<int, Touch>();

        public static int Main(string[] args)
        {
            string data = null, script = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data") data = args[i + 1];
                else if (args[i] == "--script") script = args[i + 1];
                else if (args[i] == "--update") App.Transforms.DownloadPaths.UpdateUrl = args[i + 1];
            }
            Application.dataPath = data ?? FindAssets();
            TextReader input = script != null ? new StreamReader(script) : Console.In;
            BlockingCollection<string> commands = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null) commands.Add(line);
                commands.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();

            new GameObject("Game").AddComponent<Game>();
            while (true)
            {
                string command;
                if (commands.IsCompleted) return 0;
                if (commands.TryTake(out command, (int)(FrameTime * 1000)))
                {
                    if (!Run(command.Trim())) return 0;
                }
                Step();
            }
        }

        /// <summary>One frame with the fingers on the screen; a finger that began stays still after it, one
        /// that ended leaves.</summary>
        static void Step()
        {
            Input.touches = new List<Touch>(fingers.Values).ToArray();
            Engine.Step(FrameTime);
            foreach (Touch touch in new List<Touch>(fingers.Values))
            {
                if (touch.phase == TouchPhase.Ended) fingers.Remove(touch.fingerId);
                else fingers[touch.fingerId] = new Touch(touch.fingerId, touch.position, TouchPhase.Stationary);
            }
        }

        /// <summary>The repo's assets/ folder, found from the working folder upward.</summary>
        static string FindAssets()
        {
            for (DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "assets"))) return Path.Combine(dir.FullName, "assets");
            return "assets";
        }

        static bool Run(string command)
        {
            if (command.Length == 0 || command.StartsWith("#")) return true;
            string[] parts = command.Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            switch (parts[0])
            {
                case "quit":
                    PlayerPrefs.Save();
                    return false;
                case "show":
                    Console.Write(Show());
                    break;
                case "wait":
                    float seconds = float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture);
                    for (float t = 0f; t < seconds; t += FrameTime)
                    {
                        Thread.Sleep((int)(FrameTime * 1000));
                        Step();
                    }
                    break;
                case "click":
                    GameObject target = Find(arg);
                    UIButton clicked = target == null ? null : target.GetComponent<UIButton>();
                    if (target == null) Console.WriteLine("no active object " + arg);
                    else if (clicked == null || clicked.isEnabled)
                    {
                        target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                        target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                        target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                    }
                    break;
                case "type":
                    string[] typed = arg.Split(new[] { ' ' }, 2);
                    GameObject field = Find(typed[0]);
                    UIInput input = field == null ? null : field.GetComponent<UIInput>();
                    if (input == null) Console.WriteLine("no active input " + typed[0]);
                    else input.text = typed.Length > 1 ? typed[1] : string.Empty;
                    break;
                case "hold":
                case "release":
                    KeyCode held;
                    if (!Enum.TryParse(arg, out held)) Console.WriteLine("unknown key " + arg);
                    else if (parts[0] == "hold") Input.Press(held);
                    else Input.Release(held);
                    break;
                case "mouse":
                    string[] point = arg.Split(' ');
                    Input.mousePosition = new Vector3(float.Parse(point[0], CultureInfo.InvariantCulture), float.Parse(point[1], CultureInfo.InvariantCulture), 0f);
                    break;
                case "touch":
                    string[] touched = arg.Split(' ');
                    TouchPhase phase;
                    if (touched.Length < 3 || !Enum.TryParse(touched[0], true, out phase)) Console.WriteLine("touch <began|moved|ended> <x> <y> [finger]");
                    else
                    {
                        int finger = touched.Length > 3 ? int.Parse(touched[3]) : 0;
                        fingers[finger] = new Touch(finger, new Vector2(float.Parse(touched[1], CultureInfo.InvariantCulture), float.Parse(touched[2], CultureInfo.InvariantCulture)), phase);
                    }
                    break;
                case "level":
                    Application.LoadLevelAdditive(arg);
                    break;
                case "inspect":
                    Console.Write(Inspect(arg));
                    break;
                case "native":
                    string[] message = arg.Split(new[] { ' ' }, 2);
                    GameObject receiver = Find(message[0]);
                    if (receiver == null) Console.WriteLine("no active object " + message[0]);
                    else receiver.SendMessage("SystemMessageHandler", message.Length > 1 ? message[1] : string.Empty);
                    break;
                case "key":
                    KeyCode key;
                    if (!Enum.TryParse(arg, out key))
                    {
                        Console.WriteLine("unknown key " + arg);
                        break;
                    }
                    Input.Press(key);
                    Input.Release(key);
                    if (UICamera.selectedObject != null)
                        UICamera.selectedObject.SendMessage("OnKey", key, SendMessageOptions.DontRequireReceiver);
                    break;
                default:
                    Console.WriteLine("unknown command: " + command);
                    break;
            }
            return true;
        }

        static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        /// <summary>The active object at that path.</summary>
        static GameObject Find(string path)
        {
            List<Transform> roots = new List<Transform>();
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
                if (go.transform.parent == null) roots.Add(go.transform);
            return Find(roots, path.Split('/'), 0);
        }

        /// <summary>The active object below one of the candidates that the path's segments from i name; a
        /// segment "name[N]" takes only the Nth (from 1) of the active objects of that name there.</summary>
        static GameObject Find(List<Transform> candidates, string[] segments, int i)
        {
            Match indexed = Regex.Match(segments[i], @"^(.*)\[(\d+)\]$");
            string name = indexed.Success ? indexed.Groups[1].Value : segments[i];
            List<Transform> named = candidates.FindAll(t => t.name == name && t.gameObject.activeInHierarchy);
            if (indexed.Success)
            {
                int n = int.Parse(indexed.Groups[2].Value);
                named = n >= 1 && n <= named.Count ? named.GetRange(n - 1, 1) : new List<Transform>();
            }
            foreach (Transform t in named)
            {
                if (i == segments.Length - 1) return t.gameObject;
                List<Transform> children = new List<Transform>();
                foreach (Transform child in t) children.Add(child);
                GameObject found = Find(children, segments, i + 1);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>An object, active or not, below an active root: its transform, active flag, components and the
        /// values of its renderers' materials.</summary>
        static string Inspect(string path)
        {
            int slash = path.IndexOf('/');
            GameObject root = Find(slash < 0 ? path : path.Substring(0, slash));
            Transform t = root == null ? null : slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
            if (t == null) return "no object " + path + "\n";
            StringBuilder text = new StringBuilder(path).Append(t.gameObject.activeSelf ? " active" : " inactive")
                .Append(" position=").Append(t.position).Append(" rotation=").Append(t.eulerAngles).Append(" scale=").Append(t.localScale)
                .Append(" children=").Append(t.childCount).AppendLine();
            foreach (Component c in t.gameObject.GetComponents<Component>())
            {
                Behaviour behaviour = c as Behaviour;
                text.Append("  ").Append(c.GetType().Name).Append(behaviour != null && !behaviour.enabled ? " (disabled)" : string.Empty).AppendLine();
                Renderer renderer = c as Renderer;
                if (renderer != null)
                    foreach (Material material in renderer.sharedMaterials) text.Append("    material ").Append(material.ToString()).AppendLine();
                Light light = c as Light;
                if (light != null) text.Append("    color=").Append(light.color).Append(" intensity=").Append(light.intensity).AppendLine();
                UIWidget widget = c as UIWidget;
                if (widget != null && widget.material != null) text.Append("    material ").Append(widget.material.ToString()).AppendLine();
            }
            return text.ToString();
        }

        /// <summary>The active objects, one a line with their path and components.</summary>
        public static string Show()
        {
            StringBuilder text = new StringBuilder();
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
            {
                if (go.transform.parent != null) continue;
                Append(go.transform, 0, text);
            }
            return text.ToString();
        }

        static void Append(Transform t, int depth, StringBuilder text)
        {
            if (!t.gameObject.activeSelf) return;
            text.Append(' ', depth * 2).Append(t.name);
            UILabel label = t.GetComponent<UILabel>();
            UIInput input = t.GetComponent<UIInput>();
            if (label != null) text.Append(" \"").Append(label.text).Append('"');
            if (input != null) text.Append(" [input \"").Append(input.text).Append("\"]");
            UIButton button = t.GetComponent<UIButton>();
            if (button != null && !button.isEnabled) text.Append(" [button, greyed]");
            else if (button != null || t.GetComponent<UIImageButton>() != null) text.Append(" [button]");
            UITexture texture = t.GetComponent<UITexture>();
            if (texture != null && texture.mainTexture != null) text.Append(" [texture ").Append(texture.mainTexture.name).Append(']');
            UISprite sprite = t.GetComponent<UISprite>();
            if (sprite != null && sprite.spriteName.Length > 0) text.Append(" [sprite ").Append(sprite.spriteName).Append(']');
            UICheckbox checkbox = t.GetComponent<UICheckbox>();
            if (checkbox != null) text.Append(checkbox.isChecked ? " [x]" : " [ ]");
            text.AppendLine();
            foreach (Transform child in t) Append(child, depth + 1, text);
        }
    }
}
