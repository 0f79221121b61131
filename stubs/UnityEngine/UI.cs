// Stand-in for the engine's UI module (UnityEngine.UI); not the real engine. Plain: graphics keep colour, text,
// sprite and fill state and report it; nothing is drawn. CrossFadeAlpha fades the canvas-renderer alpha over frames.
using System;

namespace UnityEngine.UI
{
    // The alpha the engine's canvas renderer multiplies into the graphic (what CrossFadeAlpha changes).
    public sealed class CanvasRenderer
    {
        readonly Graphic owner;
        internal CanvasRenderer(Graphic owner) { this.owner = owner; }
        public float GetAlpha() { return owner.alpha; }
        public void SetAlpha(float alpha) { owner.alpha = alpha; owner.fadeLeft = 0f; }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        internal float alpha = 1f, fadeTo = 1f, fadeLeft;
        internal bool fadeUnscaled;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public CanvasRenderer canvasRenderer { get { return new CanvasRenderer(this); } }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeTo = alpha;
            fadeLeft = duration;
            fadeUnscaled = ignoreTimeScale;
            if (duration <= 0f) this.alpha = alpha;
        }

        internal override void OnEngineFrame()
        {
            if (fadeLeft <= 0f) return;
            float dt = fadeUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            alpha = dt >= fadeLeft ? fadeTo : alpha + (fadeTo - alpha) * dt / fadeLeft;
            fadeLeft = Math.Max(0f, fadeLeft - dt);
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        float fill = 1f;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }
}
