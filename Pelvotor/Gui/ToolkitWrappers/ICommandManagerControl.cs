/*
 * Exposes a Windows Forms control together with its IContainer of components.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.ToolkitWrappers
{
    public interface ICommandManagerControl
    {
        IContainer Components { get; }
        Control Control { get; }
    }
}
