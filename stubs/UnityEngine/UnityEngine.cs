// Stand-in for the Unity engine's UnityEngine module: no engine runs here. Objects are kept in one list of
// live objects so that the finders see what the host created, Resources reads from a folder that the host
// names, and the host sets the keys pressed this frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public static readonly List<Object> LiveObjects = new();

        public string name { get; set; }

        public Object() => LiveObjects.Add(this);

        public static void Destroy(Object obj) => LiveObjects.Remove(obj);

        public static T FindAnyObjectByType<T>() where T : Object => LiveObjects.OfType<T>().FirstOrDefault();
    }

    public class MonoBehaviour : Object { }

    public class ScriptableObject : Object { }

    public static class Resources
    {
        /// <summary>The folder the host's Resources live in.</summary>
        public static string Root = "Resources";

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.LiveObjects.OfType<T>().ToArray();

        /// <summary>Every file directly in the folder: .wav files load as AudioClips, the others as TextAssets.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder)) return Array.Empty<T>();
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).Select(LoadFile).OfType<T>().ToArray();
        }

        /// <summary>The file at the path, whatever its extension, as Unity names resources without one.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var folder = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(folder)) return null;
            return Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Select(LoadFile).OfType<T>().FirstOrDefault();
        }

        private static Object LoadFile(string file)
        {
            var name = Path.GetFileNameWithoutExtension(file);
            if (Path.GetExtension(file) != ".wav") return new TextAsset(File.ReadAllText(file)) { name = name };

            // A PCM WAV file: the byte rate stands at offset 28 and the samples follow the 44-byte header.
            var bytes = File.ReadAllBytes(file);
            return new AudioClip { name = name, length = (bytes.Length - 44) / (float)BitConverter.ToInt32(bytes, 28) };
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text) => this.text = text;
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds.</summary>
        public float length { get; set; }
    }

    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play() => isPlaying = true;

        public void PlayDelayed(float delay) => isPlaying = true;
    }

    public class Font : Object
    {
        public Font(string path) => name = path;
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);

        public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, Insert, Home, End, PageUp, PageDown,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    public static class Input
    {
        /// <summary>The keys pressed this frame, set by the host.</summary>
        public static readonly HashSet<KeyCode> KeysDown = new();

        public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public enum IMECompositionMode { Auto, On, Off }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        public BaseInputModule currentInputModule;

        public EventSystem() => current = this;
    }

    public class BaseInputModule
    {
        public BaseInput input;
    }

    public class BaseInput
    {
        public IMECompositionMode imeCompositionMode;
        public Vector2 compositionCursorPos;
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Slider : MonoBehaviour
    {
        public float value;

        public void SetValueWithoutNotify(float input) => value = input;
    }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.MonoBehaviour
    {
        public string text;
        public UnityEngine.Font font;
    }

    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
        public UnityEngine.Font font;
    }
}
