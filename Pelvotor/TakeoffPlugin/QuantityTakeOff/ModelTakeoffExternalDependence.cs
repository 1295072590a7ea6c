/*
 * Gathers the plugin's outside state behind virtual members: the workbook pane plugin, the
 * workbook window view model and the current takeoff selection of the main document. Each member
 * reads a static instance on every call, except the selection, which is captured once when the
 * object is built. Because all are virtual, a subclass can replace them without the live plugin or
 * view model.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.VM;

namespace Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff
{
  public class ModelTakeoffExternalDependence
  {
    public ModelTakeoffExternalDependence()
    {
      WorkbookWindowVM = new WorkbookWindowVMProxy();

      CurrentTakeoffSelection = null;
      // With no main document DocTakeoff is null and the selection stays null.
      if (null != DocTakeoff)
      {
        CurrentTakeoffSelection = DocTakeoff.CurrentSelection;
      }
    }

    public virtual bool WorkbookPaneVisible
    {
      get
      {
        // Reads MyPlugin without a null check, so callers test WorkbookPaneIsNull first.
        return TakeoffWorkbookPanePlugin.MyPlugin.Visible;
      }
    }

    public virtual bool WorkbookPaneIsNull
    {
      get
      {
        return null == TakeoffWorkbookPanePlugin.MyPlugin;
      }
    }

    public virtual TakeoffSelection CurrentTakeoffSelection { get; set; }

    public virtual WorkbookWindowVMProxy WorkbookWindowVM { get; protected set; }

    /// <summary>
    /// Returns null when there is no main document, unlike SheetManager's own accessor.
    /// </summary>
    protected static DocumentTakeoff DocTakeoff
    {
      get
      {
        if (null == Application.MainDocument)
        {
          return null;
        }

        return Application.MainDocument.GetTakeoff();
      }
    }
  }

  /// <summary>
  /// Forwards to TakeoffWorkbookWindowVM.Instance; every member but IsNull dereferences it
  /// directly, so IsNull should be checked before the others.
  /// </summary>
  public class WorkbookWindowVMProxy
  {
    public virtual bool IsNull
    {
      get
      {
        return null == TakeoffWorkbookWindowVM.Instance;
      }
    }

    public virtual bool IsItemView
    {
      get
      {
        return TakeoffWorkbookWindowVM.Instance.IsItemView;
      }
    }

    public virtual void SelectRowinItemViewTree(long rowID, Autodesk.Pelvotor.Api.Interop.LcTkTableEnum entity_type)
    {
      TakeoffWorkbookWindowVM.Instance.SelectRowinItemViewTree(rowID, entity_type);
    }

    public virtual void SelectRowsinObjectViewPanel(System.Collections.Generic.List<long> object_ids, Autodesk.Pelvotor.Api.Interop.LcTkTableEnum parent_type, long parent_id)
    {
      TakeoffWorkbookWindowVM.Instance.SelectRowsinObjectViewPanel(object_ids, parent_type, parent_id);
    }

    public virtual void SelectRowsinItemViewTree(System.Collections.ObjectModel.Collection<System.Collections.Generic.KeyValuePair<long, Autodesk.Pelvotor.Api.Interop.LcTkTableEnum>> row_ids)
    {
      TakeoffWorkbookWindowVM.Instance.SelectRowsinItemViewTree(row_ids);
    }

    public virtual bool IsTakeoffHidden
    {
      get
      {
        return TakeoffWorkbookWindowVM.Instance.IsTakeoffHidden;
      }
    }

    public virtual bool IsOthersHidden
    {
      get
      {
        return TakeoffWorkbookWindowVM.Instance.IsOthersHidden;
      }
    }
  }
}
