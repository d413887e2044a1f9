// Stand-in for Unity's Resources and SceneManager. Resources reads the Resources/ folder beside the running
// assembly, folder and subfolders in path order: a .uxml file is a VisualTreeAsset; a .json file is an asset
// whose fields are filled by name ({"type": "Weapon", "Title": "Sword"}) or, when it has "components", a prefab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Xml.Linq;
using UnityEngine.UIElements;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new();

        public static T Load<T>(string path) where T : Object =>
            LoadAll<T>(Path.GetDirectoryName(path)).FirstOrDefault(asset => asset.name == Path.GetFileName(path));

        public static T[] LoadAll<T>(string path) where T : Object =>
            Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path), "*", SearchOption.AllDirectories)
                .OrderBy(file => file, StringComparer.Ordinal).Select(LoadFile).OfType<T>().ToArray();

        static Object LoadFile(string file)
        {
            if (loaded.TryGetValue(file, out var asset)) return asset;
            string name = Path.GetFileNameWithoutExtension(file);
            asset = Path.GetExtension(file) switch
            {
                ".uxml" => new VisualTreeAsset(XDocument.Load(file).Root) { name = name },
                ".json" => Read(JsonDocument.Parse(File.ReadAllText(file)).RootElement, name),
                _ => null,
            };
            return loaded[file] = asset;
        }

        static Object Read(JsonElement json, string name)
        {
            if (!json.TryGetProperty("components", out var components)) return (Object)Read(json, typeof(Object), name);
            var prefab = new GameObject(name, false);
            foreach (var component in components.EnumerateArray()) prefab.Attach((Component)Read(component, typeof(Component), null));
            if (json.TryGetProperty("children", out var children))
                foreach (var child in children.EnumerateArray())
                    ((GameObject)Read(child, child.GetProperty("name").GetString())).transform.SetParent(prefab.transform, false);
            return prefab;
        }

        /// <summary>A nested object carries its own "type"; arrays fill lists; enums are read by name.</summary>
        static object Read(JsonElement json, Type type, string name)
        {
            switch (json.ValueKind)
            {
                case JsonValueKind.Object:
                    if (json.TryGetProperty("type", out var typeName)) type = TypeNamed(typeName.GetString());
                    object value = Activator.CreateInstance(type, true);
                    if (value is Object asset) asset.name = name ?? "";
                    foreach (var property in json.EnumerateObject().Where(p => p.Name != "type"))
                    {
                        var field = type.GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                            ?? throw new MissingFieldException(type.Name, property.Name);
                        field.SetValue(value, Read(property.Value, field.FieldType, null));
                    }
                    if (value is ScriptableObject) Object.Call(value, "OnEnable");
                    return value;
                case JsonValueKind.Array:
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (var item in json.EnumerateArray()) list.Add(Read(item, type.GetGenericArguments()[0], null));
                    return list;
                case JsonValueKind.String:
                    return type.IsEnum ? Enum.Parse(type, json.GetString()) : json.GetString();
                case JsonValueKind.Number:
                    return Convert.ChangeType(json.GetDouble(), type);
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return json.GetBoolean();
                default:
                    return null;
            }
        }

        /// <summary>Looks in this assembly and in those that use it, such as the game's scripts.</summary>
        static Type TypeNamed(string name)
        {
            var self = typeof(Resources).Assembly;
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == self || a.GetReferencedAssemblies().Any(r => r.Name == self.GetName().Name))
                .SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name)
                ?? throw new TypeLoadException("No type named " + name);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        /// <summary>Every object of the active scene, children included, in the order they were made.</summary>
        internal static readonly List<GameObject> objects = new();
        static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>Destroys the current scene's objects, then tells the host to build the named one.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (var root in objects.Where(o => o.transform.parent == null).ToList()) Object.Destroy(root);
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
