// Stand-in for the engine's UI package (UnityEngine.UI): the components that the colouring book's
// scene holds. They keep their values; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f);

        public RectTransform rectTransform => transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    /// <summary>Raises onValueChanged when isOn changes, as the engine does.</summary>
    public class Toggle : Behaviour
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>Raises onValueChanged when value changes, as the engine does.</summary>
    public class Slider : Behaviour
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition;
    }

    /// <summary>
    /// While enabled, it sizes the rect to the largest rect of its aspectRatio that fits in the parent's
    /// rect, centred in it: when it is enabled and when the ratio changes.
    /// </summary>
    public class AspectRatioFitter : Behaviour
    {
        float ratio = 1f;

        public float aspectRatio
        {
            get => ratio;
            set
            {
                ratio = value;
                if (enabled) OnEnabled();
            }
        }

        internal override void OnEnabled()
        {
            Rect parent = ((RectTransform)transform.parent).rect;
            float width = parent.width, height = parent.width / ratio;
            if (height > parent.height)
            {
                height = parent.height;
                width = height * ratio;
            }
            RectTransform rt = transform;
            rt.rect = new Rect(-width * rt.pivot.x, -height * rt.pivot.y, width, height);
            rt.anchoredPosition = Vector2.zero;
        }
    }

    public class GridLayoutGroup : Behaviour
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        public Vector2 spacing;
        public Vector2 cellSize;
        public Constraint constraint;
        public int constraintCount;
    }
}
