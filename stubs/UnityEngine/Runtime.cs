// Stands in for Unity's Time, Screen, Application, Debug, SceneManager, Resources and PlayerPrefs. Time is kept by
// Engine; Debug, opened URLs and scene loads print to the console; Resources reads the placeholder art copied
// from src/Resources and the prefabs the host registers; PlayerPrefs lives in a JSON file written on each change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, fixedTime, unscaledTime, unscaledDeltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum RuntimePlatform { Android }

    public enum SystemLanguage { English, German, Russian, Ukrainian }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string bundleIdentifier = "com.Company.ProductName";
        public static int targetFrameRate;

        /// <summary>
        /// Any other culture gives English here, while Unity reports many more languages.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
            {
                "ru" => SystemLanguage.Russian,
                "uk" => SystemLanguage.Ukrainian,
                "de" => SystemLanguage.German,
                _ => SystemLanguage.English
            };

        public static void OpenURL(string url) => Console.WriteLine("[url] " + url);
        public static void Quit() => Engine.quit = true;
        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("[error] " + message);
        public static void LogException(Exception exception) => Console.WriteLine("[exception] " + exception);
    }

    public class AsyncOperation : YieldInstruction { }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static void Register(string path, Object asset) => registered[path] = asset;

        public static Object Load(string path) => registered.TryGetValue(path, out var asset) ? asset : null;

        public static T Load<T>(string path) where T : Object =>
            Load(path) as T ?? (typeof(T) == typeof(Sprite) ? LoadSprite(Path.Combine(Root, path + ".png")) as T : null);

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(Root, path);
            if (typeof(T) != typeof(Sprite) || !Directory.Exists(folder))
                return new T[0];
            return Directory.GetFiles(folder, "*.png").OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => (T)(Object)LoadSprite(f)).ToArray();
        }

        static Sprite LoadSprite(string file)
        {
            if (!File.Exists(file))
                return null;
            if (!sprites.TryGetValue(file, out var sprite))
            {
                var png = File.ReadAllBytes(file);
                int Size(int at) => png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];
                var texture = new Texture2D(Size(16), Size(20));
                sprites[file] = sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100);
                sprite.name = Path.GetFileNameWithoutExtension(file);
            }
            return sprite;
        }
    }

    public static class PlayerPrefs
    {
        public static string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";
        static Dictionary<string, object> values;
        static string loadedFrom;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null || loadedFrom != file)
                {
                    loadedFrom = file;
                    values = new Dictionary<string, object>();
                    if (File.Exists(file))
                        foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
                            values[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? pair.Value.GetInt32() : (object)pair.Value.GetString();
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            File.WriteAllText(file, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteAll()
        {
            Values.Clear();
            File.WriteAllText(file, "{}");
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Engine.SceneData data;
        public string name => data?.name;
        public int buildIndex => data?.index ?? -1;
    }

    public static class SceneManager
    {
        public static int sceneCount => Engine.loaded.Count;
        public static Scene GetActiveScene() => new Scene { data = Engine.loaded.FirstOrDefault() };
        public static Scene GetSceneAt(int index) => new Scene { data = Engine.loaded[index] };
        public static void LoadScene(string name) => Engine.LoadScene(Engine.scenes.FirstOrDefault(s => s.name == name), false);
        public static void LoadScene(int index) => Engine.LoadScene(Engine.scenes.ElementAtOrDefault(index), false);

        public static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode)
        {
            // The scene is loaded or added before this returns, and the AsyncOperation carries
            // nothing; Unity's LoadSceneAsync loads over later frames.
            Engine.LoadScene(Engine.scenes.ElementAtOrDefault(index), mode == LoadSceneMode.Additive);
            return new AsyncOperation();
        }

        public static AsyncOperation UnloadSceneAsync(int index)
        {
            Engine.UnloadScene(Engine.loaded.FirstOrDefault(s => s.index == index));
            return new AsyncOperation();
        }
    }
}
