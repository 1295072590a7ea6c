using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Control that behaves like a textblock until clicked (on the text) after which it is changed
    /// into a textbox (with a defined background) and is editable in place.
    /// </summary>
    public partial class EditableTextBlock : UserControl, IEditableObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Dependency property indicating whether the control can be edited
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty
                .Register("IsEditable",
                          typeof(bool), typeof(EditableTextBlock),
                          new PropertyMetadata(true));

        /// <summary>
        /// Dependency property for the editible part of the text
        /// </summary>
        /// <remarks>Text to display - editable</remarks>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty
                .Register("Text", typeof(string), typeof(EditableTextBlock),
                          new PropertyMetadata(OnTextChanged));

        /// <summary>
        /// Dependency property indicating whether this control is in editable mode
        /// </summary>
        /// <remarks>If set to true when not editable the current system contract will ensure it is false</remarks>
        public static readonly DependencyProperty IsInEditModeProperty
            = DependencyProperty
            .Register("IsInEditMode", typeof(bool), typeof(EditableTextBlock),
                      new PropertyMetadata(false, OnEditModeChanged));

        /// <summary>
        /// Text to display and that can be edited.
        /// </summary>
        public string Text {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value); }

        /// <summary>
        /// Indicates whether the text block can be changed into edit mode
        /// </summary>
        public bool IsEditable
        {
            get => (bool)GetValue(IsEditableProperty);
            set => SetValue(IsEditableProperty, value);
        }

        /// <summary>
        /// Whether the edit is aloso possible. Contrinually drives whether the text block click triggers
        /// an edit transition and whether the state machine is allowed to change to edit mode.
        /// </summary>
        public bool IsInEditMode {
            // Reads false whenever IsEditable is false, even if the stored value is true.
            get => IsEditable && (bool)GetValue(IsInEditModeProperty);
            set {
                // Writes are ignored while the control is not editable.
                if (IsEditable)
                    SetValue(IsInEditModeProperty, value); }}

        /// <summary> The text that is being edited </summary>
        public string EditText {
            get => m_edit_text;
            set {
                m_edit_text = value;
                var changed_handler = PropertyChanged;
                // EditText is a plain property, so the template's two-way binding relies on this
                // notification to see changes.
                changed_handler?.Invoke(this, new PropertyChangedEventArgs(nameof(EditText))); }}

        /// <summary> Property changed handler </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary> Text changed event </summary>
        public event EventHandler TextChanged;

        /// <summary>
        /// Constructor for the control
        /// </summary>
        public EditableTextBlock()
        {
            InitializeComponent();
            // If we don't do this here, then the first mouse button down response is missed.
            Focusable = true;
            // ReSharper disable once ConvertNullToStructInitialization
            FocusVisualStyle = null;
        }

        /// <inheritdoc/>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // If the template has no PART_EditBox, editing still works but the box is never
            // focused automatically.
            m_edit_box = GetTemplateChild("PART_EditBox") as TextBox;
        }

        /// <summary>
        /// Text dependency property changed handler
        /// </summary>
        /// <param name="sender">Control whose text changed</param>
        /// <param name="e">Arguments</param>
        private static void OnTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var text_block = sender as EditableTextBlock;
            text_block.DoTextChanged();
        }

        /// <summary>
        /// Edit mode dependency property changed handler - begins editing when switched into edit mode
        /// </summary>
        /// <param name="sender">Control whose edit mode changed</param>
        /// <param name="e">Arguments</param>
        private static void OnEditModeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var text_block = sender as EditableTextBlock;
            // Only entering edit mode starts an edit, so setting IsInEditMode to true from outside
            // also copies Text and focuses the box. Leaving edit mode does nothing here, because
            // EndEdit and CancelEdit decide between commit and revert.
            if (text_block.IsInEditMode)
                text_block.BeginEdit();
        }

        /// <summary>
        /// A dependency property changed handler (on the dependency property text) that
        /// can be used to fire an event that means other objects can react to changes
        /// in the final text (i.e. after editing
        /// </summary>
        private void DoTextChanged()
        {
            TextChanged?.Invoke(this, new EventArgs());
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Losing focus commits, the same as Return. After an Escape, EditText already equals
            // Text, so this commit writes nothing new.
            EndEdit();
        }

        /// <summary>
        /// Key down handler - Return and Esc are specially handled: Return completes and Esc cancels
        /// </summary>
        /// <param name="sender">Sender - this box hopefully</param>
        /// <param name="e">Arguments - looking for RETURN and ESC</param>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // on an ENTER go to VIEW mode
            if (Key.Return == e.Key)
            {
                EndEdit();
                e.Handled = true;
            }
            else if (Key.Escape == e.Key)
            {
                // on escape
                CancelEdit();
                e.Handled = true;
            }
        }

        private void Mouse_Down(object sender, MouseButtonEventArgs e)
        {
            // Only a double click starts editing, so a single click still reaches the surrounding
            // control.
            if (2 == e.ClickCount)
            {
                BeginEdit();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Repsonse to a click in a text block to begin editing
        /// </summary>
        public void BeginEdit()
        {
            // Copied before the mode switch so the box shows the current text when it appears.
            EditText = Text;
            IsInEditMode = true;
            if (m_edit_box != null)
            {
                // Deferred so the box, made visible by the template trigger, can take focus and
                // select its text.
                Dispatcher.BeginInvoke(new Action(
                                          () =>
                                          {
                                              m_edit_box.Focus();
                                              m_edit_box.SelectAll();
                                          }));
            }
        }

        /// <summary>
        /// Response to an OK to complete editing
        /// </summary>
        public void EndEdit()
        {
            // Edit mode is left before Text is written, so TextChanged handlers see the control
            // back in display mode.
            IsInEditMode = false;
            Text         = EditText;
        }

        /// <summary>
        /// Response to a Cancel to complete editing
        /// </summary>
        public void CancelEdit()
        {
            IsInEditMode = false;
            // Resetting EditText means any later commit, such as from the lost focus that follows,
            // writes the unchanged text back.
            EditText     = Text;
        }

        /// <summary>Text currently being edited</summary>
        private string m_edit_text;

        /// <summary>Edit box from the template</summary>
        private TextBox m_edit_box;
    }
}
