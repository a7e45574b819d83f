// Stand-in for the Unity engine (not the engine): UI values and GUI textures, with nothing drawn.
namespace UnityEngine
{
    public class Texture : Object { }

    public sealed class Texture2D : Texture
    {
        readonly Color[] pixels;
        readonly int width;
        public Texture2D(int width, int height) { this.width = width; pixels = new Color[width * height]; }
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        /// <summary>
        /// This does nothing, whereas Unity uploads the set pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public sealed class Material : Object { }

    public sealed class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        float fill = 1f;
        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount { get { return fill; } set { fill = System.Math.Clamp(value, 0f, 1f); } }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }
}
