// Does Unity's part at run time: runs the city's frames and feeds it the pointer from typed
// commands, one a line (see README.md), printing the scene on `show`.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public class Host
{
    public const float FrameTime = 0.02f;

    readonly worldManager world;
    readonly TextWriter output;

    /// <summary>Loads the scene: its first frame runs.</summary>
    public Host(worldManager world, TextWriter output)
    {
        this.world = world;
        this.output = output;
        Engine.Frame(FrameTime);
    }

    public static void Main() => Run(Console.In, Console.Out);

    /// <summary>Builds the city and runs the commands until the input ends or the game quits.</summary>
    public static void Run(TextReader input, TextWriter output)
    {
        Host host = new Host(City.Build(), output);
        string line;
        while (!Engine.quit && (line = input.ReadLine()) != null)
            host.Execute(line);
    }

    /// <summary>Runs one command.</summary>
    public void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        switch (words[0])
        {
            case "move":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                break;
            case "down":
            case "up":
                Input.SetMouseButton((int)Number(words[1]), words[0] == "down");
                Engine.Frame(FrameTime);
                break;
            case "wait":
                for (int i = (int)Math.Round(Number(words[1]) / FrameTime); i > 0 && !Engine.quit; i--)
                    Engine.Frame(FrameTime);
                break;
            case "press" when typeof(worldManager).GetMethod(words[1]) is MethodInfo button:
                button.Invoke(world, null);
                Engine.Frame(FrameTime);
                break;
            case "show":
                output.Write(Engine.Describe());
                break;
            default:
                output.WriteLine("unknown command: " + line);
                break;
        }
        if (Engine.quit)
            output.WriteLine("The game has quit.");
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
}
