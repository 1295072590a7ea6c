/*
 * Saves and restores a split container's splitter position: GetLayout records the distance under
 * the control's Name, and SetLayout applies a saved distance. A fixed splitter is neither saved
 * nor restored.
 */
#region Namespaces
using System;
using PelvoTor.Gui.Layout;
#endregion

#region PelvoTor.Gui.WinformsWrappers namespace

namespace PelvoTor.Gui.WinformsWrappers
{
  public class NWSplitContainer : System.Windows.Forms.SplitContainer, ISerialiseLayout
  {
    #region ISerialiseLayout Members
    public void SetLayout(NWDialogControlLayout layout)
    {
      if (IsSplitterFixed)
      { return; }

      DialogSplitterLayout splitterLayout = layout as DialogSplitterLayout;
      // The layout applies only to the control whose Name matches its LayoutId.
      if (splitterLayout.LayoutId == this.Name)
      {
        SplitterDistance = splitterLayout.SplitterDistance;
      }
    }

    public NWDialogControlLayout GetLayout()
    {
      if (String.IsNullOrEmpty(Name) || IsSplitterFixed)
      { return null; }

      return new DialogSplitterLayout()
      {
        LayoutId = Name,
        SplitterDistance = SplitterDistance
      };
    }
    #endregion
  }
}

#endregion
