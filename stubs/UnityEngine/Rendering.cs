// Stand-in for Unity's rendering, animation and audio types: they keep their settings and draw, animate
// and play nothing. Camera.main is the first active camera tagged MainCamera.
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);

        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public override bool Equals(object o) => o is Color c && this == c;
        public override int GetHashCode() => (r, g, b, a).GetHashCode();

        public static Color Lerp(Color x, Color y, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public Vector2 position => new Vector2(x, y);
        public Vector2 size => new Vector2(width, height);
    }

    /// <summary>A fixed 1920 x 1080 screen.</summary>
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float depth { get; set; }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.AllSceneObjects(false))
                {
                    // The camera's own enabled flag is not checked. Unity's main skips disabled
                    // cameras.
                    if (go.CompareTag("MainCamera") && go.GetComponent<Camera>() is Camera c) return c;
                }
                return null;
            }
        }

        /// <summary>A plain perspective projection from the camera's position onto the fixed screen.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = Screen.height * 0.5f / Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) * Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = local.z == 0f ? 1e-4f : local.z;
            return new Vector3(Screen.width * 0.5f + local.x / z * f, Screen.height * 0.5f + local.y / z * f, local.z);
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// It never gives null. Unity gives null for a shader name it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        /// <summary>
        /// Always true, whereas Unity reports whether the device can run the shader.
        /// </summary>
        public bool isSupported => true;
    }

    public class Material : Object
    {
        public Shader shader { get; set; }

        public Material() { }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
    }

    public class Texture : Object { }
    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public Material[] materials { get; set; } = new Material[0];
    }

    public class MeshRenderer : Renderer { }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();
        public float speed { get; set; } = 1f;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() => isPlaying = true;
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Always 0, unlike Unity, which gives the clip's duration in seconds.
        /// </summary>
        public float length => 0f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// This stays true until Stop, even after a non-looping clip would have ended. In Unity
        /// isPlaying turns false when the clip finishes.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
    }
}
