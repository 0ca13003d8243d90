// A stand-in for the Unity engine: cameras, renderers, lights, textures, animators and audio. Nothing is
// drawn or played: they keep their values for the host to show, and audio prints which clip plays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public static Camera main => Host.objects
            .Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public sealed class Material : Object
    {
        internal readonly Dictionary<string, Color> renkler = new Dictionary<string, Color>();
        internal readonly Dictionary<string, Vector2> kaymalar = new Dictionary<string, Vector2>();

        internal Material() { }

        public Material(Material source)
        {
            name = source.name;
            renkler = new Dictionary<string, Color>(source.renkler);
            kaymalar = new Dictionary<string, Vector2>(source.kaymalar);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string name) => renkler.TryGetValue(name, out Color c) ? c : Color.white;
        public void SetColor(string name, Color value) => renkler[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => kaymalar[name] = value;
        public Vector2 GetTextureOffset(string name) => kaymalar.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
    }

    public class Renderer : Component
    {
        private Material kendi;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; } = new Material();

        // The first use gives this renderer its own copy.
        public Material material => kendi ??= sharedMaterial = new Material(sharedMaterial);
    }

    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public sealed class Gradient
    {
        private GradientColorKey[] renkler = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        private GradientAlphaKey[] alfalar = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            renkler = colorKeys.OrderBy(k => k.time).ToArray();
            alfalar = alphaKeys.OrderBy(k => k.time).ToArray();
        }

        public Color Evaluate(float time)
        {
            Color c = Ara(renkler.Select(k => (k.time, k.color)).ToArray(), time);
            c.a = Ara(alfalar.Select(k => (k.time, new Color(0f, 0f, 0f, k.alpha))).ToArray(), time).a;
            return c;
        }

        private static Color Ara((float t, Color c)[] anahtarlar, float time)
        {
            if (time <= anahtarlar[0].t) return anahtarlar[0].c;
            for (int i = 1; i < anahtarlar.Length; i++)
            {
                if (time <= anahtarlar[i].t)
                    return Color.Lerp(anahtarlar[i - 1].c, anahtarlar[i].c, (time - anahtarlar[i - 1].t) / (anahtarlar[i].t - anahtarlar[i - 1].t));
            }
            return anahtarlar[^1].c;
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureWrapMode { Repeat, Clamp }

    public sealed class Texture2D : Texture
    {
        private readonly Color[] pikseller;

        public TextureWrapMode wrapMode { get; set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pikseller = new Color[width * height];
        }

        /// <summary>
        /// The index is used as given and wrapMode is ignored. Unity clamps or repeats coordinates
        /// outside the texture, following the wrap mode.
        /// </summary>
        public void SetPixel(int x, int y, Color color) => pikseller[y * width + x] = color;
        public Color GetPixel(int x, int y) => pikseller[y * width + x];
        /// <summary>
        /// It is empty because nothing is drawn, whereas Unity uploads the pixels to the GPU here.
        /// </summary>
        public void Apply() { }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> degerler = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => degerler[name] = value;
        public bool GetBool(string name) => degerler.TryGetValue(name, out bool v) && v;
        public IEnumerable<KeyValuePair<string, bool>> Bools => degerler;
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Only the name is kept; the length, channels, frequency and stream arguments are ignored,
        /// and no sample data exists.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name };
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop is called, where Unity clears it once a clip that does
        /// not loop ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            Console.WriteLine($"sound: {clip?.name} starts ({name})");
        }

        public void Stop()
        {
            if (isPlaying) Console.WriteLine($"sound: {clip?.name} stops ({name})");
            isPlaying = false;
        }

        /// <summary>
        /// volumeScale is ignored: the clip's name is only printed, and isPlaying is left as it
        /// was.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) =>
            Console.WriteLine($"sound: {clip.name} ({name})");
    }
}
