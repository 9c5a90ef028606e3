// Stands in for the Unity engine (not rebuilt): input, screen, audio clock, saved prefs and scene
// loading, fed and built by the host program.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { A, D, E, S, W, Space, LeftShift, UpArrow, DownArrow }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>What the host feeds for the current frame.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static float GetAxis(string axisName) => axisName != "Vertical" ? 0
            : GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1 : GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? -1 : 0;
    }

    public static class Screen
    {
        public static int width, height;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A silent clip of lengthSamples at frequency.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays only with a clip. While playing, time moves by the frame's unscaled time times pitch, within 0..length.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float time, pitch = 1;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip;
        public void Pause() => isPlaying = false;
        public void Stop() { isPlaying = false; time = 0; }
    }

    /// <summary>Kept for the life of the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.TryGetValue(key, out var value) ? value : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public enum LoadSceneMode { Single }

    /// <summary>A scene asked for loads at the end of the frame: every object goes, then sceneLoaded lets the host build it.</summary>
    public static class SceneManager
    {
        /// <summary>The build settings: scene names by build index, set by the host.</summary>
        public static string[] scenes = new string[0];
        static Scene active;
        static Scene? next;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(int buildIndex) => next = new Scene { name = scenes[buildIndex], buildIndex = buildIndex };
        public static void LoadScene(string name) => LoadScene(Array.IndexOf(scenes, name));

        internal static void Switch()
        {
            if (next is Scene scene)
            {
                next = null;
                foreach (var g in GameObject.all.ToArray())
                {
                    Object.Destroy(g);
                }
                active = scene;
                sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
            }
        }
    }
}
