/*
 * OK/Cancel dialog for a 2D viewpoint. Setting VM also makes it the data context, so the bindings
 * follow whichever view model was set last.
 */
using System.Windows.Controls;
using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.Roamer.UI.Viewpoints
{
    public partial class Edit2DViewpointDialog : OKCancelDialog
    {
        private EditViewpointVM m_vm;

        public EditViewpointVM VM
        {
            get { return m_vm; }
            set
            {
                m_vm = value;
                this.DataContext = m_vm;
            }
        }

        public Edit2DViewpointDialog()
        {
            this.InitializeComponent();
        }
    }
}
