using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Starts the game at the scene named on the command line (Startup when none), then runs the
    /// frame loop paced to the wall clock until the game quits. The console says which scenes are
    /// open; a line typed there stands for a person's touch (see Tap), "buttons" lists the buttons,
    /// sliders and toggles on screen and "texts" the texts.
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

        // "NAME" taps a button or flips a toggle, "NAME = VALUE" sets a slider as a drag would, and "NAME #N" picks the
        // N-th of several of one name, in the order "buttons" lists them.
        static void Tap(string line)
        {
            if (line == "texts")
            {
                var texts = UnityEngine.Object.FindObjectsOfType<TMPro.TMP_Text>().Where(text => !string.IsNullOrEmpty(text.text));
                Console.WriteLine("[texts: " + string.Join(" | ", texts.Select(text => text.name + ": " + text.text.Replace("\n", " "))) + "]");
                return;
            }
            // What a touch can reach: enabled and interactable, on an active object.
            var controls = UnityEngine.Object.FindObjectsOfType<Selectable>().Where(control => control.isActiveAndEnabled && control.interactable).ToArray();
            if (line == "buttons")
            {
                Console.WriteLine("[buttons: " + string.Join(", ", controls.Select(control =>
                {
                    var sameName = controls.Where(other => other.name == control.name).ToList();
                    string number = sameName.Count > 1 ? " #" + (sameName.IndexOf(control) + 1) : "";
                    string state = control is Slider slider ? " = " + slider.value : control is Toggle toggle ? (toggle.isOn ? " (on)" : " (off)") : "";
                    return control.name + number + state;
                })) + "]");
                return;
            }
            var match = Regex.Match(line, @"^(.+?)(?: #(\d+))?(?: = (\S+))?$");
            string name = match.Groups[1].Value;
            int index = match.Groups[2].Success ? int.Parse(match.Groups[2].Value) - 1 : 0;
            var tapped = controls.Where(control => control.name == name).Skip(index).FirstOrDefault();
            if (tapped is Slider target && match.Groups[3].Success && float.TryParse(match.Groups[3].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                target.value = value;
            else if (tapped is Toggle flipped && !match.Groups[3].Success)
                flipped.isOn = !flipped.isOn;
            else if (tapped is Button button && !match.Groups[3].Success)
                button.onClick.Invoke();
            else
                Console.WriteLine($"[no button '{line}' on screen]");
        }
    }
}
