// Stand-in for Unity's media and rendering components (Animator, ParticleSystem, AudioSource,
// AudioClip, Sprite, Material, MeshRenderer, Camera): they keep what the game sets; nothing is
// drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private string state = "";
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void Play(string stateName) { state = stateName; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }
    }

    public struct AnimatorStateInfo
    {
        private readonly string state;

        internal AnimatorStateInfo(string state) { this.state = state; }

        /// <summary>A state without a clip lasts one second, as in Unity.</summary>
        public float length { get { return 1f; } }
        public bool IsName(string name) { return state == name; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() { isPlaying = true; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying;
        /// <summary>The clips played, in order (nothing is heard; a test reads them).</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        /// <summary>A disabled source plays nothing, as in Unity.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (enabled && gameObject.activeInHierarchy) { played.Add(clip); }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.length = (float)lengthSamples / frequency;
            return clip;
        }
    }

    public class Sprite : Object { }

    public class Material : Object { }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera of the scene.</summary>
        public static Camera main { get { return Engine.FindLive<Camera>(); } }

        /// <summary>Top-down view: the ray starts at the camera and points down through the pointer.</summary>
        public Ray ScreenPointToRay(Vector3 pos) { return new Ray(transform.position, new Vector3(0f, -1f, 0f)); }

        /// <summary>Screen position of a world point seen from above (no projection is drawn).</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) { return new Vector3(position.x - transform.position.x, position.z - transform.position.z, transform.position.y - position.y); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>Hits the object under the pointer (the one a click went to), nothing else.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            if (Engine.pointerTarget == null || !Engine.pointerTarget.activeInHierarchy) { return false; }
            hit.transform = Engine.pointerTarget.transform;
            return true;
        }
    }
}
