// Stand-in for the Unity engine: Resources.LoadAll gives a blank Sprite per placeholder file of a folder.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        // Folder holding the placeholder art; the player may point it elsewhere.
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

        // One blank sprite per file under ResourcesRoot/path (sub-folders included), named after the file
        // without its extension. A missing folder gives an empty array.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(ResourcesRoot, path);
            if (!typeof(T).IsAssignableFrom(typeof(Sprite)) || !Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Where(f => !f.EndsWith(".meta", StringComparison.Ordinal))
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => (T)(Object)new Sprite { name = Path.GetFileNameWithoutExtension(f) })
                .ToArray();
        }
    }
}
