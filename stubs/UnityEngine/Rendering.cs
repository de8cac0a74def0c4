// Stand-in for UnityEngine's rendering types (Shader, Material, Font, Sprite, textures, Graphics, Camera, Canvas, renderers): plain holders, nothing is drawn.
namespace UnityEngine
{
    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear,
    }

    public enum TextureFormat
    {
    }

    public enum RenderTextureFormat
    {
        ARGB32,
        Default,
    }

    public class Shader : Object
    {
        public bool isSupported = true;

        // No shaders are built in: null.
        public static Shader Find(string name) { return null; }
    }

    public class Material : Object
    {
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }

        public void SetFloat(string name, float value) { }
    }

    public class Font : Object
    {
    }

    public class Sprite : Object
    {
        public Rect rect;
        public Rect textureRect;
    }

    public class Texture : Object
    {
        public int width;
        public int height;
        public FilterMode filterMode;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; }

        // Nothing is drawn, so there are no pixels to read or upload.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public RenderTextureFormat format;

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            return new RenderTexture { width = width, height = height, format = format };
        }

        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        // Each enabled camera of an active object renders a screen-sized image and hands it to
        // OnRenderImage of the enabled behaviours on its object, the destination being the screen
        // (null).
        internal static void RenderAll()
        {
            foreach (GameObject go in EngineHost.objects.ToArray())
            {
                Camera camera = go.GetComponent<Camera>();
                if (camera != null && camera.enabled && go.activeInHierarchy)
                {
                    var source = new RenderTexture { width = Screen.width, height = Screen.height };
                    foreach (Component c in go.components.ToArray())
                    {
                        MonoBehaviour b = c as MonoBehaviour;
                        if (b != null && b.enabled)
                        {
                            EngineHost.Send(b, "OnRenderImage", source, null);
                        }
                    }
                }
            }
        }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
        public Camera worldCamera;
    }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }
}
