/*
 * Declares an abstract base type that only subclasses can construct, through its protected
 * constructor.
 */
using System.Windows.Forms;
using System.Windows.Controls;
using Autodesk.Pelvotor.Gui.Logic;
using System.Windows;

namespace Autodesk.Pelvotor.Gui.ToolkitWrappers
{
    public abstract class ToolkitBridge
    {
        protected ToolkitBridge()
        {
        }
    }
}
