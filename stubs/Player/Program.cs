// Stand-in for the Unity player: starts the game, runs its frames at real-time pace, shows the
// screen as text and takes touches as typed commands (click, input, drag, wait, show, quit).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using obneto.game;
using obneto.game.tcp.pro;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        private static readonly Queue<string> _lines = new Queue<string>();

        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--server" && i + 1 < args.Length)
                {
                    TCPConfig.server = args[++i];
                }
                else if (args[i] == "--debug")
                {
                    App.isDebug = true;
                }
            }
            var input = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lock (_lines) _lines.Enqueue(line);
                }
                lock (_lines) _lines.Enqueue("quit");
            });
            input.IsBackground = true;
            input.Start();

            new GameObject("App").AddComponent<App>();
            double waitUntil = 0;
            var clock = Stopwatch.StartNew();
            double next = 0;
            while (true)
            {
                Engine.RunFrame();
                next += Engine.frameStep;
                double sleep = next - clock.Elapsed.TotalSeconds;
                if (sleep > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(sleep));
                }
                if (Time.time < waitUntil)
                {
                    continue;
                }
                string cmd = null;
                lock (_lines)
                {
                    if (_lines.Count > 0) cmd = _lines.Dequeue();
                }
                if (cmd == null)
                {
                    continue;
                }
                string[] words = cmd.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                string rest = words.Length > 1 ? words[1].Trim() : "";
                switch (words[0])
                {
                    case "quit":
                        return 0;
                    case "wait":
                        waitUntil = Time.time + float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "show":
                        Console.Write(Show());
                        break;
                    case "click":
                        Touch(rest, go => UICamera.Click(go));
                        break;
                    case "input":
                        int space = rest.IndexOf(' ');
                        string text = space < 0 ? "" : rest.Substring(space + 1);
                        Touch(space < 0 ? rest : rest.Substring(0, space), go =>
                        {
                            var field = go.GetComponent<UIInput>();
                            if (field == null)
                            {
                                Console.WriteLine("no UIInput on " + go.name);
                                return;
                            }
                            field.value = text;
                        });
                        break;
                    case "drag":
                        string[] parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length < 3)
                        {
                            Console.WriteLine("drag <path> <dx> <dy>");
                            break;
                        }
                        var delta = new Vector2(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture),
                            float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture));
                        Touch(parts[0], go => UICamera.Drag(go, delta));
                        break;
                    default:
                        Console.WriteLine("commands: click <path>, input <path> <text>, drag <path> <dx> <dy>, wait <seconds>, show, quit");
                        break;
                }
            }
        }

        private static void Touch(string path, Action<GameObject> act)
        {
            GameObject go = FindActive(path);
            if (go == null)
            {
                Console.WriteLine("not found: " + path);
                return;
            }
            act(go);
        }

        // A path from a root ("UIRoot/ui_main/btn"), or the end of one ("ui_main/btn", "btn"): the first active
        // match, or with "#n" the n-th (rows made from one template share a name).
        private static GameObject FindActive(string path)
        {
            int n = 1;
            int hash = path.LastIndexOf('#');
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out n))
            {
                path = path.Substring(0, hash);
            }
            foreach (Transform t in Roots())
            {
                GameObject found = Match(t, t.name, path, ref n);
                if (found != null) return found;
            }
            return null;
        }

        private static GameObject Match(Transform t, string full, string path, ref int n)
        {
            if ((full == path || full.EndsWith("/" + path)) && --n == 0) return t.gameObject;
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                if (!c.gameObject.activeSelf) continue;
                GameObject found = Match(c, full + "/" + c.name, path, ref n);
                if (found != null) return found;
            }
            return null;
        }

        private static IEnumerable<Transform> Roots()
        {
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
            {
                if (go.transform.parent == null && go.activeSelf) yield return go.transform;
            }
        }

        private static string Show()
        {
            var sb = new StringBuilder();
            foreach (Transform t in Roots())
            {
                Show(t, 0, sb);
            }
            return sb.ToString();
        }

        private static void Show(Transform t, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(t.name);
            var label = t.GetComponent<UILabel>();
            if (label != null && !string.IsNullOrEmpty(label.text)) sb.Append("  \"").Append(label.text.Replace("\n", "\\n")).Append('"');
            var sprite = t.GetComponent<UISprite>();
            if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append("  [").Append(sprite.spriteName).Append(']');
            var slider = t.GetComponent<UISlider>();
            if (slider != null) sb.Append("  (").Append(slider.value.ToString("0.00")).Append(')');
            sb.AppendLine();
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                if (c.gameObject.activeSelf) Show(c, depth + 1, sb);
            }
        }
    }
}
