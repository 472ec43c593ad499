// Stand-in for Unity's UnityEngine.UI.Dropdown (options list and selected index; onValueChanged on change; no drop-down list is drawn).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class OptionData
        {
            private string m_Text;
            private Sprite m_Image;

            public string text
            {
                get => m_Text;
                set => m_Text = value;
            }

            public Sprite image
            {
                get => m_Image;
                set => m_Image = value;
            }

            public OptionData() { }

            public OptionData(string text, Sprite image)
            {
                this.text = text;
                this.image = image;
            }
        }

        [Serializable]
        public class OptionDataList
        {
            private List<OptionData> m_Options = new List<OptionData>();

            public List<OptionData> options
            {
                get => m_Options;
                set => m_Options = value;
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        /// <summary>
        /// Nothing assigns these, and they have no serialized field or public setter as Unity's
        /// captionText and captionImage do, so they stay null and RefreshShownValue changes no
        /// caption.
        /// </summary>
        private Text m_CaptionText;
        private Image m_CaptionImage;
        private int m_Value;
        private OptionDataList m_Options = new OptionDataList();
        private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options
        {
            get => m_Options.options;
            set { m_Options.options = value; RefreshShownValue(); }
        }

        public DropdownEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        /// <summary>The selected index. Setting another index (clamped to the options) raises onValueChanged;
        /// with no options nothing changes.</summary>
        public int value
        {
            get => m_Value;
            set => Set(value);
        }

        private void Set(int v, bool sendCallback = true)
        {
            if (v == m_Value || options.Count == 0) return;
            m_Value = Mathf.Clamp(v, 0, options.Count - 1);
            RefreshShownValue();
            if (sendCallback) m_OnValueChanged.Invoke(m_Value);
        }

        /// <summary>Shows the selected option in captionText/captionImage.</summary>
        public void RefreshShownValue()
        {
            OptionData data = null;
            if (options.Count > 0) data = options[Mathf.Clamp(m_Value, 0, options.Count - 1)];
            if (m_CaptionText != null) m_CaptionText.text = data != null && data.text != null ? data.text : "";
            if (m_CaptionImage != null)
            {
                m_CaptionImage.sprite = data != null ? data.image : null;
                m_CaptionImage.enabled = m_CaptionImage.sprite != null;
            }
        }

        /// <summary>
        /// The body is empty in this stub, whereas Unity's Dropdown builds and opens the list of
        /// options from its template, so a click here shows no list.
        /// </summary>
        public void Show()
        {
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Show();
        }

        protected override void Start()
        {
            base.Start();
            RefreshShownValue();
        }
    }
}
