// Stand-in for UnityEngine.UI: graphics keep their text, sprite, colour and fill; Slider, ScrollRect and
// the mesh-effect types hold their values. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;

        public void SetNativeSize() { }
    }

    public class Slider : Selectable
    {
        public float value { get; set; }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }
        public Vector2 normalizedPosition { get; set; }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
    }

    /// <summary>The vertices of a graphic's mesh; a text has none here, since nothing is laid out.</summary>
    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();

        public int currentVertCount => vertices.Count;
        public int currentIndexCount => vertices.Count / 4 * 6;
        public void GetUIVertexStream(List<UIVertex> stream) => stream.AddRange(vertices);
        public void SetUIVertex(UIVertex vertex, int i) => vertices[i] = vertex;
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public bool IsActive() => isActiveAndEnabled;

        public abstract void ModifyMesh(VertexHelper vh);
    }
}

namespace UnityEngine
{
    /// <summary>The transform of a UI object (and of every placeholder here): a rectangle around its pivot.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point, taken as the canvas plane centred on the screen, in the rectangle's local space.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f, 0f));
            return true;
        }
    }

    public class Canvas : Behaviour { }
}
