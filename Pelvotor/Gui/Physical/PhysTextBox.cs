/*
 * Wraps a WinForms TextBox as a physical edit control that mirrors a logical text box. Init copies
 * the multiline, read-only, text and alignment settings from a LogTextBox. After that,
 * EventReceiver applies incoming text, selection and alignment changes. User edits, selections,
 * Enter presses and focus loss are sent back through OnBaseControlEvent. Text is exchanged in "\n"
 * form and converted to the platform newline only at the TextBox, while selection changes are
 * found by polling on key and mouse events against the last reported start and length.
 */
using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Gui.Physical
{
    /// <summary>
    /// Edit control over a TextBox; it reports text, selection and Enter or focus-loss to the logic
    /// side.
    /// </summary>
    public class PhysTextBox : PhysEditControl
    {
        protected override void SetBaseControl()
        {
            // Every member below casts baseControl back to TextBox with as and dereferences the
            // result, so the control created here has to stay a TextBox.
            baseControl = new TextBox();
        }

        protected override void SetControlStyle()
        {
            
            baseControl.AutoSize = false;
            // With AutoSize off, the current size becomes the minimum, so layout can enlarge the
            // box but cannot shrink it below its initial size.
            baseControl.MinimumSize = baseControl.Size; //lock size
        }

        protected override void ConnectBaseControl()
        {
            TextBox pCtrl = baseControl as TextBox;
            pCtrl.TextChanged += OnTextChanged;
            // Losing focus sends the same EnterKeyArgs as pressing Enter, so leaving the box also
            // commits the text.
            pCtrl.LostFocus += OnLostFocus;
            base.ConnectBaseControl();
        }

        // interface overrides
        public override void Init(ILogicalControl logic)
        {
            base.Init(logic);
            // If logic is not a LogTextBox, only the base initialization applies and the TextBox
            // keeps its defaults.
            var logTextBox = logic as LogTextBox;
            if (logTextBox != null)
            {
                TextBox pCtrl = baseControl as TextBox;
                pCtrl.Multiline = logTextBox.MultiLine;
                if (pCtrl.Multiline)
                {
                    // Return and Tab are typed into a multiline box instead of being handled by
                    // the form, and long lines wrap under a vertical scroll bar.
                    pCtrl.AcceptsReturn = true;
                    pCtrl.AcceptsTab = true;
                    pCtrl.WordWrap = true;
                    pCtrl.ScrollBars = ScrollBars.Vertical;
                }
                pCtrl.ReadOnly = logTextBox.ReadOnly;
                // Multiline is set before Text so that line breaks in the text are kept.
                Text = logTextBox.Text;
                TextAlign = logTextBox.AlignText;
            }
        }

        public override void EventReceiver(object sender, EventArgs e)
        {
            // A null argument is rejected before the type tests below, which would otherwise pass
            // it on to the base receiver.
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            var textChangeArgs = e as TextChangeArgs;
            if (textChangeArgs != null)
            {
                // The Text setter skips text that is already equal, so an echo of the box's own
                // content raises no TextChanged and is not sent back out.
                Text = textChangeArgs.Text;
                return;
            }

            var selectedTextArgs = e as SelectedTextArgs;
            if (selectedTextArgs != null)
            {
                // Select reports the range through OnSelectionChanged only when it differs from
                // the control's current selection.
                Select(selectedTextArgs.StartChar, selectedTextArgs.Length);
                return;
            }

            var textAlignArgs = e as TextAlignArgs;
            if (textAlignArgs != null)
            {
                TextAlign = textAlignArgs.TextAlignment;
                return;
            }

            base.EventReceiver(sender, e);
        }
        // end interface

        public string Text
        {
            get
            {
                // On Windows, box text "a\r\nb" is returned as "a\nb".
                string tmpLF = System.Environment.NewLine;
                // The value of NewLine is WinNT="\r\n" Unix="\n" wince="\0\n".  Always use "\n" internally.
                return baseControl.Text.Replace(tmpLF, "\n");
            }

            set
            {
                // Compared in the "\n" form, so text equal to the box's is not written again.
                if (Text != value)
                {
                    string tmpLF = System.Environment.NewLine;
                    // The value of NewLine is WinNT="\r\n" Unix="\n" wince="\0\n".  Always use "\n" internally.
                    string tmpVal = value.Replace("\n",tmpLF);
                    baseControl.Text = tmpVal;
                }
            }
        }

        public AlignH TextAlign
        {
            get
            {
                TextBox pCtrl = baseControl as TextBox;
                switch (pCtrl.TextAlign)
                {
                    case HorizontalAlignment.Center:
                        return AlignH.Center;
                    case HorizontalAlignment.Right:
                        return AlignH.Right;
                    case HorizontalAlignment.Left:
                        return AlignH.Left;
                    default: // return left align if unknown
                        return AlignH.Left;
                }
            }

            set
            {
                TextBox pCtrl = baseControl as TextBox;
                switch (value)
                {
                    // AlignH values other than Left, Center and Right leave the current alignment
                    // unchanged.
                    default:
                        break;
                    case AlignH.Left:
                        pCtrl.TextAlign = HorizontalAlignment.Left;
                        break;
                    case AlignH.Center:
                        pCtrl.TextAlign = HorizontalAlignment.Center;
                        break;
                    case AlignH.Right:
                        pCtrl.TextAlign = HorizontalAlignment.Right;
                        break;
                }
            }
        }

        public void Select(int startChar, int length)
        {
            TextBox pCtrl = baseControl as TextBox;
            if (pCtrl.SelectionStart != startChar || pCtrl.SelectionLength != length)
            {
                pCtrl.Select(startChar, length);
                OnSelectionChanged();
            }
        }

        public int SelectionStart
        {
            get
            {
                TextBox pCtrl = baseControl as TextBox;
                return pCtrl.SelectionStart;
            }
        }

        public int SelectionLength
        {
            get
            {
                TextBox pCtrl = baseControl as TextBox;
                return pCtrl.SelectionLength;
            }
        }

        protected virtual void OnSelectionChanged()
        {
            // Moving a caret with no selection is not reported; only changes involving a selection
            // are sent.
            if (oldSelectionLength == 0 && SelectionLength == 0)
            {
                return;
            }
            // The comparison is against the last reported values, not the control's previous
            // state. For example, after (2,3) was sent, clicking to a caret at 5 sends (5,0), and
            // a later caret move to 7 is skipped because both lengths are 0.
            if (SelectionStart != oldSelectionStart || SelectionLength != oldSelectionLength)
            {
                // The stored values are updated before the event is raised, so a call made while
                // handling it compares against the new range.
                oldSelectionStart = SelectionStart;
                oldSelectionLength = SelectionLength;
                SelectedTextArgs textArgs = new SelectedTextArgs(SelectionStart, SelectionLength);
                OnBaseControlEvent(this, textArgs);
            }
        }

        protected virtual void OnTextChanged(object o, EventArgs e)
        {
            // The text is sent in its "\n" form, as produced by the Text getter.
            OnBaseControlEvent(this, new TextChangeArgs(Text));
        }

        private void OnLostFocus(object sender, EventArgs e)
        {
            TextBox pCtrl = baseControl as TextBox;
            // The raw TextBox text is used here, so this text keeps platform newlines, unlike
            // TextChangeArgs.
            OnBaseControlEvent(this, new EnterKeyArgs(pCtrl.Text));
        }

        protected override void OnKeyDown(object o, KeyEventArgs e)
        {
            TextBox pCtrl = baseControl as TextBox;
            // Selection is polled on key and mouse events because TextBox raises no
            // selection-changed event.
            OnSelectionChanged();
            // Enter is reported in multiline boxes too, where the key also inserts a line break.
            if (e.KeyCode == Keys.Enter)
            {
                OnBaseControlEvent(this, new EnterKeyArgs(pCtrl.Text));
            }
            base.OnKeyDown(o, e);
        }

        protected override void OnKeyUp(object o, KeyEventArgs e)
        {
            // KeyDown runs before the TextBox moves the caret, so polling again on key up and
            // mouse up catches the selection's final value.
            OnSelectionChanged();
            base.OnKeyUp(o, e);
        }

        protected override void OnMouseDown(object o, MouseEventArgs e)
        {
            OnSelectionChanged();
            base.OnMouseDown(o, e);
        }

        protected override void OnMouseUp(object o, MouseEventArgs e)
        {
            OnSelectionChanged();
            base.OnMouseUp(o, e);
        }

        public override ValidationState ValidateData()
        {
            // With no validator, the text always counts as valid.
            if (Validator == null)
            {
                return ValidationState.Valid;
            }
            // The validator receives the text in "\n" form.
            return Validator.Validate(Text);
        }

        /// <summary>
        /// The last reported selection starts at 0 and 0, so a caret-only state at the start is
        /// never reported.
        /// </summary>
        private int oldSelectionStart;
        private int oldSelectionLength;
    }
}
