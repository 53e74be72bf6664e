// Stand-in of the game engine's player (Unity): the window and the player's hands, as a console. It runs
// the frames and reads typed commands, one a line, on standard input; the game's Debug.Log and print,
// each scene load and the IMGUI screen, each time it changes, are printed on standard output.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class ConsoleHost
    {
        public const string Help =
            "frames N       run N frames (60 a second)\n" +
            "press KEY      hold a key or mouse button (Alpha1..Alpha4, Space, Q, D, arrows, Mouse0 left, Mouse1 right)\n" +
            "release KEY    let it go\n" +
            "mouse X Y      put the mouse at pixel X Y of the 1024x768 screen (0 0 is bottom left)\n" +
            "click NAME     click the uGUI button on the object NAME\n" +
            "gui TEXT       click the IMGUI button or list entry showing TEXT (#N: the Nth button, from 0)\n" +
            "type N TEXT    type TEXT into the Nth IMGUI text field (from 0)\n" +
            "scene          print the objects of the world\n" +
            "quit           quit the game (as closing its window)";

        /// <summary>Reads commands until quit or the end of the input, which quits too.</summary>
        public static void Run(TextReader input)
        {
            string line;
            while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                string[] w = line.Split(new[] { ' ' }, 2);
                string arg = w.Length > 1 ? w[1].Trim() : "";
                try { Command(w[0].ToLowerInvariant(), arg); }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
                { Console.WriteLine("? " + e.Message + "\n" + Help); }
            }
            if (!EngineHost.QuitRequested) Application.Quit();
            Console.WriteLine("[quit]");
        }

        static void Command(string verb, string arg)
        {
            switch (verb)
            {
                case "frames":
                    for (int i = int.Parse(arg); i > 0 && !EngineHost.QuitRequested; i--)
                    {
                        EngineHost.RunFrames(1);
                        if (GUI.ShownChanged) Console.WriteLine("[gui] " + (GUI.ShownLines.Count == 0 ? "(nothing)" : string.Join(" | ", GUI.ShownLines)));
                    }
                    break;
                case "press": Input.Press(Key(arg)); break;
                case "release": Input.Release(Key(arg)); break;
                case "mouse":
                    string[] xy = arg.Split(' ');
                    // Unity's Input.mousePosition is read-only and follows the real pointer; here
                    // the console command sets it.
                    Input.mousePosition = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0f);
                    break;
                case "click": Say(UIHost.ClickButton(arg), "no interactable button on " + arg); break;
                case "gui":
                    Say(arg.StartsWith("#") ? GUI.ClickButton(int.Parse(arg.Substring(1))) : GUI.ClickButton(arg), "no IMGUI button " + arg);
                    break;
                case "type":
                    string[] nt = arg.Split(new[] { ' ' }, 2);
                    Say(GUI.TypeText(int.Parse(nt[0]), nt.Length > 1 ? nt[1] : ""), "no IMGUI field " + nt[0]);
                    break;
                case "scene":
                    Console.WriteLine("[scene] " + Application.loadedLevel + ", time " + Time.time.ToString("0.00"));
                    foreach (GameObject go in EngineHost.GameObjects().Where(g => g.transform.parent == null)) Print(go.transform, "  ");
                    break;
                case "quit": Application.Quit(); break;
                default: throw new ArgumentException("unknown command " + verb);
            }
        }

        static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }
        static void Say(bool done, string otherwise) { if (!done) Console.WriteLine("? " + otherwise); }

        static void Print(Transform t, string indent)
        {
            GameObject go = t.gameObject;
            Vector3 p = t.position;
            Console.WriteLine(indent + go.name + (go.activeSelf ? "" : " (inactive)") + (go.tag == "Untagged" ? "" : " [" + go.tag + "]")
                + " (" + p.x.ToString("0.0") + ", " + p.y.ToString("0.0") + ", " + p.z.ToString("0.0") + ") "
                + string.Join(" ", go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name))
                + string.Concat(go.GetComponents<UI.Text>().Select(x => " \"" + x.text + "\"")));
            if (go.activeSelf) foreach (Transform child in t) Print(child, indent + "  ");
            else if (t.childCount > 0) Console.WriteLine(indent + "  (" + t.childCount + " children)");
        }
    }
}
