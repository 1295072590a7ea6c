using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Automation;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
    /// <summary>
    /// Binds a numeric text box to an IFloatCommand. Edits are applied on Enter or when focus is
    /// lost, and Mode sets how text is parsed and formatted.
    /// </summary>
    public class LogNumericTextBoxAdapter : IToolbarControlAdapter
    {
        private IFloatCommand m_logCmd;
        private LogNumericTextBox m_textBox;
        private int m_configId;

        /// <summary>
        /// Gets or sets the input mode.
        /// </summary>
        public UnitType Mode { set; get; }

        /// <summary>
        /// Lets ExecuteCommand refresh the box while it still has focus, to put back the command's
        /// value after invalid input.
        /// </summary>
        private bool m_force_update = false;

        /// <summary>
        /// called when we have a commad and the gui item for it
        /// </summary>
        /// <param name="toolbarCommand"></param>
        /// <param name="logicalCommand"></param>
        public void Initialize(IToolbarCommand toolbarCommand, IBaseCommand logicalCommand)
        {
            m_logCmd = logicalCommand as IFloatCommand;
            m_textBox = toolbarCommand.InputControl as LogNumericTextBox;

            m_textBox.FocusChanged += new System.EventHandler(OnFocusChanged);
            m_textBox.EnterKeyPress += new Autodesk.Pelvotor.Gui.Events.EnterKeyHandler(OnEnterKeyPress);
            m_textBox.TextChanged += new TextChangeHandler(OnTextChanged);
        }

        /// <summary>
        /// Set only by typing while the box has focus, so text set by Update is never executed.
        /// </summary>
        private bool m_editbox_value_dirty = false;

        public void Update()
        {
            // Leaves the text alone while the user is editing, unless a refresh is forced.
            if (m_textBox.HasFocus() && !m_force_update)
                return;

            double result;
            int configId;
            m_logCmd.CanExecute(this, out result, out configId);

            // A configuration change may switch Mode, so the mode is reread before the value is
            // formatted.
            if (configId != m_configId)
            {
                RebuildGUI();
                m_configId = configId;
            }

            string new_value = ConvertToString(result);
            // Writes the text only when it differs, which avoids pointless TextChanged events and
            // caret resets.
            if (!string.Equals(m_textBox.Text, new_value, StringComparison.Ordinal))
                m_textBox.Text = ConvertToString(result);
        }

        private void OnTextChanged(string text)
        {
            if (m_textBox.HasFocus())
                m_editbox_value_dirty = true;  // Need to react to losing the focus to update the value.
        }

        /// <summary>
        /// called when enter is pressed in the text box; executes the command if the value was edited
        /// </summary>
        /// <param name="text"></param>
        private void OnEnterKeyPress(string text)
        {
            if (m_editbox_value_dirty)
            {
                ExecuteCommand();
                // Cleared after executing, so losing focus later does not run the same value a
                // second time.
                m_editbox_value_dirty = false;
            }
        }

        private void OnFocusChanged(object sender, EventArgs e)
        {
            // Runs only on losing focus, not on gaining it.
            if ( !m_textBox.HasFocus() && m_editbox_value_dirty)
            { //The control has lost the focus while it's value is dirty so execute the command.

                ExecuteCommand();
                m_editbox_value_dirty = false;
            }
        }

        private void ExecuteCommand()
        {
            double result = ConvertFromString(m_textBox.Text);

            // Input that cannot be parsed is not sent to the command. Instead the text is reset to
            // the command's current value.
            if (double.IsNaN(result))
            {
                m_force_update = true;
                Update();
                m_force_update = false;
            }
            else
            {
                if (m_logCmd != null)
                    m_logCmd.Execute( this, result, NumericCommandEventType.Change, LcUCIPExecutionContext.LcUCIPExecutionContext_Ribbon);
            }
        }

        /// <summary>
        /// called when the value of the conversion modes is changed, reformat the output
        /// </summary>
        private void RebuildGUI()
        {
            Mode = m_logCmd.UnitMode;
        }

        /// <summary>
        /// Converts from a string to a double using the settings of the parent Windows.
        /// </summary>
        /// <param name="input">The string to convert.</param>
        private double ConvertFromString(string input)
        {
            // NaN is the "no value" result for empty input, a lone "-", failed parsing or an
            // exception.
            double val = double.NaN;

            try
            {
                if( !string.IsNullOrEmpty( input ))
                {
                    // A lone minus sign is a number still being typed, so it gives NaN instead of
                    // an error.
                    if( input.Length == 1 && input == "-" )
                    {
                        // Haven't got a valid value so return NaN
                    }
                    else
                    {
                        switch(Mode)
                        {
                            case UnitType.None:
                                {
                                    double parsedVal;
                                    if (double.TryParse(input, out parsedVal))
                                        val = parsedVal;
                                    else
                                        return val;
                                }
                                break;
                            case UnitType.Linear:
                                val = UnitWatcher.StringToLinearDisplayValue( input );
                                break;
                            case UnitType.Angular:
                                val = UnitWatcher.StringToAngularDisplayValue( input );
                                break;
                        }
                    }
                }
            }
            catch
            {}

            // Infinite results are treated the same as invalid input.
            if (double.IsInfinity(val))
                val = double.NaN;

            return val;
        }

        /// <summary>
        /// Converts from a double to string using the settings of the parent Windows.
        /// </summary>
        /// <param name="inputVal">The value to convert.</param>
        private string ConvertToString( double inputVal  )
        {
            // An unhandled Mode gives an empty string.
            string sRet = string.Empty;

            switch ( Mode )
            {
                case UnitType.None: // Use the complete precision
                    sRet = UnitWatcher.ValueToString( inputVal );
                    break;
                case UnitType.Linear:
                    sRet = UnitWatcher.LinearDisplayValueToString( inputVal );
                    break;
                case UnitType.Angular:
                    sRet = UnitWatcher.AngularDisplayValueToString( inputVal );
                    break;
            }

            return sRet;
        }
    }
}
