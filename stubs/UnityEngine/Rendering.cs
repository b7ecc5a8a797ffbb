// Stand-in for Unity's rendering, audio, particle and UI types (UnityEngine.UI, UnityEngine.EventSystems):
// they keep the values the scripts set on them and render or play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        /// <summary>
        /// This is a plain field kept apart from the colors table, so SetColor("_Color", c) leaves
        /// it unchanged and GetColor("_Color") ignores it. Unity's Material.color reads and writes
        /// the _Color property.
        /// </summary>
        public Color color = Color.white;
        public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.white;
        public void SetColor(string property, Color c) => colors[property] = c;
        public void SetTexture(string property, Texture t) => textures[property] = t;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
        internal override Component CloneComponent()
        {
            var r = (Renderer)base.CloneComponent();
            r.material = new Material { color = material.color };
            return r;
        }
    }
    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        public float widthMultiplier = 1f;
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f;
        public int maxParticles = 1000;
        public bool loop = true;
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }
    public class Text : Graphic
    {
        public string text = "";
    }
    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1f;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }
    public class Button : Behaviour { }
    public class GraphicRaycaster : Behaviour { }
}

namespace UnityEngine.AI
{
    /// <summary>Main.cs imports this namespace and uses none of its types.</summary>
    internal static class Namespace { }
}
