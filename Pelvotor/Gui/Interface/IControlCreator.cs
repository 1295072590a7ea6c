/*
 * Wraps the creation of a WinForms Control. InitializeControl returns the control, Control and
 * Initialized report its state, and Activate passes an active flag.
 */
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface IControlCreator
	{
		Control InitializeControl();

		Control Control
		{
			get;
		}

		bool Initialized
		{
			get;
		}

		void Activate(bool isActive);
	}
}
