// Stands in for the Unity engine (not rebuilt): nothing is drawn. Cameras, renderers, text and
// animators keep the values the scripts set; a camera turns screen points into rays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The camera tagged "MainCamera".</summary>
        public static Camera main => Array.Find(FindObjectsOfType<Camera>(), c => c.tag == "MainCamera");

        /// <summary>A perspective ray from the camera through a screen point, from fieldOfView and the screen's size.</summary>
        public Ray ScreenPointToRay(Vector3 point)
        {
            float half = (float)Math.Tan(fieldOfView * Math.PI / 360);
            float x = (point.x / Screen.width * 2 - 1) * half * Screen.width / Screen.height, y = (point.y / Screen.height * 2 - 1) * half;
            Vector3 f = transform.forward, r = transform.right;
            var up = new Vector3(f.y * r.z - f.z * r.y, f.z * r.x - f.x * r.z, f.x * r.y - f.y * r.x);
            return new Ray(transform.position, f + r * x + up * y);
        }
    }

    public class Material : Object
    {
        public Color color;
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
        /// <summary>
        /// Always true here; in Unity it is true only while some camera sees the renderer.
        /// </summary>
        public bool isVisible => true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color;
    }

    public class Canvas : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        /// <summary>
        /// Stays true until set again, where Unity resets a trigger once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
        /// <summary>
        /// Stores nothing, where Unity keeps the pixel for Apply to upload.
        /// </summary>
        public void SetPixel(int x, int y, Color color) { }
        public void Apply() { }
    }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUISkin
    {
        public GUIStyle box = new GUIStyle();
    }

    public class GUIContent
    {
        public static readonly GUIContent none = new GUIContent();
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static void Box(Rect position, GUIContent content) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
