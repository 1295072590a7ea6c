/*
 * InitializeControl builds a Windows Forms control, and Initialized reports whether that has
 * happened; the other members expose its handle, size, bounds and events.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace PelvoTor.Gui.Interface
{
  public interface IControlCreator
  {
    Control InitializeControl();
    Control Control { get; }
    bool Initialized { get; }
    IntPtr WindowHandle { get; }
    Size Size { get; set; }
    Rectangle Rect { get; }
    bool Visible { get; }
    event EventHandler SizeChanged;
    event EventHandler Moved;
  }
}
