/*
 * Gives text boxes grid-style editing behaviors through attached properties. A CustomUpdateSource
 * delegate validates the text on every change, paints the parent Border red and shows the message
 * as a tooltip on failure, commits with Enter or Tab (writes to the binding source and moves the
 * grid's current cell right), reverts with Escape, and commits valid text when focus is lost.
 * IsObjectsPaneFocused chooses which pane's grid the commit moves in, and
 * UpdateSourceByLostKeyboardFocus writes the text to its source when focus leaves.
 * EnableDeleteCommand adds a guarded delete command, and InputValidateForDouble validates each
 * change and broadcasts the result. Validation colouring for all boxes shares one static default
 * brush.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Syncfusion.Windows.Controls.Grid;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    public class TextBoxAttachedProperty
    {
        #region CustomUpdateSourceProperty
        /// <summary>
        /// Holds a CellValidationDelegate. A non-null value attaches the key, text and focus
        /// handlers, and null detaches them.
        /// </summary>
        public static readonly DependencyProperty CustomUpdateSourceProperty =
            DependencyProperty.RegisterAttached("CustomUpdateSource", typeof(CellValidationDelegate), typeof(TextBoxAttachedProperty), new PropertyMetadata(OnCustomUpdateSourcePropertyChanged));
        /// <summary>
        /// One brush shared by every text box. Each attach of CustomUpdateSource or
        /// InputValidateForDouble overwrites it with that box's BorderBrush, and a successful
        /// validation paints the parent Border with whatever value it holds at that moment.
        /// </summary>
        private static Brush m_default_text_border = Brushes.Black;

        /// <summary>
        /// Takes the box's own BorderBrush and applies it to the parent Border. Each handler is
        /// removed before it is added, so reattaching never doubles a subscription.
        /// </summary>
        private static void OnCustomUpdateSourcePropertyChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            TextBox ctrl = (TextBox)sender;
            if (args.NewValue != null)
            {
                m_default_text_border = ctrl.BorderBrush;
                SetCtrlBorderBrush(ctrl, m_default_text_border);
                ctrl.PreviewLostKeyboardFocus -= new KeyboardFocusChangedEventHandler(OnPreviewLostKeyboardFocus);
                ctrl.TextChanged -= OnTextChanged;
                ctrl.PreviewKeyDown -= OnPreviewKeyDown;
                ctrl.PreviewKeyDown += new KeyEventHandler(OnPreviewKeyDown);
                ctrl.TextChanged += OnTextChanged;
                ctrl.PreviewLostKeyboardFocus += new KeyboardFocusChangedEventHandler(OnPreviewLostKeyboardFocus);
            }
            else
            {
                ctrl.PreviewLostKeyboardFocus -= new KeyboardFocusChangedEventHandler(OnPreviewLostKeyboardFocus);
                ctrl.TextChanged -= OnTextChanged;
                ctrl.PreviewKeyDown -= OnPreviewKeyDown;
            }
        }

        /// <summary>
        /// Marking Enter and Tab handled stops the box from processing them itself, so Tab does not
        /// move focus the default way; the commit moves to the next grid cell instead. Escape
        /// reverts the text.
        /// </summary>
        private static void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox ctrl = sender as TextBox;
            if (e.Key == Key.Enter || e.Key == Key.Tab)
            {
                e.Handled = true;
                TryCommitTextBox(ctrl, true);
            }
            else if (e.Key == Key.Escape)
            {
                e.Handled = true;
                TryCancelTextBox(ctrl);
            }
        }

        /// <summary>
        /// Does nothing at all when validation fails, so the text stays, along with the red border.
        /// On success the text is written to the binding source. When moveToNextCell is true, the
        /// method climbs to the nearest UserControl and takes the GridDataControl inside either the
        /// objects pane or the grid pane, as chosen by IsObjectsPaneFocused on this box.
        /// </summary>
        public static void TryCommitTextBox(TextBox textBox, bool moveToNextCell)
        {
            if (ValidateData(textBox))
            {
                BindingExpression bindingExpression = textBox.GetBindingExpression(TextBox.TextProperty);

                if (bindingExpression != null)
                {
                    bindingExpression.UpdateSource();
                }

                UserControl userControl = textBox.FindParentElementOfType<UserControl>();
                GridDataControl dataControl = null;
                bool is_objects_pane_focused = GetIsObjectsPaneFocused(textBox);
                if (is_objects_pane_focused == true)
                {
                    WorkbookObjectsPane objectsPane = userControl.FindElementOfType<WorkbookObjectsPane>();
                    dataControl = objectsPane.FindElementOfType<GridDataControl>();
                }
                else
                {
                    WorkbookGridPane gridPane = userControl.FindElementOfType<WorkbookGridPane>();
                    dataControl = gridPane.FindElementOfType<GridDataControl>();
                }

                // Moves the grid's current cell one column right and then focuses the grid, so
                // typing continues in the grid rather than in the text box.
                if (moveToNextCell == true && dataControl != null && dataControl.Model.Grid.CurrentCell != null)
                {
                    dataControl.Model.Grid.CurrentCell.MoveRight();
                    dataControl.Focus();
                }
            }
        }

        /// <summary>
        /// UpdateTarget reloads Text from the bound source, which discards the typed text. If the
        /// text changes, OnTextChanged validates it again. The caret is then put at the end of the
        /// restored text.
        /// </summary>
        public static void TryCancelTextBox(TextBox textBox)
        {
            BindingExpression bindingExpression = textBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null)
            {
                bindingExpression.UpdateTarget();
            }
            textBox.CaretIndex = textBox.Text.Length;
        }

        /// <summary>
        /// Runs only for the tooltip and border feedback; the validation result is discarded here.
        /// </summary>
        private static void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox ctrl = sender as TextBox;
            ValidateData(ctrl);
        }

        /// <summary>
        /// Writes the text to the source only when it is valid. Invalid text is left in the box
        /// unwritten, with its red border and tooltip.
        /// </summary>
        private static void OnPreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox ctrl = sender as TextBox;

            //Do not validate when click Cancel button to quit formula editing.
            Button cancelBtn = e.NewFocus as Button;
            // Equals against a string literal matches only when the Tag is a string with exactly
            // that value.
            if (cancelBtn != null && cancelBtn.Tag != null && cancelBtn.Tag.Equals("Workbook_FormulaBar_Button"))
            {
                e.Handled = true;
                return;
            }

            if (ValidateData(ctrl))
            {
                ctrl.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
        }

        public static CellValidationDelegate GetCustomUpdateSource(DependencyObject obj)
        {
            return (CellValidationDelegate)obj.GetValue(CustomUpdateSourceProperty);
        }

        public static void SetCustomUpdateSource(DependencyObject obj, CellValidationDelegate value)
        {
            obj.SetValue(CustomUpdateSourceProperty, value);
        }

        /// <summary>
        /// With no delegate stored, every text counts as valid. The delegate receives null, an
        /// empty string and the current text. Its revised-text output is ignored, and its message
        /// becomes the tooltip on failure.
        /// </summary>
        protected static bool ValidateData(TextBox ctrl)
        {
            CellValidationDelegate validation = GetCustomUpdateSource(ctrl);
            if (validation == null)
            {
                return true;
            }
            string revisedText = String.Empty;
            string message = String.Empty;
            bool valid = validation(null, String.Empty, ctrl.Text, out revisedText, out message);
            if (valid == true)
            {
                ctrl.ToolTip = null;
                SetCtrlBorderBrush(ctrl, m_default_text_border);
                return true;
            }
            else
            {
                ctrl.ToolTip = message;
                SetCtrlBorderBrush(ctrl, System.Windows.Media.Brushes.Red);
                return false;
            }
        }

        /// <summary>
        /// Colours only a Border that is the box's direct Parent; with any other parent the call
        /// changes nothing visible.
        /// </summary>
        private static void SetCtrlBorderBrush(TextBox ctrl, Brush brush)
        {
            Border border = ctrl.Parent as Border;
            if (border != null)
            {
                border.BorderBrush = brush;
            }
        }
        #endregion

        #region IsObjectsPaneFocusedProperty
        /// <summary>
        /// Plain flag with no change callback, defaulting to false. TryCommitTextBox reads it to
        /// choose the objects pane (true) or the grid pane (false).
        /// </summary>
        public static readonly DependencyProperty IsObjectsPaneFocusedProperty =
                DependencyProperty.RegisterAttached("IsObjectsPaneFocused", typeof(Boolean), typeof(TextBoxAttachedProperty));

        public static bool GetIsObjectsPaneFocused(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsObjectsPaneFocusedProperty);
        }

        public static void SetIsObjectsPaneFocused(DependencyObject obj, bool value)
        {
            obj.SetValue(IsObjectsPaneFocusedProperty, value);
        }
        #endregion

        #region UpdateSourceByLostKeyboardFocusProperty
        public static readonly DependencyProperty UpdateSourceByLostKeyboardFocusProperty =
            DependencyProperty.RegisterAttached("UpdateSourceByLostKeyboardFocus", typeof(Boolean), typeof(TextBoxAttachedProperty), new PropertyMetadata(false, OnUpdateSourceByLostKeyboardFocusPropertyChanged));

        /// <summary>
        /// True subscribes to IsKeyboardFocusWithinChanged, removing first so the handler is
        /// attached once; false removes the subscription.
        /// </summary>
        private static void OnUpdateSourceByLostKeyboardFocusPropertyChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            TextBox ctrl = (TextBox)sender;
            if ((bool)args.NewValue == true)
            {
                ctrl.IsKeyboardFocusWithinChanged -= new DependencyPropertyChangedEventHandler(control_IsKeyboardFocusWithinChanged);
                ctrl.IsKeyboardFocusWithinChanged += new DependencyPropertyChangedEventHandler(control_IsKeyboardFocusWithinChanged);
            }
            else
            {
                ctrl.IsKeyboardFocusWithinChanged -= new DependencyPropertyChangedEventHandler(control_IsKeyboardFocusWithinChanged);
            }
        }

        /// <summary>
        /// Acts only when focus leaves the box. Focus moving to a ContextMenu does not count as
        /// leaving, so the text is not written while the menu is open.
        /// </summary>
        private static void control_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue && !(Keyboard.FocusedElement is System.Windows.Controls.ContextMenu))
            {
                TextBox control = sender as TextBox;
                BindingExpression bindingExpression = control.GetBindingExpression(TextBox.TextProperty);
                bindingExpression.UpdateSource();

                //To solve issue with damaged workbook file when we rename a workbook name and simutaneously click the new button to add a table in the worksheet.
                //If the TextBox for workbook name still in focus state and the focus then moves to grid surface,
                //please note the UpdateSourcedByLostKeyboardFocus property is not working and the TextBox.Text property will be blocked!
                //As a result, the workbook name will be submitted without the chance of validating the input first.
                //So we force the UpdateSource method here to make sure with only valid input TextBox.Text binding will be processed and send to the data source's corresponding property. 
                TextBox focusControl = Keyboard.FocusedElement as TextBox;
                // Only a TextBox bound to the same data object gets its binding pushed too; a box
                // bound to another object is left alone.
                if (focusControl != null)
                {
                    BindingExpression focusControlBinding = focusControl.GetBindingExpression(TextBox.TextProperty);
                    if (focusControlBinding != null && bindingExpression.DataItem == focusControlBinding.DataItem)
                    {
                        focusControlBinding.UpdateSource();
                    }
                }
            }
        }

        public static bool GetUpdateSourceByLostKeyboardFocus(DependencyObject obj)
        {
            return (bool)obj.GetValue(UpdateSourceByLostKeyboardFocusProperty);
        }

        public static void SetUpdateSourceByLostKeyboardFocus(DependencyObject obj, bool value)
        {
            obj.SetValue(UpdateSourceByLostKeyboardFocusProperty, value);
        }
        #endregion

        #region EnableDeleteCommand
        /// <summary>
        /// Carries no input gestures of its own; it runs only where something invokes it on a text
        /// box that has the binding below.
        /// </summary>
        public static readonly RoutedCommand CustomDeleteCommand = new RoutedCommand();
        public static readonly DependencyProperty EnableDeleteCommandProperty =
                DependencyProperty.RegisterAttached("EnableDeleteCommand", typeof(Boolean), typeof(TextBoxAttachedProperty), new PropertyMetadata(false, OnEnableDeleteCommandPropertyChanged));

        /// <summary>
        /// Setting true adds a CommandBinding that routes CustomDeleteCommand to the handlers
        /// below. Setting false removes nothing, and each change to true adds another binding.
        /// </summary>
        private static void OnEnableDeleteCommandPropertyChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            TextBox ctrl = (TextBox)sender;
            if((bool)args.NewValue == true)
            {
                CommandBinding binding = new CommandBinding(CustomDeleteCommand, OnDelete_Executed, OnDelete_CanExecute);
                ctrl.CommandBindings.Add(binding);
            }
           
        }

        public static bool GetEnableDeleteCommand(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableDeleteCommandProperty);
        }

        public static void SetEnableDeleteCommand(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableDeleteCommandProperty, value);
        }

        /// <summary>
        /// Delegates to the standard EditingCommands.Delete on the same box and marks the command
        /// handled.
        /// </summary>
        private static void OnDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            EditingCommands.Delete.Execute(null, textBox);
            e.Handled = true;
        }

        /// <summary>
        /// Example: with text "abc", the caret at 3 and no selection, CanExecute is false; with the
        /// caret at 1, or with any selection, it is true.
        /// </summary>
        private static void OnDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            //Can't delete if caret is on the last character of the text unless there is selection.
            e.CanExecute = textBox.CaretIndex != textBox.Text.Length || textBox.SelectionLength != 0;
            e.Handled = true;
        }
        #endregion

        #region InputValidateForDoubleProperty
        /// <summary>
        /// Holds a CellValidationDelegate checked on every text change. Attaching also overwrites
        /// the shared default border brush with this box's BorderBrush.
        /// </summary>
        public static readonly DependencyProperty InputValidateForDoubleProperty =
          DependencyProperty.RegisterAttached("InputValidateForDouble", typeof(CellValidationDelegate), typeof(TextBoxAttachedProperty), new PropertyMetadata(OnInputValidateForDoublePropertyChanged));
        private static void OnInputValidateForDoublePropertyChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            TextBox ctrl = (TextBox)sender;
            if (args.NewValue != null)
            {
                m_default_text_border = ctrl.BorderBrush;              
                ctrl.TextChanged -= OnInputChanged;
                ctrl.TextChanged += OnInputChanged;
            }
            else
            {
                ctrl.TextChanged -= OnInputChanged;
            }

        }

        public static CellValidationDelegate GetInputValidateForDouble(DependencyObject obj)
        {
            return (CellValidationDelegate)obj.GetValue(InputValidateForDoubleProperty);
        }

        public static void SetInputValidateForDouble(DependencyObject obj, CellValidationDelegate value)
        {
            obj.SetValue(InputValidateForDoubleProperty, value);
        }

        /// <summary>
        /// Validates the same way as ValidateData, and after every change also raises the
        /// text-validation-result event on TakeoffEvents.Instance with a null sender and the
        /// outcome (true or false). With no delegate stored, it returns without raising anything.
        /// </summary>
        private static void OnInputChanged(object sender, TextChangedEventArgs e)
        {
            TextBox ctrl = sender as TextBox;
            CellValidationDelegate validation = GetInputValidateForDouble(ctrl);
            if (validation == null)
            {
                return;
            }
            string revisedText = String.Empty;
            string message = String.Empty;
            bool valid = validation(null, String.Empty, ctrl.Text, out revisedText, out message);
            if (valid == true)
            {
                ctrl.ToolTip = null;
                SetCtrlBorderBrush(ctrl, m_default_text_border);

                TextValidationResultChangedEventArgs event_args = new TextValidationResultChangedEventArgs(true);
                TakeoffEvents.Instance.RaiseTextValidationResultChangedEvent(null, event_args);

            }
            else
            {
                ctrl.ToolTip = message;
                SetCtrlBorderBrush(ctrl, System.Windows.Media.Brushes.Red);

                TextValidationResultChangedEventArgs event_args = new TextValidationResultChangedEventArgs(false);
                TakeoffEvents.Instance.RaiseTextValidationResultChangedEvent(null, event_args);
            }
        }

        #endregion
    }
}
