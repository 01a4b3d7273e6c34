// Stands in for Unity's UI (Button, Text, Image, Outline, mesh effects), UnityEvent and the EventSystem. Nothing is
// laid out or drawn: graphics keep their values, a Button's onClick runs when the host clicks it, a VertexHelper is
// the vertex list a mesh effect changes, and the pointer is over UI while the host's click presses a button.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            foreach (var call in calls.ToArray())
                call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        public bool IsPointerOverGameObject() => Input.overUI;
        public bool IsPointerOverGameObject(int pointerId) => Input.overUI;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;
        public void SetVerticesDirty() { }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class TextGenerator
    {
        internal Text text;
        // No layout is done: the text's own size, capped at its best-fit maximum.
        public int fontSizeUsedForBestFit => System.Math.Min(text.fontSize, text.resizeTextMaxSize);
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public Font font;
        public FontStyle fontStyle;
        public float lineSpacing = 1;
        public bool resizeTextForBestFit;
        public int resizeTextMaxSize = 40;
        public TextGenerator cachedTextGenerator => new TextGenerator { text = this };
    }

    public class Button : UIBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();
        public void AddVert(UIVertex v) => vertices.Add(v);
        public void GetUIVertexStream(List<UIVertex> stream) => stream.AddRange(vertices);
        public void AddUIVertexTriangleStream(List<UIVertex> stream) => vertices.AddRange(stream);
        public void Clear() => vertices.Clear();
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        protected Graphic graphic => GetComponent<Graphic>();
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Outline : BaseMeshEffect
    {
        public Color effectColor;
        public override void ModifyMesh(VertexHelper vh) { }
    }
}
