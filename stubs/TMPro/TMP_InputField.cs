// Stand-in for TMPro.TMP_InputField: the shared input field stand-in (UnityEngine.UI.InputFieldStandIn) with a TextMeshPro text, and its select and deselect events (TextMeshPro stand-in, not the package's code).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : InputFieldStandIn<TMP_Text>
    {
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

        [SerializeField] private SelectionEvent m_OnSelect = new SelectionEvent();
        [SerializeField] private SelectionEvent m_OnDeselect = new SelectionEvent();

        protected override void Show(TMP_Text textComponent, string text) => textComponent.text = text;

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            m_OnSelect.Invoke(m_Text);
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            base.OnDeselect(eventData);
            m_OnDeselect.Invoke(m_Text);
        }
    }
}
