/*
 * A picture box with standard click and double-click enabled that treats the four arrow keys as
 * input keys, so they reach its key handlers; every other key is left to the base class.
 */
using PelvoTor.clr;
using PelvoTor.CommonGUI;
using PelvoTor.RoamerGUI;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using PelvoTor.Gui;

namespace PelvoTor.Animator
{
	// A picture box which don't eat keys pressed
	internal class GraphBoxI : PictureBox
	{
		public GraphBoxI()
		{
			SetStyle( ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true );
		}

		protected override bool IsInputKey( Keys keyData )
		{
			switch ( keyData )
			{
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
					return true;

				default:
					return base.IsInputKey( keyData );
			}
		}
	}
}
