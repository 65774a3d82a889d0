using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        int seed = Array.IndexOf(args, "--seed");
        UnityEngine.Random.InitState(seed >= 0 ? int.Parse(args[seed + 1]) : Environment.TickCount);
        Scenes.debugPlayer = Array.IndexOf(args, "--debug") >= 0;
        Scenes.Register();
        Host.Load("MainMenu");
        Console.WriteLine("commands: click NAME, drag DX DY, key P|Escape, axis H V, wait SECONDS, show, quit");
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words.Length > 0 ? words[0] : "")
                {
                    case "": break;
                    case "click": Console.WriteLine(Host.Click(words[1])); break;
                    case "drag": Host.Drag(float.Parse(words[1]), float.Parse(words[2])); break;
                    case "key": Host.Key(Enum.Parse<KeyCode>(words[1])); break;
                    case "axis": Host.Axis(float.Parse(words[1]), float.Parse(words[2])); break;
                    case "wait": Host.Wait(float.Parse(words[1])); break;
                    case "show": Console.Write(Host.Show()); break;
                    case "quit": return;
                    default: Console.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("usage: " + words[0] + " needs its arguments (see README)");
            }
        }
    }
}
