/*
 * Event data for a help request, carrying the mouse position in a public field.
 */
using System.Drawing;
namespace PelvoTor.Gui.Interface
{
	public class HelpRequestArgs : System.EventArgs
	{
		public Point MousePos;
    public HelpRequestArgs(Point mousePos)
    {
      this.MousePos = mousePos;
    }
	}
}
