/*
 * Starts the player from the command line and then serves commands. Start sets the default prefs
 * path, applies options through Configure, registers the scenes and loads scene 0. Main then reads
 * stdin on a background thread. On the main thread it runs every queued command before each frame,
 * at about 60 frames a second.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    // The start: points the app's settings at this machine, registers the scene list, loads scene 0 and runs frames.
    public static class Program
    {
        public static void Configure(string[] args)
        {
            string geo = null;
            // Options come in name/value pairs. A lone trailing name is ignored, because the loop
            // needs i + 1 to lie within args.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string value = args[i + 1];
                switch (args[i])
                {
                    case "--server":
                        int colon = value.LastIndexOf(':');
                        WarpConfig.warp_host = value.Substring(0, colon);
                        WarpConfig.warp_port = int.Parse(value.Substring(colon + 1));
                        break;
                    case "--api": WarpConfig.httpRequest = value; break;
                    case "--geo": geo = value; break;
                    case "--prefs": Host.PrefsPath = value; break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            // The geo lookup defaults to /geo on the API's host.
            WarpConfig.geo_url = geo ?? new Uri(new Uri(WarpConfig.httpRequest), "/geo").ToString();
        }

        public static void Start(string[] args)
        {
            // The default prefs path is set before Configure so that --prefs can replace it.
            Host.PrefsPath = System.IO.Path.Combine(AppContext.BaseDirectory, "playerprefs.json");
            Configure(args);
            Scenes.Register();
            SceneManager.LoadScene(0);
            Host.Frame();
        }

        public static int Main(string[] args)
        {
            Start(args);
            var lines = new BlockingCollection<string>();
            // EOF on stdin queues "quit", so piped input ends the program. IsBackground keeps the
            // reader thread from holding the process open.
            new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.Add("quit"); }) { IsBackground = true }.Start();
            Console.WriteLine(Host.Screen());
            var clock = Stopwatch.StartNew();
            while (true)
            {
                while (lines.TryTake(out string line))
                {
                    if (line.Trim() == "quit") { Host.Quit(); return 0; }
                    Console.WriteLine(Commands.Run(line));
                }
                Host.Frame();
                // The 16 ms budget covers both the commands and the frame: if they took 5 ms the
                // loop sleeps 11, and past 16 ms it does not sleep.
                long wait = 16 - clock.ElapsedMilliseconds;
                if (wait > 0) Thread.Sleep((int)wait);
                clock.Restart();
            }
        }
    }
}
