/*
 * Placeholder showing a disabled label with a resource string for options the editor cannot
 * display; Refresh reports the row disabled whenever it gets state.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
	public class StubControl : OptionDataHandle<LogLabel>
	{
		public StubControl(Option opt, CreateSettings settings) : base(opt, settings)
		{
			MyControl.Text = Application.Resources.GetStringSafe("OptionsEditor_CantViewInEditor");
			MyControl.Enabled = false;
		}

		public override void Refresh(CreateSettings settings, RefreshState stateSettings)
		{
			if (stateSettings != null)
			{
				stateSettings.Enabled = false;
			}
		}
	}
}
