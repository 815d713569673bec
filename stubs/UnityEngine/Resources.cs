/*
 * Stand-in for Unity's Resources folder, read from the Resources folder beside the binaries:
 * text assets (p.json or p.txt), plain prefab files (p.prefab, one object a line, "path: Component,
 * Component", "(inactive)" at the end of a line for an object that starts inactive) loaded as
 * templates, and one blank Sprite or AudioClip per image or sound file of a folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Type> s_ComponentTypes = new Dictionary<string, Type>();

        static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>
        /// The untyped overload loads only prefab GameObjects here, whereas Unity's
        /// Resources.Load(path) returns an asset of any type.
        /// </summary>
        public static Object Load(string path)
        {
            return Load<GameObject>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Root, path);
            if (typeof(T) == typeof(TextAsset))
            {
                foreach (string ext in new[] { ".json", ".txt" })
                {
                    if (File.Exists(file + ext))
                    {
                        return new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) } as T;
                    }
                }
                return null;
            }
            if (!s_Prefabs.ContainsKey(path))
            {
                if (!File.Exists(file + ".prefab"))
                {
                    return null;
                }
                s_Prefabs[path] = ParsePrefab(File.ReadAllLines(file + ".prefab"));
            }
            return s_Prefabs[path] as T;
        }

        /// <summary>
        /// Each call builds new blank assets, named after their files and sorted by ordinal file
        /// name, rather than returning the same loaded assets as Unity does.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, path);
            string[] extensions = typeof(T) == typeof(AudioClip) ? new[] { ".wav", ".ogg", ".mp3" } : new[] { ".png", ".jpg" };
            if (!Directory.Exists(folder))
            {
                return new T[0];
            }
            return Directory.GetFiles(folder).Where(f => extensions.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f =>
                {
                    T asset = (T)Activator.CreateInstance(typeof(T), true);
                    asset.name = Path.GetFileNameWithoutExtension(f);
                    return asset;
                }).ToArray();
        }

        static GameObject ParsePrefab(string[] lines)
        {
            GameObject root = null;
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                bool inactive = line.EndsWith("(inactive)");
                if (inactive)
                {
                    line = line.Substring(0, line.Length - "(inactive)".Length).Trim();
                }
                int colon = line.IndexOf(':');
                string path = colon < 0 ? line : line.Substring(0, colon).Trim();
                string[] components = colon < 0 ? new string[0] : line.Substring(colon + 1).Split(',').Select(c => c.Trim()).Where(c => c.Length > 0).ToArray();
                GameObject go;
                if (root == null)
                {
                    go = root = new GameObject(path, true);
                }
                else
                {
                    go = FindOrCreate(root.transform, path);
                }
                foreach (string component in components)
                {
                    go.AddComponent(ComponentType(component));
                }
                go.m_ActiveSelf = !inactive;
            }
            return root;
        }

        static GameObject FindOrCreate(Transform parent, string path)
        {
            foreach (string part in path.Split('/'))
            {
                Transform child = parent.Find(part);
                if (child == null)
                {
                    child = new GameObject(part, true).transform;
                    child.SetParent(parent, false);
                }
                parent = child;
            }
            return parent.gameObject;
        }

        static Type ComponentType(string name)
        {
            if (!s_ComponentTypes.ContainsKey(name))
            {
                s_ComponentTypes[name] = typeof(Object).Assembly.GetTypes().Single(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
            }
            return s_ComponentTypes[name];
        }
    }
}
