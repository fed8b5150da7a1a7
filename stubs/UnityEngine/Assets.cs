// Stand-in for the Unity engine: assets (Sprite, Texture2D, Material, audio) and Animator; art is blank, sound silent.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { DXT1 = 10 }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        // The encoded image last loaded (PNG/JPEG bytes as downloaded); nothing is decoded beyond its size.
        public byte[] bytes;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        // Takes the size from the PNG or JPEG header; other data gives Unity's 8x8 "?" size and false.
        public bool LoadImage(byte[] data)
        {
            bytes = data;
            if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                width = BigEndian(data, 16); height = BigEndian(data, 20);
                return true;
            }
            for (int i = 2; data != null && data.Length > 9 && data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length;)
            {
                if (data[i] != 0xFF) break;
                byte marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = data[i + 5] << 8 | data[i + 6]; width = data[i + 7] << 8 | data[i + 8];
                    return true;
                }
                i += 2 + (data[i + 2] << 8 | data[i + 3]);
            }
            width = height = 8;
            return false;
        }

        static int BigEndian(byte[] d, int at) => d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3];
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class RuntimeAnimatorController : Object { }

    // Records what it is told: the state last played, bools and triggers.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public string playedState;
        public readonly List<string> triggers = new List<string>();
        readonly List<string> trueBools = new List<string>();

        public void Play(string stateName) => playedState = stateName;
        public void SetBool(string name, bool value) { trueBools.Remove(name); if (value) trueBools.Add(name); }
        public bool GetBool(string name) => trueBools.Contains(name);
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AudioClip : Object { }

    // Silent: records the names of the clips it is told to play.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public readonly List<string> played = new List<string>();

        public void Play() { isPlaying = clip != null; if (clip != null) played.Add(clip.name); }
        public void PlayOneShot(AudioClip c) { if (c != null) played.Add(c.name); }
        public void Stop() => isPlaying = false;
    }
}
