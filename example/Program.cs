// The host's part: plays Unity's role for the app's scripts. Loads MainScene, then reads one
// command a line, runs a frame and prints the screen.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// Drives the app from standard input: each non-blank line is one command, followed by a frame
    /// and a dump of the visible UI, with EngineHost standing in for the engine loop.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Time step handed to EngineHost.RunFrame for every ordinary frame, including each pinch
        /// step; only the wait command uses a different value.
        /// </summary>
        const float frameTime = 0.2f;

        public static void Main()
        {
            // UTF-8 output so the Chinese labels and result lines print intact.
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            // Set before the first LoadScene call, since Scenes.build is what turns a scene name
            // into its objects.
            EngineHost.sceneBuilder = Scenes.build;
            SceneManager.LoadScene("MainScene");
            // An initial frame lets the pending MainScene load finish before any command looks
            // objects up; nothing is printed for it.
            frame();
            string line;
            // Stops at end of input or on a line that trims to quit; the quit line itself is never
            // run.
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                // Splits into at most three parts so the last argument keeps its spaces: "type
                // SearchInput steel bar" gives type, SearchInput and "steel bar".
                string[] p = line.Trim().Split(' ', 3);
                // A blank line is skipped with no frame and no output.
                if (p[0] == string.Empty)
                {
                    continue;
                }
                // Any failure, such as an unknown object, a bad number or a missing argument,
                // prints "? " and the message; the frame and screen dump still follow.
                try
                {
                    run(p);
                }
                catch (Exception e)
                {
                    Console.WriteLine("? " + e.Message);
                }
                frame();
                // Echoes the trimmed command, then prints one line per visible text element.
                Console.WriteLine("-- " + line.Trim());
                foreach (string text in screen())
                {
                    Console.WriteLine(text);
                }
            }
        }

        /// <summary>
        /// Runs a frame, and one more when a scene load is pending, so the new scene shows.
        /// </summary>
        public static void frame()
        {
            EngineHost.RunFrame(frameTime);
            if (EngineHost.pendingScene != null)
            {
                EngineHost.RunFrame(frameTime);
            }
        }

        /// <summary>
        /// Maps the command word to an input action; p[1] and p[2] are read only by the commands
        /// that need them, so a short line throws an index exception that Main catches.
        /// </summary>
        static void run(string[] p)
        {
            switch (p[0])
            {
                case "tap":
                    EngineHost.Tap(find(p[1]));
                    break;
                case "type":
                    // Sets the text and then fires onEndEdit itself, so listeners such as
                    // MainManager.search run as though the user finished editing; with no text
                    // argument the field is emptied.
                    InputField input = find(p[1]).GetComponent<InputField>();
                    input.text = p.Length > 2 ? p[2] : string.Empty;
                    input.onEndEdit.Invoke(input.text);
                    break;
                case "pick":
                    // The option index comes straight from the command, so "pick X 2" selects the
                    // third option.
                    find(p[1]).GetComponent<Dropdown>().value = int.Parse(p[2]);
                    break;
                case "back":
                    EngineHost.SetKeyDown(KeyCode.Escape);
                    break;
                case "pause":
                    // Pauses and resumes immediately; both calls happen before the frame that
                    // follows.
                    EngineHost.Pause(true);
                    EngineHost.Pause(false);
                    break;
                case "drag":
                    // Only a vertical delta is given: "drag X -300" moves 0 horizontally and -300
                    // vertically.
                    EngineHost.Drag(find(p[1]), new Vector2(0, float.Parse(p[2])));
                    break;
                case "pinch":
                    pinch(find(p[1]), int.Parse(p[2]));
                    break;
                case "wait":
                    // Runs one frame of the given length; Main's frame() call then adds the usual
                    // frame after it.
                    EngineHost.RunFrame(float.Parse(p[1]));
                    break;
                case "show":
                    // No action is taken; the frame and screen dump that follow every command are
                    // the point.
                    break;
                default:
                    throw new ArgumentException("unknown command " + p[0]);
            }
        }

        /// <summary>
        /// Two fingers over obj moving apart (steps > 0) or together (steps < 0), one frame a step.
        /// </summary>
        public static void pinch(GameObject obj, int steps)
        {
            // Touches are aimed at obj through the host's raycast target, which is cleared once
            // the gesture ends, including when steps is 0.
            EngineHost.raycastHit = obj;
            // The fingers start 400 apart and move 50 per step, centred on x 540. For example,
            // steps 2 gives gaps of 450 and then 500, putting the fingers at 315/765 and then
            // 290/790; steps -2 gives gaps of 350 and then 300.
            float dist = 400;
            for (int i = 0; i < Math.Abs(steps); i++)
            {
                dist += Math.Sign(steps) * 50;
                EngineHost.SetTouches(
                    new Touch { position = new Vector2(540 - dist / 2, 300), phase = TouchPhase.Moved },
                    new Touch { position = new Vector2(540 + dist / 2, 300), phase = TouchPhase.Moved });
                EngineHost.RunFrame(frameTime);
            }
            EngineHost.raycastHit = null;
        }

        /// <summary>
        /// The active object whose path is name or ends with "/" + name.
        /// </summary>
        public static GameObject find(string name)
        {
            // Searches depth-first over active objects in root order, and the first match wins.
            // "Label" matches "Canvas/…/Label" but not "…/Label1", and an exact full path also
            // works.
            foreach (KeyValuePair<string, GameObject> o in objects())
            {
                if (o.Key == name || o.Key.EndsWith("/" + name))
                {
                    return o.Value;
                }
            }
            throw new ArgumentException("no object " + name);
        }

        static IEnumerable<KeyValuePair<string, GameObject>> objects()
        {
            // Walks a copy of the root list made by ToArray.
            foreach (GameObject root in EngineHost.roots.ToArray())
            {
                foreach (KeyValuePair<string, GameObject> o in objects(root.transform, root.name))
                {
                    yield return o;
                }
            }
        }

        static IEnumerable<KeyValuePair<string, GameObject>> objects(Transform t, string path)
        {
            // An inactive object ends its whole branch, so children of hidden containers such as
            // PopContainer never appear.
            if (!t.gameObject.activeSelf)
            {
                yield break;
            }
            yield return new KeyValuePair<string, GameObject>(path, t.gameObject);
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                // Paths join names with "/", for example Canvas/MainContainer/ScrollRect/Content.
                foreach (KeyValuePair<string, GameObject> o in objects(c, path + "/" + c.gameObject.name))
                {
                    yield return o;
                }
            }
        }

        /// <summary>
        /// Each active Text, InputField and Toggle under Canvas as "path: text".
        /// </summary>
        public static List<string> screen()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, GameObject> o in objects())
            {
                // Keeps only descendants of the root named Canvas; the Canvas object itself has
                // the path "Canvas" and is skipped.
                if (!o.Key.StartsWith("Canvas/"))
                {
                    continue;
                }
                Text text = o.Value.GetComponent<Text>();
                InputField input = o.Value.GetComponent<InputField>();
                Toggle toggle = o.Value.GetComponent<Toggle>();
                Transform parent = o.Value.transform.parent;
                // Empty texts are dropped. A Text whose parent holds an InputField is left out
                // because the field's own line shows that text. parent is never null here, since
                // every path kept has a parent.
                if (text != null && text.text != string.Empty && parent.GetComponent<InputField>() == null)
                {
                    lines.Add(o.Key + ": " + text.text);
                }
                // One object can yield several lines if it carries more than one of these
                // components.
                if (input != null)
                {
                    lines.Add(o.Key + ": " + input.text);
                }
                if (toggle != null)
                {
                    lines.Add(o.Key + ": " + (toggle.isOn ? "on" : "off"));
                }
            }
            return lines;
        }
    }
}
