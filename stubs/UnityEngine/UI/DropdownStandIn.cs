// The part that the stand-ins of UnityEngine.UI.Dropdown and TMPro.TMP_Dropdown share: options, value (kept within the options) with onValueChanged, and the caption (of the text type TText) showing the chosen option are real; no list is drawn (engine stand-in, not the engine's code).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class DropdownStandIn<TText> : Selectable, IPointerClickHandler, ISubmitHandler where TText : Graphic
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;
            [SerializeField] private Sprite m_Image;
            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public string text { get => m_Text; set => m_Text = value; }
            public Sprite image { get => m_Image; set => m_Image = value; }
        }

        [Serializable]
        public class OptionDataList
        {
            [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
            public List<OptionData> options { get => m_Options; set => m_Options = value; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private TText m_CaptionText;
        [SerializeField] private Image m_CaptionImage;
        [SerializeField] private int m_Value;
        [SerializeField] private OptionDataList m_Options = new OptionDataList();
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options { get => m_Options.options; set { m_Options.options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public bool IsExpanded { get; private set; }

        public int value { get => m_Value; set => Set(value, true); }

        /// <summary>Writes the chosen option's text on the caption.</summary>
        protected abstract void SetCaption(TText caption, string text);

        private void Set(int input, bool sendCallback)
        {
            if (Application.isPlaying && (input == m_Value || options.Count == 0)) return;
            m_Value = Mathf.Clamp(input, 0, options.Count - 1);
            RefreshShownValue();
            if (sendCallback) m_OnValueChanged.Invoke(m_Value);
        }

        protected override void Start()
        {
            base.Start();
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            var data = options.Count > 0 ? options[Mathf.Clamp(m_Value, 0, options.Count - 1)] : new OptionData();
            if (m_CaptionText != null) SetCaption(m_CaptionText, data.text ?? "");
            if (m_CaptionImage != null)
            {
                m_CaptionImage.sprite = data.image;
                m_CaptionImage.enabled = data.image != null;
            }
        }

        public void AddOptions(List<string> options) { foreach (var o in options) this.options.Add(new OptionData(o)); RefreshShownValue(); }

        /// <summary>
        /// This only sets IsExpanded. Unity's Dropdown builds and shows the option list here, but
        /// this stub makes no list. It also has no Hide, so once set, IsExpanded stays true.
        /// </summary>
        public void Show() { if (IsActive() && IsInteractable()) IsExpanded = true; }

        public virtual void OnPointerClick(PointerEventData eventData) => Show();
    }
}
