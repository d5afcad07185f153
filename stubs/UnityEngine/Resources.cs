// Stand-in for the Unity engine: Resources.LoadAll (one Sprite per file of a folder)
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static string rootFolder;
        private static Dictionary<string, Sprite[]> loaded = new Dictionary<string, Sprite[]>();

        // Host: the folder LoadAll reads. Default: the first "Resources" folder found walking up
        // from the current directory, then from the program's folder.
        public static string root
        {
            get
            {
                if (rootFolder == null)
                {
                    rootFolder = FindUp(Directory.GetCurrentDirectory()) ?? FindUp(AppContext.BaseDirectory);
                }
                return rootFolder;
            }
            set { rootFolder = value; }
        }

        static string FindUp(string dir)
        {
            for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
            {
                string candidate = Path.Combine(d.FullName, "Resources");
                if (Directory.Exists(candidate))
                {
                    return candidate;
                }
            }
            return null;
        }

        // Sprites 100 x 100 px at 100 pixels per unit, pivot in the centre, side by side on one
        // texture named path; the same instances every time.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            if (!typeof(T).IsAssignableFrom(typeof(Sprite)) || root == null)
            {
                return new T[0];
            }
            string folder = Path.GetFullPath(Path.Combine(root, path));
            Sprite[] sprites;
            if (!loaded.TryGetValue(folder, out sprites))
            {
                string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
                Array.Sort(files, StringComparer.Ordinal);
                Texture2D texture = new Texture2D(100 * files.Length, 100);
                texture.name = path;
                sprites = new Sprite[files.Length];
                for (int i = 0; i < files.Length; i++)
                {
                    sprites[i] = Sprite.Create(texture, new Rect(100f * i, 0f, 100f, 100f), new Vector2(0.5f, 0.5f), 100f);
                    sprites[i].name = Path.GetFileNameWithoutExtension(files[i]);
                }
                loaded[folder] = sprites;
            }
            T[] result = new T[sprites.Length];
            for (int i = 0; i < sprites.Length; i++)
            {
                result[i] = (T)(Object)sprites[i];
            }
            return result;
        }
    }
}
