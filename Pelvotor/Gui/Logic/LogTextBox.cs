// The program's own missing class LogTextBox (no file held it), written from its callers: the
// logical single- or multi-line text entry that the control factory pairs with PhysTextBox.
using System;

using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Logic
{
    /// <summary>
    /// A text entry box. Text set here is sent to the physical box; text typed there comes back
    /// through TextChanged, and Enter (or leaving the box) through EnterKeyPress.
    /// </summary>
    public class LogTextBox : LogEditControl
    {
        private string m_text = string.Empty;
        private AlignH m_align_text = AlignH.Left;
        private int m_selection_start;
        private int m_selection_length;

        public LogTextBox()
        {
        }

        public LogTextBox(string text)
        {
            m_text = text ?? string.Empty;
        }

        /// <summary>Raised when the text changes in the box.</summary>
        public event TextChangeHandler TextChanged;

        /// <summary>Raised when Enter is pressed in the box or the box loses focus.</summary>
        public event EnterKeyHandler EnterKeyPress;

        /// <summary>Raised when the selected part of the text changes in the box.</summary>
        public event SelectedTextChangeHandler SelectionChanged;

        public string Text
        {
            get { return m_text; }
            set
            {
                string text = value ?? string.Empty;
                if (m_text != text)
                {
                    m_text = text;
                    OnLogicChanged(this, new TextChangeArgs(m_text));
                }
            }
        }

        /// <summary>Read by the physical box when it is created.</summary>
        public bool MultiLine { get; set; }

        /// <summary>Read by the physical box when it is created.</summary>
        public bool ReadOnly { get; set; }

        public AlignH AlignText
        {
            get { return m_align_text; }
            set
            {
                m_align_text = value;
                OnLogicChanged(this, new TextAlignArgs(m_align_text));
            }
        }

        public int SelectionStart
        {
            get { return m_selection_start; }
        }

        public int SelectionLength
        {
            get { return m_selection_length; }
        }

        /// <summary>Selects part of the text in the box.</summary>
        public void Select(int startChar, int length)
        {
            m_selection_start = startChar;
            m_selection_length = length;
            OnLogicChanged(this, new SelectedTextArgs(startChar, length));
        }

        public override object InputData
        {
            get { return Text; }
            set { Text = value == null ? string.Empty : value.ToString(); }
        }

        public override void EventReceiver(object sender, EventArgs e)
        {
            TextChangeArgs textArgs = e as TextChangeArgs;
            if (textArgs != null)
            {
                // Stored without echoing back to the box the text came from.
                m_text = textArgs.Text ?? string.Empty;
                OnTextChanged(m_text);
                return;
            }

            EnterKeyArgs enterArgs = e as EnterKeyArgs;
            if (enterArgs != null)
            {
                OnEnterKeyPress(enterArgs.Text);
                return;
            }

            SelectedTextArgs selectArgs = e as SelectedTextArgs;
            if (selectArgs != null)
            {
                m_selection_start = selectArgs.StartChar;
                m_selection_length = selectArgs.Length;
                if (SelectionChanged != null)
                {
                    SelectionChanged(m_selection_start, m_selection_length);
                }
                return;
            }

            base.EventReceiver(sender, e);
        }

        protected virtual void OnTextChanged(string text)
        {
            if (TextChanged != null)
            {
                TextChanged(text);
            }
        }

        protected virtual void OnEnterKeyPress(string text)
        {
            if (EnterKeyPress != null)
            {
                EnterKeyPress(text);
            }
        }
    }
}
