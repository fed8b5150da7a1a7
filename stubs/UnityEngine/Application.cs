// Stand-in for the Unity engine: Application (version, identifier, URLs, data paths, LoadLevel).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string version => "1.1.3";
        public static string identifier => "vn.livecasino.client";

        // Every address the code asked the system to open, in order.
        public static readonly List<string> OpenedUrls = new List<string>();
        static Application() { Host.OnReset += OpenedUrls.Clear; }

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Console.Out.WriteLine("OpenURL: " + url);
        }

        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);

        public static string persistentDataPath
        {
            get
            {
                string p = Path.Combine(Path.GetTempPath(), "livecasino-data");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Data").TrimEnd('/');
    }
}
