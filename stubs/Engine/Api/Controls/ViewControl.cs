// Host API stand-in: Autodesk.Pelvotor.Api.Controls.ViewControl, the control that shows a document's 3D
// view. There is no renderer here: it is a blank WinForms control that keeps its settings.
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Api.Controls
{
    public class ViewControl : Control
    {
        public DocumentControl DocumentControl { get; set; }
        public View View { get; } = new View();
        public bool AllowCurrentSelectionDrag { get; set; }
    }
}
