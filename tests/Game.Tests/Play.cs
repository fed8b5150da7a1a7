using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Drives the real scenes through the player's commands, against the server stand-in run in-process.
    public static class Play
    {
        static Server server;
        static readonly Dictionary<FieldInfo, object> statics = new Dictionary<FieldInfo, object>();
        static readonly List<System.Collections.ICollection> emptyAtBoot = new List<System.Collections.ICollection>();

        public static Server Server { get { return server; } }

        // A fresh engine and fresh script statics, the server reloaded from its data file, then scene 0.
        public static void Start(bool withServer = true)
        {
            if (server == null) Boot();
            Host.Reset();
            foreach (var kv in statics) kv.Key.SetValue(null, kv.Value);
            // Queues of main-thread work (readonly statics) must not carry a previous test's actions over.
            foreach (var c in emptyAtBoot) c.GetType().GetMethod("Clear", Type.EmptyTypes).Invoke(c, null);
            // The server keeps listening between tests (pooled HTTP connections stay valid); only its state is reloaded.
            server.Reset();
            if (!withServer) server.Stop();
            else if (!server.Listening) server.Start(server.TcpPort, server.HttpPort);
            Player.Program.Start(Args());
        }

        static string[] Args()
        {
            return new[] { "--server", "127.0.0.1:" + server.TcpPort, "--api", "http://127.0.0.1:" + server.HttpPort + "/api/", "--prefs", System.IO.Path.GetTempFileName() };
        }

        static void Boot()
        {
            server = new Server(System.IO.Path.Combine(AppContext.BaseDirectory, "data.json"));
            server.Start();
            Player.Program.Configure(Args());
            foreach (Type t in typeof(TemplateWarpClient).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral))
                {
                    if (!f.IsInitOnly) statics[f] = f.GetValue(null);
                    else if (f.GetValue(null) is System.Collections.ICollection c && c.Count == 0 && c.GetType().GetMethod("Clear", Type.EmptyTypes) != null) emptyAtBoot.Add(c);
                }
            }
        }

        // Logs in through the login form, once login.cs has shown it (Show("Start") on the version config), and waits for
        // the scene the server's answer leads to.
        public static string Login(string username, string password, string scene = "List_game_Portable")
        {
            WaitFor(10, "title: \"Start\"", "textLoginUsername");
            Run("type textLoginUsername " + username);
            Run("type textLoginPassword " + password);
            Run("click btn_login");
            return WaitFor(15, "[scene " + scene + "]");
        }

        public static string Run(string command) { return Player.Commands.Run(command); }

        public static string Screen() { return Host.Screen(); }

        // Runs frames until the screen shows every text, or the time is up; returns the last screen.
        public static string WaitFor(double seconds, params string[] texts)
        {
            var clock = Stopwatch.StartNew();
            string screen;
            while (true)
            {
                Host.Frame();
                screen = Host.Screen();
                if (texts.All(screen.Contains) || clock.Elapsed.TotalSeconds > seconds) return screen;
                Thread.Sleep(10);
            }
        }
    }
}
