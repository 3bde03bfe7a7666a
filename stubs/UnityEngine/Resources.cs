// Stand-in for the Unity engine (UnityEngine): Resources, reading data files beside the build and handing out placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset()
            : this("")
        {
        }

        public TextAsset(string text)
        {
            data = System.Text.Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public byte[] bytes => data;

        // UTF-8, a leading byte-order mark dropped.
        public string text => new StreamReader(new MemoryStream(data), System.Text.Encoding.UTF8, true).ReadToEnd();

        public override string ToString() => text;
    }

    public static class Resources
    {
        private static readonly string[] dataExtensions = { ".json", ".txt", ".bytes", ".csv" };
        private static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        // A registered prefab, else a data file as a TextAsset, else null.
        public static Object Load(string path)
        {
            GameObject prefab = EngineHost.LoadPrefab(path);
            if (prefab != null)
            {
                return prefab;
            }
            return Load<TextAsset>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        // GameObject or component: the registered prefab. TextAsset: the data file. Other assets (art): a blank one.
        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = EngineHost.LoadPrefab(path);
                return type == typeof(GameObject) ? prefab : prefab?.GetComponent(type);
            }
            if (cache.TryGetValue((path, type), out Object cached))
            {
                return cached;
            }
            Object asset;
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                asset = LoadText(Path.Combine(Root, path));
            }
            else
            {
                // Made without checking for a file at path, unlike Unity, which answers null where
                // no asset exists.
                asset = EngineHost.CreateBlank(type);
                if (asset != null)
                {
                    asset.name = Path.GetFileName(path);
                }
            }
            if (asset != null)
            {
                cache[(path, type)] = asset;
            }
            return asset;
        }

        private static TextAsset LoadText(string pathWithoutExtension)
        {
            // Only these extensions are tried; Unity also loads text assets from files such as
            // .xml, .html and .yaml.
            foreach (string ext in dataExtensions)
            {
                string file = pathWithoutExtension + ext;
                if (File.Exists(file))
                {
                    TextAsset asset = new TextAsset(File.ReadAllBytes(file));
                    asset.name = Path.GetFileName(pathWithoutExtension);
                    return asset;
                }
            }
            return null;
        }

        // One item per file in the folder, named after the file; empty when the folder is missing.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> items = new List<T>();
            string folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder))
            {
                return items.ToArray();
            }
            string[] files = Directory.GetFiles(folder);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (file.EndsWith(".meta"))
                {
                    continue;
                }
                T item = Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(file)).Replace('\\', '/'));
                if (item != null)
                {
                    items.Add(item);
                }
            }
            return items.ToArray();
        }

        internal static void ClearCache()
        {
            cache.Clear();
        }
    }
}
