// Stand-in for UnityEngine.CanvasRenderer: keeps the colour and alpha a UI graphic is drawn with (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        private Color color = Color.white;
        public void SetColor(Color color) => this.color = color;
        public Color GetColor() => color;
        public void SetAlpha(float alpha) => color.a = alpha;
        public float GetAlpha() => color.a;
    }
}
