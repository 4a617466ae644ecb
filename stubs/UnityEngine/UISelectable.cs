// Stands in for Unity UI selectables (Selectable, Button, Scrollbar, Navigation, ColorBlock): they keep their
// state; Button.onClick is a UnityEvent that the host invokes for a click.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
        public Color disabledColor;

        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = Color.white,
                    highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
                    disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f)
                };
            }
        }
    }

    [Serializable]
    public struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }

        public Mode mode;
        public Selectable selectOnLeft;
        public Selectable selectOnRight;
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };
        public bool interactable = true;

        public Selectable FindSelectableOnLeft()
        {
            if (navigation.mode == Navigation.Mode.Explicit)
                return navigation.selectOnLeft;
            return FindNearest(Vector3.left);
        }

        public Selectable FindSelectableOnRight()
        {
            if (navigation.mode == Navigation.Mode.Explicit)
                return navigation.selectOnRight;
            return FindNearest(Vector3.right);
        }

        // Automatic/Horizontal navigation: the closest other active, interactable Selectable on that side.
        private Selectable FindNearest(Vector3 dir)
        {
            if (navigation.mode != Navigation.Mode.Automatic && navigation.mode != Navigation.Mode.Horizontal)
                return null;
            // Here the nearest candidate by straight distance wins, while Unity measures from the
            // rect edges and scores each candidate by its alignment with the direction over its
            // squared distance, so a nearer candidate that lies more to the diagonal can lose.
            Selectable best = null;
            float bestDist = float.MaxValue;
            foreach (Selectable s in FindObjectsOfType<Selectable>())
            {
                if (s == this || !s.isActiveAndEnabled || !s.interactable || s.navigation.mode == Navigation.Mode.None)
                    continue;
                Vector3 d = s.transform.position - transform.position;
                if (Vector3.Dot(d, dir) <= 0f)
                    continue;
                if (d.sqrMagnitude < bestDist)
                {
                    bestDist = d.sqrMagnitude;
                    best = s;
                }
            }
            return best;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] private float m_Value;
        [SerializeField] private float m_Size = 0.2f;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }

        public float size
        {
            get { return m_Size; }
            set { m_Size = Mathf.Clamp01(value); }
        }
    }
}
