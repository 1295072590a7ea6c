/*
 * An OK/Cancel dialog whose VM setter also makes the given EditVPAnimationVM its data context, so
 * the markup's bindings follow whichever model is assigned.
 */
using System.Windows;
using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.Roamer.UI.Viewpoints
{
  public partial class EditVPAnimationDialog : OKCancelDialog
  {
    EditVPAnimationVM m_vm;
    public EditVPAnimationVM VM { get { return m_vm; } set { m_vm = value; DataContext = m_vm; } }

    public EditVPAnimationDialog()
    {
      InitializeComponent();
    }
  }
}
