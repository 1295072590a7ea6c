/*
 * A user control that shows an EditMultipleViewpointsVM by making it the data context, and an
 * OK/Cancel dialog that hosts that control and passes its VM property through to it.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.Roamer.UI.Viewpoints
{
  public partial class EditMultipleViewpoints : UserControl
  {
    EditMultipleViewpointsVM m_vm;
    public EditMultipleViewpointsVM VM
    {
      get { return m_vm; }
      // Replacing the model also replaces DataContext, so the bindings move to the new instance.
      set { m_vm = value; DataContext = VM; }
    }

    public EditMultipleViewpoints()
    {
      InitializeComponent();
    }
  }

  public partial class EditMultipleViewpointsDialog : OKCancelDialog
  {
    /// <summary>
    /// The dialog keeps no model of its own, so reads and writes go to u_ui and work only once
    /// InitializeComponent has created it.
    /// </summary>
    public EditMultipleViewpointsVM VM { get { return u_ui.VM; } set { u_ui.VM = value; } }

    public EditMultipleViewpointsDialog()
    {
      InitializeComponent();
    }
  }
}
