// Stand-in for the Unity engine's built-in components and assets (Camera, Canvas, renderers,
// sprites, audio, Animator, 2D box colliders): they keep their state and play nothing; an
// Animator has no controller and plays one clip whose length and end event the scene gives.
namespace UnityEngine {
    public class Camera : Behaviour {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main {
            get => System.Linq.Enumerable.FirstOrDefault(Engine.behaviours, b => b is Camera && b.gameObject.activeInHierarchy && b.gameObject.tag == "MainCamera") as Camera;
        }
    }

    public class Canvas : Behaviour {
        public Camera worldCamera;
    }

    public class Material {
        public Color color = Color.white;
    }

    public class Renderer : Component {
        public Material material = new Material();
    }

    /// <summary>A blank placeholder with a size in world units.</summary>
    public class Sprite : Object {
        public Bounds bounds;
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
        public Bounds bounds => sprite == null ? new Bounds() : sprite.bounds;
    }

    public class AudioClip : Object {
    }

    /// <summary>Plays nothing; a clip plays from Play until another is played.</summary>
    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
    }

    public struct AnimatorStateInfo {
        /// <summary>No controller, so no state has a tag.</summary>
        public bool IsTag(string tag) => false;
    }

    public class Animator : Behaviour {
        /// <summary>Set by the scene: the clip's length and the method its end event calls.</summary>
        public float clipLength;
        public string endEvent;
        readonly System.Collections.Generic.Dictionary<string, bool> bools = new System.Collections.Generic.Dictionary<string, bool>();
        float played = -1;

        /// <summary>Turning it on plays the clip from its start.</summary>
        public override bool enabled {
            get => base.enabled;
            set { if (value && !base.enabled) played = 0; base.enabled = value; }
        }

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        /// <summary>A new value moves to another state, which plays the clip from its start.</summary>
        public void SetBool(string name, bool value) {
            if (GetBool(name) != value) played = 0;
            bools[name] = value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo();

        internal void Advance() {
            if (played < 0) return;
            played += Time.deltaTime;
            if (played < clipLength) return;
            played = -1;
            if (endEvent != null) gameObject.SendMessage(endEvent);
        }
    }

    public class Collider2D : Behaviour {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D {
        public Vector3 size = new Vector3(1, 1);

        internal bool Overlaps(BoxCollider2D box) {
            Vector3 a = transform.position, b = box.transform.position;
            return Mathf.Abs(a.x - b.x) * 2 < size.x + box.size.x && Mathf.Abs(a.y - b.y) * 2 < size.y + box.size.y;
        }
    }
}
