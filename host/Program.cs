using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Starts the game at the scene named on the command line (Startup when none), then runs the
    /// frame loop paced to the wall clock until the game quits.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            SceneTable.Start(args.Length > 0 ? args[0] : "Startup");
            var clock = Stopwatch.StartNew();
            while (!EngineHost.QuitRequested)
            {
                EngineHost.Step();
                double ahead = Time.realtimeSinceStartup - clock.Elapsed.TotalSeconds;
                if (ahead > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(ahead));
                }
            }
        }
    }
}
