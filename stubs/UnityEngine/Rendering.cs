// Stand-in for Unity's rendering and UI (Unity is a whole engine and is not rebuilt here): nothing is drawn;
// renderers, the camera's screen mapping, gizmos and the UI components keep the state the scripts set.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    /// <summary>Orthographic: the screen's height shows 2 x orthographicSize world units around the camera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5, farClipPlane = 1000;

        public static Camera main => FindObjectOfType<Camera>();

        private float PixelsPerUnit => Screen.height / (2 * orthographicSize);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) / PixelsPerUnit, c.y + (p.y - Screen.height / 2f) / PixelsPerUnit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) * PixelsPerUnit + Screen.width / 2f, (w.y - c.y) * PixelsPerUnit + Screen.height / 2f, w.z - c.z);
        }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public bool interactable = true;
    }

    /// <summary>Draws nothing: keeps each shape it is asked to draw, in world space.</summary>
    public static class Gizmos
    {
        public class Shape
        {
            public string kind;
            public Vector3 from, to;
            public float radius;
            public Color color;
        }

        public static readonly List<Shape> Drawn = new List<Shape>();
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color color = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) =>
            Drawn.Add(new Shape { kind = "line", from = matrix.MultiplyPoint(from), to = matrix.MultiplyPoint(to), color = color });

        public static void DrawSphere(Vector3 center, float radius) =>
            Drawn.Add(new Shape { kind = "sphere", from = matrix.MultiplyPoint(center), to = matrix.MultiplyPoint(center), radius = radius, color = color });
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        /// <summary>No layout in the stand-in: the image keeps its size.</summary>
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        /// <summary>As in Unity: a CanvasGroup above that is not interactable blocks it.</summary>
        public bool IsInteractable()
        {
            if (!interactable || !enabled) return false;
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<CanvasGroup>() is CanvasGroup g && !g.interactable) return false;
            return true;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
