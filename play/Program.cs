// The start: runs the game from commands on standard input, one a line.
// Settings: --prefs FILE (saved progress, default save.prefs here), --seed N (fixed randomness).
using System;
using UnityEngine;

namespace Play
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string prefs = "save.prefs";
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--prefs") prefs = args[i + 1];
                if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
            }
            var host = new Host(prefs);
            Console.WriteLine(Host.Help);
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                host.Execute(line);
            }
            PlayerPrefs.Save();
        }
    }
}
