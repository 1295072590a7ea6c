/*
 * Stands in for options the editor cannot display: it shows a fixed resource message and stays
 * disabled.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    /// <summary>
    /// Placeholder class that is not able to display a non-trivial option
    /// </summary>
    public class StubControl : OptionDataHandle<LogLabel>
    {
        /// <summary>
        /// Sets the message and disables the label once, since Refresh never reads the option's
        /// value.
        /// </summary>
        public StubControl(Option opt, CreateSettings settings) : base(opt, settings)
        {
            ((LogLabeledControl)MyControl).Text = Application.Resources.GetStringSafe("OptionsEditor_CantViewInEditor");

            ((LogControl)MyControl).Enabled = false;
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            // Keeps the refresh state disabled on every refresh. A null state is skipped.
            if (stateSettings != null) { stateSettings.Enabled = false; }
        }
    }
}
