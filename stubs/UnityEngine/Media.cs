/*
 * Stand-in for the engine's sound, animation, immediate-mode GUI, screen and input, as far as the
 * project's scripts and the example call them. Nothing is heard or drawn: sounds keep time, clips
 * are names, textures are named blank placeholders and each frame's GUI draws are kept in a list.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Component
    {
        /// <summary>Its clip's length in seconds.</summary>
        public float length;
        public bool playOnAwake = true;
        bool playing;
        float start;

        public bool isPlaying => playing && Time.realtimeSinceStartup - start < length;

        public void Play()
        {
            playing = true;
            start = Time.realtimeSinceStartup;
        }

        void OnEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        void OnDisable()
        {
            playing = false;
        }
    }

    public class AudioListener : Component
    {
        public static float volume = 1;
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class Animation : Component
    {
        /// <summary>The clip it plays.</summary>
        public string clip { get; private set; }
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public void Play(string animation) => clip = animation;
        public void CrossFade(string animation) => clip = animation;

        public AnimationState this[string name]
        {
            get
            {
                if (!states.ContainsKey(name))
                {
                    states[name] = new AnimationState();
                }
                return states[name];
            }
        }
    }

    public class Texture : Object
    {
    }

    public class GUIStyle
    {
        public static GUIStyle none { get; } = new GUIStyle();
    }

    /// <summary>Rects have their origin at the top left of the screen.</summary>
    public static class GUI
    {
        /// <summary>The last frame's draws: texture, button or label, its texture's name or text, its rect.</summary>
        public static readonly List<(string kind, string name, Rect rect)> drawn = new List<(string, string, Rect)>();

        public static void DrawTexture(Rect position, Texture image) => drawn.Add(("texture", image?.name, position));
        public static void Label(Rect position, string text, GUIStyle style) => drawn.Add(("label", text, position));

        /// <summary>True in the frame whose click falls inside it.</summary>
        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            drawn.Add(("button", image?.name, position));
            return Input.clicked && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
        }
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum TouchPhase { Began, Moved }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>What the example sets for one frame: a click at mousePosition (pixels from the bottom left), and touches.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool clicked;
        public static Touch[] touches = new Touch[0];

        public static bool GetMouseButtonDown(int button) => button == 0 && clicked;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }
}
