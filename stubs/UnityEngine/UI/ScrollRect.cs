// Stand-in for UnityEngine.UI.ScrollRect: the scroll position is kept (and moves the content and the scrollbars) (engine stand-in, not the engine's code).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private Scrollbar m_HorizontalScrollbar;
        [SerializeField] private Scrollbar m_VerticalScrollbar;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        [SerializeField] private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

        public RectTransform content { get => m_Content; set => m_Content = value; }

        public Vector2 normalizedPosition
        {
            get => m_NormalizedPosition;
            set
            {
                if (m_NormalizedPosition == value) return;
                var old = m_NormalizedPosition;
                m_NormalizedPosition = value;
                MoveContent(old);
                if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.SetValueWithoutNotify(value.x);
                if (m_VerticalScrollbar != null) m_VerticalScrollbar.SetValueWithoutNotify(value.y);
                // Here the event fires inside the setter. Unity's ScrollRect raises onValueChanged
                // from its LateUpdate instead.
                m_OnValueChanged.Invoke(value);
            }
        }

        private RectTransform ViewRect => m_Viewport != null ? m_Viewport : transform as RectTransform;

        /// <summary>Shifts the content by the part of its overflow past the view that the position change covers.</summary>
        private void MoveContent(Vector2 old)
        {
            if (m_Content == null || ViewRect == null) return;
            var overflow = m_Content.rect.size - ViewRect.rect.size;
            var delta = m_NormalizedPosition - old;
            var p = m_Content.anchoredPosition;
            if (overflow.x > 0f) p.x -= delta.x * overflow.x;
            if (overflow.y > 0f) p.y -= delta.y * overflow.y;
            m_Content.anchoredPosition = p;
        }
    }
}
