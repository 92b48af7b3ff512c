// Stand-in for the Unity engine's rendering types (Camera, Canvas, CanvasGroup, CanvasRenderer,
// renderers, materials, shaders, textures, sprites, fonts, lights, lightmaps, immediate GUI and
// gizmos). Nothing is drawn: each keeps the values the game sets and reads back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public bool orthographic;

        /// <summary>The first enabled camera tagged MainCamera, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // The camera rendering at the moment; with no drawing this is the main camera.
        public static Camera current { get { return main; } }

        // Half the view's height and width at distance 1 (perspective) or in all (orthographic).
        private float HalfHeight { get { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        private float HalfWidth { get { return HalfHeight * Screen.width / Screen.height; } }

        /// <summary>A ray from the camera through a screen pixel.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 v = new Vector3((position.x / Screen.width * 2f - 1f) * HalfWidth, (position.y / Screen.height * 2f - 1f) * HalfHeight, 1f);
            if (orthographic)
            {
                return new Ray(transform.position + transform.rotation * new Vector3(v.x, v.y, 0f), transform.forward);
            }
            return new Ray(transform.position, transform.rotation * v);
        }

        /// <summary>Viewport position (0..1 across the view) of a world point; z is its depth in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float depth = orthographic ? 1f : p.z;
            return new Vector3(p.x / depth / HalfWidth * 0.5f + 0.5f, p.y / depth / HalfHeight * 0.5f + 0.5f, p.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class CanvasRenderer : Component
    {
        private float alpha = 1f;

        public void SetAlpha(float alpha) { this.alpha = alpha; }

        public float GetAlpha() { return alpha; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public bool isVisible => gameObject.seen;
        public Material sharedMaterial;
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);

        // Like the engine's default material: a renderer always has one; a blank one if none was set.
        public Material material
        {
            get { return sharedMaterial ?? (sharedMaterial = new Material((Shader)null)); }
            set { sharedMaterial = value; }
        }

        public Material[] materials { get { return new[] { material }; } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];

        public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }

        public void SetPositions(Vector3[] positions) { System.Array.Copy(positions, this.positions, Mathf.Min(positions.Length, this.positions.Length)); }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
        private Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Shader shader) { this.shader = shader; }

        public float GetFloat(string name)
        {
            float value;
            floats.TryGetValue(name, out value);
            return value;
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
    }

    public class Shader : Object
    {
        /// <summary>Every name is found: returns a shader carrying that name.</summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object { }

    public class Font : Object { }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class LightmapData
    {
        public Texture2D lightmapFar;
        public Texture2D lightmapNear;
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>The labels drawn in the last frame's OnGUI.</summary>
        public static readonly List<string> labels = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }

        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
