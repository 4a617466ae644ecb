// Stands in for Unity UI graphics (Graphic, MaskableGraphic, Text, Image, RawImage, CanvasRenderer): they keep
// their state; CrossFadeAlpha/CrossFadeColor move the CanvasRenderer's colour to the target over the duration.
namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout, Layout, PostLayout, PreRender, LatePreRender, MaxUpdateValue }

    public class CanvasRenderer : Component
    {
        internal Color color = Color.white;

        public float GetAlpha() { return color.a; }
        public void SetAlpha(float alpha) { color.a = alpha; }
    }

    public abstract class Graphic : EventSystems.UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;
        public bool raycastTarget = true;

        private CanvasRenderer m_CanvasRenderer;
        private bool fading;
        private Color fadeFrom, fadeTo;
        private float fadeDuration, fadeElapsed;
        private bool fadeUnscaled, fadeRGB, fadeAlpha;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (m_CanvasRenderer == null)
                {
                    m_CanvasRenderer = GetComponent<CanvasRenderer>();
                    if (m_CanvasRenderer == null)
                        m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
                }
                return m_CanvasRenderer;
            }
        }

        /// <summary>
        /// Rebuild does nothing in this stub, while Unity rebuilds the graphic's geometry and
        /// material for the canvas.
        /// </summary>
        public virtual void Rebuild(CanvasUpdate update)
        {
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            StartFade(new Color(0f, 0f, 0f, alpha), duration, ignoreTimeScale, false, true);
        }

        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            StartFade(targetColor, duration, ignoreTimeScale, true, useAlpha);
        }

        private void StartFade(Color target, float duration, bool unscaled, bool rgb, bool alpha)
        {
            fadeFrom = canvasRenderer.color;
            fadeTo = target;
            fadeDuration = duration;
            fadeElapsed = 0f;
            fadeUnscaled = unscaled;
            fadeRGB = rgb;
            fadeAlpha = alpha;
            fading = true;
            if (duration <= 0f || !gameObject.activeInHierarchy)
                ApplyFade(1f);
        }

        private void ApplyFade(float t)
        {
            Color c = Color.Lerp(fadeFrom, fadeTo, t);
            Color now = canvasRenderer.color;
            if (fadeRGB) { now.r = c.r; now.g = c.g; now.b = c.b; }
            if (fadeAlpha) now.a = c.a;
            canvasRenderer.color = now;
            if (t >= 1f)
                fading = false;
        }

        internal override void EngineUpdate()
        {
            if (!fading)
                return;
            fadeElapsed += fadeUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            ApplyFade(Mathf.Clamp01(fadeElapsed / fadeDuration));
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }
    }
}
