/*
 * An OK/Cancel dialog for one viewpoint's settings, with a static entry point that edits the
 * document's current viewpoint. EditCurrent loads that viewpoint into an EditViewpointVM and picks
 * the 3D or 2D dialog from the model. On OK it saves into a copy, applies the copy to the active
 * view as a jump cut, and requests a redraw.
 */
using System.Windows;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.View;
using Application = Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.Roamer.UI.Viewpoints
{
  public partial class EditViewpointDialog : OKCancelDialog
  {
    EditViewpointVM m_vm;
    public EditViewpointVM VM { get { return m_vm; } set { m_vm = value; DataContext = m_vm; } }

    public EditViewpointDialog()
    {
      InitializeComponent();
    }

    public static void EditCurrent()
    {
      var cur = Application.MainDocument.CurrentViewpoint.Value;
      var vm = new EditViewpointVM();
      vm.Load(cur);
      vm.ViewName = UIStrings.CurrentViewpoint;

      Window dialog = null;
      if ( vm.ModelIs3D)
      {
        dialog = new EditViewpointDialog() { VM = vm };
      }
      else
      {
        dialog = new Edit2DViewpointDialog() { VM = vm };
      }

      if ( DialogHelper.ShowModal( dialog) == true)
      {
        // Edits go into a copy, not into cur, and reach the view only through CopyViewpointFrom.
        var newvp = cur.CreateCopy();
        vm.Save(newvp);
        Application.MainDocument.ActiveView.CopyViewpointFrom(newvp, ViewChange.JumpCut);
        Application.MainDocument.ActiveView.RequestDelayedRedraw(ViewRedrawRequests.Present);
      }
    }

    private void SetToDefault(object sender, RoutedEventArgs e)
    {
      VM.CollisionVM.LoadDefaults();
      // Marking the event handled stops it from routing any further.
      e.Handled = true;
    }
  }
}
