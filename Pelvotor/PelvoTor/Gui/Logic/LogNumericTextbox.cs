using PelvoTor.Gui.Utilities;
using System.Windows.Forms;
using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Logic
{
    /// <summary>
    ///          A textbox that only displays numbers (with the right validation).
    /// </summary>
    public class LogNumericTextBox : LogTextBox
    {
        /// <summary>
        ///          Constructor.
        /// </summary>
        public LogNumericTextBox()
        {
            // Don't allow the text box to resize itself - will likley be customized
            AutoSize = false;
        }

        /// <summary>
        ///          Constructor
        /// </summary>
        /// <param name="validator">Initial input validator</param>
        public LogNumericTextBox(IInputValidator validator)
        {
            // This constructor does not set AutoSize to false, unlike the default constructor.
            Validator = validator;
        }
    }
}
