// Stands in for Unity: camera, sprites, UI, particles and audio. Nothing is drawn or heard; art
// and sounds are blank placeholders with a size or a length.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor;

        /// <summary>
        /// The first live camera is taken, without the check of the MainCamera tag that Unity
        /// makes.
        /// </summary>
        public static Camera main => Engine.Live<Camera>().FirstOrDefault();
        public float aspect => (float)Screen.width / Screen.height;
        internal Bounds view => new Bounds(transform.position, new Vector3(2 * orthographicSize * aspect, 2 * orthographicSize));

        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            view.min + new Vector3(p.x / Screen.width * view.size.x, p.y / Screen.height * view.size.y, p.z);

        public Vector3 WorldToScreenPoint(Vector3 p) =>
            new Vector3((p.x - view.min.x) / view.size.x * Screen.width, (p.y - view.min.y) / view.size.y * Screen.height, p.z - transform.position.z);
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    /** A blank placeholder with a size in units */
    public class Sprite : Object
    {
        public Bounds bounds;
        public Rect rect;
        /// <summary>
        /// Unity makes sprites only through Sprite.Create; here the size is given in units, and
        /// rect counts 100 pixels to a unit.
        /// </summary>
        public Sprite(float width, float height)
        {
            bounds = new Bounds(new Vector3(0, 0), new Vector3(width, height));
            rect = new Rect(0, 0, width * 100, height * 100);
        }
    }

    public class Renderer : Component
    {
        public virtual Bounds bounds => new Bounds(transform.position, new Vector3(0, 0));
        /// <summary>
        /// This is worked out from the bounds against the main camera's view, while Unity reports
        /// whether any camera drew the renderer.
        /// </summary>
        public bool isVisible => Camera.main != null && bounds.Intersects(Camera.main.view);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
        public int sortingOrder;

        public override Bounds bounds => sprite == null ? base.bounds :
            new Bounds(transform.position, new Vector3(sprite.bounds.size.x * transform.localScale.x, sprite.bounds.size.y * transform.localScale.y));
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class WindZone : Component
    {
        public float windMain;
    }

    /** A silent placeholder with a length in seconds */
    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float time;
        public bool isPlaying { get; private set; }

        public void Play() { time = 0; isPlaying = true; }
        public void Stop() { isPlaying = false; }

        /** At the clip's end it loops or stops */
        internal void Advance(float dt)
        {
            if (!isPlaying) return;
            time += dt;
            if (time < clip.length) return;
            if (loop) time -= clip.length; else Stop();
        }
    }

    public enum TextAnchor { UpperLeft, UpperCenter }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text;
        public int fontSize;
        public TextAnchor alignment;
    }
}
