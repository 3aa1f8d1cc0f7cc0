// Stand-in for the Unity engine: animators, audio, renderers, colliders, textures, GUI and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, (float length, string function)> clips = new Dictionary<string, (float, string)>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> playing = new Dictionary<string, float>();

        // What the scene's animation holds: how long the parameter's animation runs and the event at its end.
        public void SetClip(string parameter, float length, string function)
        {
            clips[parameter] = (length, function);
        }

        /// <summary>
        /// Unity feeds a bool into the animator's state machine; this stub only starts the clip set
        /// for that name, and only when the value changes, after which Tick sends the clip's
        /// function name as a message.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            bools.TryGetValue(name, out var old);
            bools[name] = value;
            if (old != value)
            {
                Play(name);
            }
        }

        public void SetTrigger(string name)
        {
            Play(name);
        }

        private void Play(string name)
        {
            if (enabled && clips.TryGetValue(name, out var clip))
            {
                playing[name] = Time.time + clip.length;
            }
        }

        internal void Tick()
        {
            foreach (var pair in new List<KeyValuePair<string, float>>(playing))
            {
                if (Time.time >= pair.Value && playing.Remove(pair.Key))
                {
                    Engine.Send(gameObject, clips[pair.Key].function);
                }
            }
        }
    }

    public enum AudioRolloffMode
    {
        Linear
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float pitch = 1;
        public float panStereo;
        public float maxDistance = 500;
        public AudioRolloffMode rolloffMode;
        public float spatialBlend;

        private bool playing;
        private float end;

        public bool isPlaying
        {
            get { return playing && (loop || Time.time <= end); }
        }

        public void Play()
        {
            PlayDelayed(0);
        }

        public void PlayDelayed(float delay)
        {
            playing = true;
            end = Time.time + delay + (clip == null ? 0 : clip.length);
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class Texture2D : Object
    {
        private readonly Color32[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public int width { get; }
        public int height { get; }

        public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors)
        {
            if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height || colors.Length < blockWidth * blockHeight)
            {
                throw new ArgumentException("The block is outside the texture.");
            }
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(colors, row * blockWidth, pixels, (y + row) * width + x, blockWidth);
            }
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        /// <summary>
        /// In Unity, Apply uploads the changed pixels to the GPU; here it does nothing, because
        /// SetPixels32 already stores them.
        /// </summary>
        public void Apply()
        {
        }
    }

    public static class GUI
    {
        // The texts drawn in the last frame; nothing is shown.
        public static readonly List<string> labels = new List<string>();

        public static void Label(Rect position, string text)
        {
            labels.Add(text);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }
}
