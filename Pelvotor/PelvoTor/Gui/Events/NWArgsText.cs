using System;
namespace PelvoTor.Gui.Events
{
    /// <summary>
    /// Event arguments used when the control's text property has changed
    /// </summary>
    public class TextChangeArgs : System.EventArgs
    {
        private string m_text;

        /// <summary>
        /// Initializes a new instance of the TextChangeArgs class
        /// </summary>
        /// <param name="newText">the new text</param>
        public TextChangeArgs(string newText)
        {
            // Null text is stored as given.
            this.Text = newText;
        }

        #region properties
        /// <summary>
        /// Gets or sets the new text
        /// </summary>
        public string Text
        {
            get
            {
                return m_text;
            }
            set
            {
                m_text = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Event arguments used when completion of a text entry is indicated, usually by a carriage return or tab key
    /// </summary>
    public class EnterKeyArgs : System.EventArgs
    {
        private string m_text;

        /// <summary>
        /// Initializes a new instance of the EnterKeyArgs class
        /// </summary>
        /// <param name="newText">the new text</param>
        public EnterKeyArgs(string newText)
        {
            // Null text is stored as given.
            this.Text = newText;
        }

        #region properties
        /// <summary>
        /// Gets or sets the new text
        /// </summary>
        public string Text
        {
            get
            {
                return m_text;
            }
            set
            {
                m_text = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Event arguments used when a selection of text (highlighted area) changes within a text box
    /// </summary>
    public class SelectedTextArgs : System.EventArgs
    {
        // character position in the text of start of selection
        private int m_start_char;
        // number of characters to highlight
        private int m_length;

        /// <summary>
        /// Initializes a new instance of the SelectedTextArgs class
        /// </summary>
        /// <param name="startPos">start position of the text selection within the textbox</param>
        /// <param name="selectionLength">length of the selected text</param>
        public SelectedTextArgs(int startPos, int selectionLength)
        {
            // Neither value is checked against the text length or for being negative.
            StartChar = startPos;
            Length = selectionLength;
        }

        #region properties
        /// <summary>
        /// Gets or sets the start of the text selection within the textbox
        /// </summary>
        public int StartChar
        {
            get
            {
                return m_start_char;
            }
            set
            {
                m_start_char = value;
            }
        }

        /// <summary>
        /// Gets or sets the length of the selected text
        /// </summary>
        public int Length
        {
            get
            {
                return m_length;
            }
            set
            {
                m_length = value;
            }
        }
        #endregion
    }
}
