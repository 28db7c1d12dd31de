// Stand-in for TMPro.TMP_InputField: the shared input field stand-in (UnityEngine.UI.InputFieldStandIn) with a TextMeshPro text, and the onSelect, onDeselect and onSubmit events (TextMeshPro stand-in, not the package's code).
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

        [SerializeField] private SubmitEvent m_OnSubmit = new SubmitEvent();
        [SerializeField] private SelectionEvent m_OnSelect = new SelectionEvent();
        [SerializeField] private SelectionEvent m_OnDeselect = new SelectionEvent();

        public SubmitEvent onSubmit { get => m_OnSubmit; set => m_OnSubmit = value; }
        public SelectionEvent onSelect { get => m_OnSelect; set => m_OnSelect = value; }
        public SelectionEvent onDeselect { get => m_OnDeselect; set => m_OnDeselect = value; }
        public int stringPosition { get => caretPosition; set => caretPosition = value; }

        protected override void Show(TMP_Text textComponent, string text) => textComponent.text = text;

        public void DeactivateInputField(bool clearSelection) => DeactivateInputField();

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

        public override void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            m_OnSubmit.Invoke(m_Text);
        }
    }
}
