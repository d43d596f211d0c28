using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Starts the game at the scene named on the command line (Startup when none), then runs the
    /// frame loop paced to the wall clock until the game quits. The console says which scenes are
    /// open; a line typed there taps the button of that name (a person's touch), "buttons" lists
    /// the buttons on screen and "texts" the texts.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var lines = new BlockingCollection<string>();
            new Thread(() => { for (string line; (line = Console.ReadLine()) != null;) lines.Add(line.Trim()); }) { IsBackground = true }.Start();

            SceneTable.Start(args.Length > 0 ? args[0] : "Startup");
            string openScenes = "";
            var clock = Stopwatch.StartNew();
            while (!EngineHost.QuitRequested)
            {
                EngineHost.Step();
                string scenes = string.Join(", ", EngineHost.LoadedScenes.Select(scene => scene.name));
                if (scenes != openScenes)
                {
                    Console.WriteLine($"[scenes: {scenes}]");
                    openScenes = scenes;
                }
                while (lines.TryTake(out string line))
                {
                    Tap(line);
                }
                double ahead = Time.realtimeSinceStartup - clock.Elapsed.TotalSeconds;
                if (ahead > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(ahead));
                }
            }
        }

        static void Tap(string name)
        {
            var buttons = UnityEngine.Object.FindObjectsOfType<Button>().Where(button => button.interactable).ToArray();
            if (name == "texts")
            {
                var texts = UnityEngine.Object.FindObjectsOfType<TMPro.TMP_Text>().Where(text => !string.IsNullOrEmpty(text.text));
                Console.WriteLine("[texts: " + string.Join(" | ", texts.Select(text => text.name + ": " + text.text.Replace("\n", " "))) + "]");
                return;
            }
            if (name == "buttons")
            {
                Console.WriteLine("[buttons: " + string.Join(", ", buttons.Select(button => button.name)) + "]");
                return;
            }
            Button tapped = buttons.FirstOrDefault(button => button.name == name);
            if (tapped == null)
            {
                Console.WriteLine($"[no button '{name}' on screen]");
                return;
            }
            tapped.onClick.Invoke();
        }
    }
}
