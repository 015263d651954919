// Stand-in for the Unity engine: cameras with their viewport and screen conversions, and the
// renderer values the game's scripts set. Nothing is drawn; the host prints these values.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Host: half the view's height, in world units.</summary>
        public float orthographicSize { get; set; } = 5f;

        /// <summary>Host: width over height.</summary>
        public float aspect { get; set; } = 16f / 9f;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => Engine.SceneObjects().Where(o => o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        // Orthographic, unrotated: (0, 0) is the view's bottom left, (1, 1) its top right.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - 0.5f) * 2f * orthographicSize * aspect,
                centre.y + (position.y - 0.5f) * 2f * orthographicSize, centre.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(((position.x - centre.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((position.y - centre.y) / (2f * orthographicSize) + 0.5f) * Screen.height, position.z - centre.z);
        }
    }

    public class Material
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Color color { get => colors.TryGetValue("_Color", out Color c) ? c : Color.white; set => colors["_Color"] = value; }

        public void SetColor(string name, Color value) { colors[name] = value; }

        internal Material Copy()
        {
            var copy = new Material();
            foreach (var pair in colors) copy.colors[pair.Key] = pair.Value;
            return copy;
        }
    }

    public class Renderer : Component
    {
        Material own;

        public bool enabled { get; set; } = true;

        /// <summary>This renderer's own material, made on first use.</summary>
        public Material material { get => own ??= new Material(); set => own = value; }

        internal Material ownMaterial => own;

        internal override Component CloneState()
        {
            var copy = (Renderer)base.CloneState();
            copy.own = own?.Copy();
            return copy;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }

        /// <summary>The colour on screen: the sprite's, tinted by its material's.</summary>
        public Color ShownColor => ownMaterial == null ? color : Color.Multiply(color, ownMaterial.color);
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float time { get; set; } = 5f;
    }

    public class AnimationClip
    {
        public float length { get; set; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public class Animator : Behaviour
    {
        /// <summary>Host: the clip playing on layer 0.</summary>
        public AnimationClip clip { get; set; }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip } };
    }
}
