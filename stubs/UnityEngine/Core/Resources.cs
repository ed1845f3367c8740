// Engine stand-in: UnityEngine.Resources.Load of text files under Resources/ beside the program.
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // Only TextAsset loads here, while Unity loads any asset type under a Resources
            // folder.
            if (typeof(T) != typeof(TextAsset)) return null;
            string dir = Path.Combine(System.AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string[] files = Directory.GetFiles(dir, Path.GetFileName(path) + ".*");
            if (files.Length == 0) return null;
            var asset = new TextAsset(File.ReadAllText(files[0]));
            asset.name = Path.GetFileName(path);
            return (T)(Object)asset;
        }
    }
}
