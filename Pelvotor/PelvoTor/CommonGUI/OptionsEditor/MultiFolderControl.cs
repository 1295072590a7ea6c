using System.Windows.Forms;

namespace PelvoTor.CommonGUI.OptionsEditor
{
	/// <summary>
	/// Folder setting whose browse button edits several paths in one dialog instead of picking a
	/// single folder.
	/// </summary>
	public class MultiFolderControl : FolderControl
	{
		public MultiFolderControl(Option opt, CreateSettings settings) : 
			base(opt, settings) { }

		/// <summary>
		/// Called when the browse button is pressed
		/// Must return null if cancelled or a valid new path
		/// </summary>
		protected override string GetNewPath()
		{
			// The current value goes into the dialog so existing paths can be edited.
			string paths = this.GetDefaultPath();
            EditPathsDlg dial = new EditPathsDlg();
            dial.Paths = paths;
            // Cancel returns null, as the base class requires.
            if(dial.ShowDialog() == DialogResult.OK) return dial.Paths;
			return null;
		}
	}
}
