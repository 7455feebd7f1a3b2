// Stand-in for the Unity engine, not Unity itself: values, renderers, sound, time, input, UI, scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color green => new Color(0, 1, 0, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
        public static Color red => new Color(1, 0, 0, 1);
    }

    public record struct Bounds(Vector3 size);

    public class Sprite : Object
    {
        public Vector3 size;

        public Sprite(string name, float width, float height)
        {
            this.name = name;
            size = new Vector3(width, height, 0);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Bounds bounds => new Bounds(sprite == null ? default : sprite.size);
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        public bool GetBool(string name) => parameters.GetValueOrDefault(name);

        /// <summary>
        /// The trigger stays set and reads true from GetBool until SetBool clears it, while Unity
        /// resets a trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, where in Unity it falls back once the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    // The player loop's own clock, so a run is not slowed to real time.
    public static class Time
    {
        public static float realtimeSinceStartup { get; internal set; }
    }

    // The state of the axes and of the mouse buttons pressed down this frame is set by the host.
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<int> buttonsDown = new HashSet<int>();

        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);

        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);

        public static float Range(float min, float max) => min + (max - min) * random.Next(1000001) / 1000000f;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Slider : Component
    {
        public float value;
    }

    public class Image : Component
    {
        public Color color;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host registers the code that builds each scene under its build index.
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        /// <summary>
        /// Loads at once within this call, where Unity loads the scene in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var g in GameObject.scene)
            {
                g.destroyed = true;
            }
            GameObject.scene.Clear();
            scenes[sceneBuildIndex]();
        }
    }
}
