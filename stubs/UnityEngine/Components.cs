// Stand-in for Unity's built-in components: 2D colliders and the layer matrix, renderers, sprites, text mesh, camera, audio (no device: the state is kept), curves.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public virtual Vector2 LocalSize { get { return Vector2.zero; } }
        public Bounds bounds
        {
            get
            {
                // These bounds take only the scale into account and ignore rotation. Unity's
                // bounds enclose the rotated collider.
                Vector3 s = transform.lossyScale;
                Vector3 center = transform.TransformPoint(new Vector3(offset.x, offset.y, 0));
                return new Bounds(center, new Vector3(Math.Abs(LocalSize.x * s.x), Math.Abs(LocalSize.y * s.y), 0));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public override Vector2 LocalSize { get { return size; } }
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = layer1 < layer2 ? (layer1, layer2) : (layer2, layer1);
            if (ignore) ignored.Add(key); else ignored.Remove(key);
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return ignored.Contains(layer1 < layer2 ? (layer1, layer2) : (layer2, layer1));
        }
        internal static void Reset() { ignored.Clear(); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }
    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    /// <summary>A blank sprite placeholder: it only has a size.</summary>
    public class Sprite : Object
    {
        public Bounds bounds = new Bounds(Vector3.zero, new Vector3(1, 1, 0));
        public Rect rect { get { return new Rect(0, 0, bounds.size.x * 100, bounds.size.y * 100); } }
        public static Sprite Create(string name, float width = 1, float height = 1)
        {
            return new Sprite { name = name, bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0)) };
        }
    }


    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public float characterSize = 1f;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public bool orthographic = true;
        public Color backgroundColor;
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in Engine.LiveComponents())
                    if (c is Camera cam && cam.enabled && cam.gameObject.activeInHierarchy && cam.gameObject.tag == "MainCamera") return cam;
                return null;
            }
        }
    }

    /// <summary>A blank audio clip: only its name and length.</summary>
    public class AudioClip : Object
    {
        public float length = 1f;
        public static AudioClip Create(string name, float length = 1f) { return new AudioClip { name = name, length = length }; }
    }

    /// <summary>There is no sound device: the source keeps what it was told (playing, clip, volume) and counts its plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop, playOnAwake;
        public float volume = 1f, pitch = 1f;
        bool playing;
        float startedAt;
        public int PlayCount;
        public bool isPlaying { get { return playing && (loop || clip == null || Time.unscaledTime - startedAt < clip.length); } }
        public void Play() { playing = true; startedAt = Time.unscaledTime; PlayCount++; }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
        public void PlayOneShot(AudioClip c, float volumeScale) { PlayCount++; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        /// <summary>
        /// In this stub, UnPause leaves startedAt unchanged, so the paused time counts toward the
        /// clip's length in isPlaying. Unity resumes the clip where it stopped.
        /// </summary>
        public void UnPause() { playing = true; }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>A curve evaluated by straight lines between its keys.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) { return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1)); }
        /// <summary>
        /// This stub gives a straight line here, and Evaluate interpolates linearly everywhere.
        /// Unity's EaseInOut has flat tangents at both ends, and Unity evaluates curves through the
        /// keys' tangents.
        /// </summary>
        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) { return Linear(t0, v0, t1, v1); }
        public int length { get { return keys == null ? 0 : keys.Length; } }
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    var a = keys[i - 1]; var b = keys[i];
                    float span = b.time - a.time;
                    return span <= 0 ? b.value : Mathf.LerpUnclamped(a.value, b.value, (time - a.time) / span);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
