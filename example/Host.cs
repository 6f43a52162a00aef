// The start: plays the host's part that Unity would play. It registers the two scenes, connects
// four pads (or as many as its argument says), loads the menu, then runs one command a line from
// standard input until the input ends or Application.Quit is called.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Host
{
    public static void Main(string[] args)
    {
        Boot(args.Length > 0 ? int.Parse(args[0]) : 4);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            Execute(line);
    }

    public static void Boot(int pads)
    {
        Engine.Reset();
        Engine.RegisterScene(0, Scenes.Menu);
        Engine.RegisterScene(1, Scenes.Game);
        Engine.ConnectPads(pads);
        Engine.Load(0);
    }

    public static void Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        try
        {
            switch (words[0])
            {
                // A key or a button is seen on the next frame, which runs at once.
                case "key": Engine.ReleaseKey(Enum.Parse<KeyCode>(words[1])); Engine.Run(Engine.FrameTime); break;
                case "pad": Engine.Press(int.Parse(words[1]), words[2]); Engine.Run(Engine.FrameTime); break;
                case "stick": Engine.HoldStick(int.Parse(words[1]), new Vector2(Number(words[2]), Number(words[3]))); break;
                case "wait": Engine.Run(Number(words[1])); break;
                case "show": Engine.Show(); break;
                case "send": Send(words[1], words[2], words.Length > 3 ? words[3] : null); break;
                case "gizmos":
                    foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
                        Call(behaviour, "OnDrawGizmos", null);
                    break;
                default: Console.WriteLine("Unknown command: " + line); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Could not run '" + line + "': " + (e.InnerException ?? e).Message);
        }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    // Calls the method on the named object's behaviours, as an animation event or a UI button would.
    static void Send(string objectName, string method, string argument)
    {
        var answered = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.name == objectName).Count(b => Call(b, method, argument));
        if (answered == 0)
            Console.WriteLine("Nothing on " + objectName + " answers " + method);
    }

    static bool Call(MonoBehaviour behaviour, string method, string argument)
    {
        var found = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (found == null)
            return false;
        var arguments = found.GetParameters().Select(p => argument == null ? p.DefaultValue
            : p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, argument)
            : Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        found.Invoke(behaviour, arguments);
        return true;
    }
}
