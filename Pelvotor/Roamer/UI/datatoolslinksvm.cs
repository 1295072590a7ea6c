/*
 * Wraps one DataTools link for display as a title and an active flag tied to the link's position.
 * Setting Checked asks DataTools to change the link's state and keeps whatever state DataTools
 * reports back. When activation is refused for a link that DataTools reports as not useful, a
 * message box lists the detected problems.
 */
namespace Autodesk.Pelvotor.Roamer.UI
{
  using LcUi = Gui.Common;
  using Api = Autodesk.Pelvotor.Api;
  using Gui = Autodesk.Pelvotor.Gui;
  using NwInterop = Autodesk.Pelvotor.Api.Interop;
  using System.Collections.Generic;
  using System.Linq;
  using Autodesk.Pelvotor.Api.Interop;
  using Autodesk.Pelvotor.Gui;
  using Autodesk.Pelvotor.Roamer.Interop;

  public class DataToolsLinksVM : LcUi.VM.BaseVM
  {
    public string Title {
      get { return this.m_title; }
      set {
        if (value != this.m_title)
        {
          this.m_title = value;
          this.OnPropertyChanged("Title");
        }
      }
    }
    string m_title;

    /// <summary>
    /// Position of the link in DataTools; it stays valid only until the list changes, after which
    /// the view models are rebuilt.
    /// </summary>
    int m_idx;
    bool m_checked;
    Roamer.Interop.DataTools m_datatools;

    public DataToolsLinksVM(Roamer.Interop.DataTools datatools, string name, int idx, bool is_checked) : base("LinksVM")
    {
      this.m_title = name;
      this.m_checked = is_checked;
      this.m_datatools = datatools;
      this.m_idx = idx;
    }
    public bool Checked {
      get { return this.m_checked; }
      set {
        if (this.m_checked != value) {
          // DataTools decides the outcome, so the returned value, not the requested one, becomes
          // the state.
          var result_from_datatools = this.m_datatools.SetIsActive(this.m_idx, value);
          // For example, unchecking an active link that DataTools deactivates returns false, which
          // differs from true, so the change is stored and announced.
          if (result_from_datatools != this.m_checked)
          {
            this.m_checked = result_from_datatools;
            this.OnPropertyChanged("Checked");
          }
          else if (!result_from_datatools && !this.m_datatools.IsUseful(this.m_idx))
          { //! because we want to prevent an already-failed link from throwing errors when disabled
            // Reached when the state did not change, as when checking an inactive link returns
            // false. Each category adds at most one message, however many of its checks fail.
            var errors = new List<string>();
            if (this.m_datatools.hasNoSQL(this.m_idx) || this.m_datatools.hasNoParsedSQL(this.m_idx) || this.m_datatools.hasInvalidSQL(this.m_idx)) {
              errors.Add(PelvoTor.clr.LcUResource.FindString("RoamerUI_UIString_DataToolsInvalidSQL", "*Invalid SQL"));
            }
            if (this.m_datatools.hasNoConnection(this.m_idx) || this.m_datatools.hasNoParsedConnection(this.m_idx) || this.m_datatools.hasInvalidConnection(this.m_idx)) {
                errors.Add(PelvoTor.clr.LcUResource.FindString("RoamerUI_UIString_DataToolsInvalidConnection", "*Invalid Connection"));
            }
            if (this.m_datatools.hasNoFields(this.m_idx)) {
              errors.Add(PelvoTor.clr.LcUResource.FindString("RoamerUI_UIString_DataToolsNoFields", "*No Fields"));
            }

            // Messages are formatted one per line under a header; when no recognised cause is
            // found, a generic message is shown instead.
            if (errors.Count > 0) {
              var item_format_str = PelvoTor.clr.LcUResource.FindString("RoamerUI_UIString_DataToolsErrorItemFormat", "*  - {0}");
              var undeindented_error_list = string.Join("\n", errors.ToList().Select(s => { return string.Format(item_format_str, s); }));
              Gui.NWMessageBox.Show(PelvoTor.clr.LcUResource.FindString("RoamerUI_UIString_DataToolsErrorMessage", "*Unable to activate link due to the following errors:") + "\n" + undeindented_error_list);
            } else {
              Gui.NWMessageBox.Show(PelvoTor.clr.LcUResource.FindString("RoamerUI_UIString_DataToolsNoSpecificErrorMessage", "*Unable to activate link due to an unknown error."));
            }
          }
        }
      }
    }
  }
}
