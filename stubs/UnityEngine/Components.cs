// Stand-in for the Unity engine: camera, renderers, colliders and physics rays, animation, particles, audio and assets; they keep what was set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }

    /// <summary>Orthographic, looking along +z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect => (float)Screen.width / Screen.height;
        public int pixelHeight => Screen.height;
        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.s_Objects.ToArray())
                {
                    if (go.m_Tag != "MainCamera" || !EngineHost.IsLive(go)) continue;
                    foreach (Component c in go.m_Components) if (c is Camera cam && cam.m_EnabledLive) return cam;
                }
                return null;
            }
        }
        /// <summary>z of the point is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * w, c.y + (p.y / Screen.height * 2f - 1f) * h, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(((p.x - c.x) / w + 1f) / 2f * Screen.width, ((p.y - c.y) / h + 1f) / 2f * Screen.height, p.z - c.z);
        }
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class Collider : Component { public bool enabled = true; }
    /// <summary>Axis aligned, centred on its object; size is scaled by the lossy scale.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }
    /// <summary>A unit square in x and y, scaled by the lossy scale, at its object's z; only the pointer's mouse messages see it.</summary>
    public class BoxCollider2D : Behaviour { }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }
    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Collider collider => m_Collider;
        public Transform transform => m_Collider == null ? null : m_Collider.transform;
    }

    /// <summary>Rays against the enabled BoxColliders of active scene objects (3D only, as in Unity), nearest first.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Component c = EngineHost.RayTest(ray, maxDistance, false, out _);
            if (c == null) return false;
            hitInfo = new RaycastHit { m_Collider = (Collider)c };
            return true;
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Raycast(new Ray(start, end - start), out hitInfo, Vector3.Distance(start, end));
        }
    }

    public struct AnimatorStateInfo { }

    /// <summary>Keeps its parameters; triggers stay set until reset, and every fired trigger is listed.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        internal Dictionary<string, object> m_Params = new Dictionary<string, object>();
        /// <summary>Host side: every trigger set, in order.</summary>
        public List<string> Triggers = new List<string>();

        public bool IsTriggerSet(string name) => m_Params.TryGetValue(name, out object v) && v is bool b && b && Triggers.Contains(name);
        public void SetTrigger(string name) { m_Params[name] = true; Triggers.Add(name); }
        public void SetBool(string name, bool value) => m_Params[name] = value;
        public bool GetBool(string name) => m_Params.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) => m_Params[name] = value;
        public float GetFloat(string name) => m_Params.TryGetValue(name, out object v) && v is float f ? f : 0f;
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class AnimationState
    {
        public float speed = 1f;
    }
    public class Animation : Behaviour
    {
        internal Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        public AnimationState this[string name]
        {
            get
            {
                if (!m_States.TryGetValue(name, out AnimationState s)) m_States[name] = s = new AnimationState();
                return s;
            }
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>Host side: particles emitted so far.</summary>
        public int EmittedCount;
        public void Emit(int count) => EmittedCount += count;
    }

    /// <summary>Plays nothing; keeps its state and the clips asked for.</summary>
    public class AudioSource : Behaviour
    {
        private bool m_Playing, m_Paused;
        /// <summary>Host side: every clip played with PlayOneShot, in order.</summary>
        public List<AudioClip> PlayedClips = new List<AudioClip>();

        public bool isPlaying => m_Playing;
        public void Play() { m_Playing = true; m_Paused = false; }
        public void Stop() { m_Playing = false; m_Paused = false; }
        public void Pause() { if (m_Playing) { m_Playing = false; m_Paused = true; } }
        public void UnPause() { if (m_Paused) { m_Playing = true; m_Paused = false; } }
        public void PlayOneShot(AudioClip clip) => PlayedClips.Add(clip);
        private void OnDisable() { m_Playing = false; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { m_Values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => m_Values.TryGetValue(name, out value);
    }
}
