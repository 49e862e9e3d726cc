/*
 * Stand-in for the game engine's camera, renderers, animation and audio (UnityEngine). Nothing is
 * drawn or heard: the orthographic camera converts between world and viewport points, a renderer's
 * bounds have a size the host sets, and renderers, animators and audio sources keep what the game
 * sets or plays.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;
        public Color backgroundColor;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>
        /// This stub always projects orthographically and ignores rotation, here and in
        /// ViewportToWorldPoint. Unity instead follows the camera's projection setting and
        /// rotation.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3((p.x - c.x + w) / (2 * w), (p.y - c.y + h) / (2 * h), p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(c.x - w + v.x * 2 * w, c.y - h + v.y * 2 * h, c.z + v.z);
        }
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component
    {
        Material _material;
        public bool enabled = true;
        public Vector3 size = new Vector3(1, 1, 0);
        public string sortingLayerName = "Default";
        public int sortingOrder;

        /// <summary>
        /// This stub sizes the bounds from the host's size field, unlike Unity, which derives
        /// renderer bounds from what is drawn, scaled and rotated.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, size);
        public Material material { get => _material ?? (_material = new Material()); set => _material = value; }

        internal override void OnCloned() => _material = _material == null ? null : new Material { color = _material.color };
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class TrailRenderer : Renderer
    {
    }

    public class Sprite : Object
    {
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public struct SortingLayer
    {
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public readonly List<string> triggers = new List<string>();
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        public string state;

        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetLayerWeight(int layer, float weight) => layerWeights[layer] = weight;
        public void Play(string stateName) => state = stateName;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) played.Add(clip);
        }
    }
}
