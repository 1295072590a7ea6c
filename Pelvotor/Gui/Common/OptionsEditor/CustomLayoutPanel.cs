using Drawing = System.Drawing;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
	/// <summary>
	/// Used for hand-crafting layout in the options dialog. This derives from SetControlHandle because the
	/// various sub-children that may have to be custom-assembled for the UI are stored in option sets.
	/// </summary>
	public abstract class CustomLayoutPanel : SetControlHandle<LogContainer>
	{		
		/// <summary>
		/// An empty panel id is passed when none is given.
		/// </summary>
		protected CustomLayoutPanel( Option optSet, CreateSettings fromSettings )
			: this( optSet, fromSettings, string.Empty )
		{
		}

		/// <summary>
		/// The option must be a set, since the child controls are read from its sub-options.
		/// </summary>
		protected CustomLayoutPanel( Option optSet, CreateSettings fromSettings, string panelId )
			: base( optSet, fromSettings, panelId )
		{
		}

		/// <summary>
		/// Override to provide a custom layout. You should assume that the panel has already been set up for you
		/// and that you don't need to touch the container panel (i.e. don't set Dock or whatnot)
		/// </summary>
		/// <param name="settings"> see CreateSettings </param>
		public abstract void CreateCustomLayout(CreateSettings settings);
	}
}
