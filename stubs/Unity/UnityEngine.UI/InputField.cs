// Stand-in for Unity's UnityEngine.UI.InputField (text state and its events; typed characters pass through onValidateInput; nothing is drawn).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, IPointerClickHandler
    {
        public enum InputType
        {
            Standard,
            Password
        }

        public enum CharacterValidation
        {
            None,
            Integer,
            Decimal,
            Alphanumeric,
            Name,
            EmailAddress
        }

        public enum LineType
        {
            SingleLine,
            MultiLineNewline
        }

        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        private string m_Text = "";
        private Text m_TextComponent;
        private Graphic m_Placeholder;
        private InputType m_InputType = InputType.Standard;
        private char m_AsteriskChar = '*';
        private CharacterValidation m_CharacterValidation = CharacterValidation.None;
        private LineType m_LineType = LineType.SingleLine;
        private int m_CharacterLimit;
        private bool m_ReadOnly;
        private bool m_AllowInput;
        private SubmitEvent m_OnSubmit = new SubmitEvent();
        private SubmitEvent m_OnEndEdit = new SubmitEvent();
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        private OnValidateInput m_OnValidateInput;

        /// <summary>The text. Setting a different value (cut to characterLimit) raises onValueChanged.
        /// Characters set here are not validated, only typed ones are (see Type).</summary>
        public string text
        {
            get => m_Text;
            set => SetText(value, true);
        }

        private void SetText(string value, bool sendCallback)
        {
            string v = value ?? "";
            if (m_LineType == LineType.SingleLine) v = v.Replace("\n", "").Replace("\r", "");
            if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
            if (m_Text == v) return;
            m_Text = v;
            UpdateLabel();
            if (sendCallback) SendOnValueChanged();
        }

        public OnChangeEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        /// <summary>Called for each typed character with the current text, the insert position and the
        /// character; the returned character is inserted, '\0' drops it.</summary>
        public OnValidateInput onValidateInput
        {
            get => m_OnValidateInput;
            set => m_OnValidateInput = value;
        }

        /// <summary>Stand-in only: types the characters at the end of the text, as a keyboard would. For each
        /// character (while under characterLimit): onValidateInput if set, else the content type's validation,
        /// decides the character to add; '\0' drops it; each added character raises onValueChanged. A
        /// submit/newline character in a single-line field ends the edit instead (onSubmit, onEndEdit).
        /// Does nothing on a read-only or inactive field. With selectAll the text is selected first, as by
        /// Ctrl+A, so the first added character replaces it.</summary>
        public void Type(string chars, bool selectAll = false)
        {
            if (string.IsNullOrEmpty(chars) || m_ReadOnly || !IsActive() || !IsInteractable()) return;
            ActivateInputField();
            foreach (char ch in chars)
            {
                if ((ch == '\n' || ch == '\r') && !(m_LineType == LineType.MultiLineNewline))
                {
                    Submit();
                    return;
                }
                string before = selectAll ? "" : m_Text;
                if (m_CharacterLimit > 0 && before.Length >= m_CharacterLimit) break;
                char c = m_OnValidateInput != null
                    ? m_OnValidateInput(before, before.Length, ch)
                    : Validate(before, before.Length, ch);
                if (c == '\0') continue;
                m_Text = before + c;
                selectAll = false;
                UpdateLabel();
                SendOnValueChanged();
            }
        }

        /// <summary>Stand-in only: presses Enter/Return: raises onSubmit and onEndEdit with the text and ends the edit.</summary>
        public void Submit()
        {
            m_OnSubmit.Invoke(m_Text);
            DeactivateInputField();
        }

        /// <summary>The content type's own check of one typed character.</summary>
        protected char Validate(string text, int pos, char ch)
        {
            switch (m_CharacterValidation)
            {
                case CharacterValidation.None:
                    return ch;
                case CharacterValidation.Integer:
                    if (ch >= '0' && ch <= '9') return ch;
                    if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
                    return '\0';
                case CharacterValidation.Decimal:
                    if (ch >= '0' && ch <= '9') return ch;
                    if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
                    if ((ch == '.' || ch == ',') && !text.Contains(".") && !text.Contains(",")) return ch;
                    return '\0';
                case CharacterValidation.Alphanumeric:
                    return (ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9') ? ch : '\0';
                case CharacterValidation.Name:
                    if (char.IsLetter(ch)) return ch;
                    if ((ch == ' ' || ch == '\'') && pos > 0 && text[pos - 1] != ' ' && text[pos - 1] != '\'') return ch;
                    return '\0';
                case CharacterValidation.EmailAddress:
                    if (char.IsLetterOrDigit(ch) && ch < 128) return ch;
                    if (ch == '@' && !text.Contains("@")) return ch;
                    if ("!#$%&'*+-/=?^_`{|}~.".IndexOf(ch) >= 0) return ch;
                    return '\0';
            }
            return ch;
        }

        public void ActivateInputField()
        {
            if (m_ReadOnly || !IsActive() || !IsInteractable()) return;
            m_AllowInput = true;
        }

        /// <summary>Ends editing: raises onEndEdit with the text if the field was being edited.</summary>
        public void DeactivateInputField()
        {
            if (!m_AllowInput) return;
            m_AllowInput = false;
            m_OnEndEdit.Invoke(m_Text);
        }

        private void SendOnValueChanged()
        {
            m_OnValueChanged.Invoke(m_Text);
        }

        /// <summary>Keeps the assigned text component and placeholder in step with the text.</summary>
        protected void UpdateLabel()
        {
            if (m_TextComponent != null)
            {
                m_TextComponent.text = m_InputType == InputType.Password ? new string(m_AsteriskChar, m_Text.Length) : m_Text;
            }
            if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        protected override void OnDisable()
        {
            m_AllowInput = false;
            base.OnDisable();
        }
    }
}
