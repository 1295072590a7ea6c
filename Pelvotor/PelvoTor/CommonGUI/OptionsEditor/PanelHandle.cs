/*
 * Builds one options panel in which each child option of a set becomes a control in a grid. A
 * labelled control has a right-aligned label in column 1 and the control, possibly paired with a
 * lock icon, in column 2; an unlabelled control spans all three columns. Children are ordered by
 * user name unless the set's flags ask otherwise. Refresh passes each child its label and takes
 * back the label text and enabled state. The panel built with a spacer then widens all collected
 * labels to the widest one.
 */
using System;
using System.Collections.Generic;
using PelvoTor.Gui.Logic;
using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Events;
namespace PelvoTor.CommonGUI.OptionsEditor {
  public class PanelHandle : SetControlHandle<LogContainer> {
    public enum eSpacer {
      eADD_SPACER,
      eDONT_ADD_SPACER
    }
    /// <summary>
    /// Creates the panel with an empty panel id.
    /// </summary>
    public static PanelHandle CreatePanelHandle(Option optSet, CreateSettings fromSettings, eSpacer addSpacer) {
      return CreatePanelHandle(optSet,fromSettings,addSpacer,string.Empty);
    }
    /// <summary>
    /// Returns null when the set has no options for the current profile, or when no child produced
    /// a control and there is no custom option. The child CreateSettings uses the panel as parent
    /// and is disposed in finally, including on the early return.
    /// </summary>
    public static PanelHandle CreatePanelHandle(Option optSet, CreateSettings fromSettings, eSpacer addSpacer,string panelId) {
      bool has_controls = false;
      PanelHandle rv = new PanelHandle(optSet, fromSettings, panelId);
      var panel = rv.MyControl;
      ChangeManager global_changes = fromSettings.ChangeManager;
      var panel_layout = panel.Layout.AddGridPanel();
      panel_layout.LayoutProperties.Dock = DockPosition.LEFT;
      var set_settings = new CreateSettings(fromSettings, panel);
      try {
        LcUOptionSet opt_set = optSet.GetAsSet(set_settings.Lock);
        if (!opt_set.HasOptionsForProfile(fromSettings.ChangeManager.CurrentProfile)) {
          return null;
        }
        int num_opt = opt_set.GetNumOptions();
        LcUData data = new LcUData();
        rv.m_child_controls.Capacity = num_opt;
        string base_name = optSet.GetFullyQualifiedName(set_settings.Lock);
        //make an array so we can set their native order.
        List<KeyValuePair<string, int>> int_array = new List<KeyValuePair<string, int>>();
        int_array.Capacity = num_opt;
        // Pairs each child's user name with its index, and sorting these pairs gives the display
        // order. For example, children Zoom at 0 and Angle at 1 sort to Angle then Zoom, so grid
        // row 0 holds option 1.
        for (int i = 0;i != num_opt;i++) {
          Option child_qhandle = Option.CreateHandle(base_name, i, optSet.Root);
          int_array.Add(new KeyValuePair<string, int>(child_qhandle.GetUserName(fromSettings.Lock),i));
        }
        if ((opt_set.GetMyFlags() & LcUOptionSet.eFlags.DONT_SORT_BY_USER_NAME) == 0) {
          int_array.Sort(ByName);
        }
        for (int i = 0;i != num_opt;i++) {
          // Row i is the sorted position, while real_index addresses the option itself; a child
          // with no control leaves its row empty.
          int real_index = int_array[i].Value;
          Option child_option = Option.CreateHandle(optSet.OwnerPath, optSet.Index, real_index, optSet.Root);
          var ctrl = set_settings.CreateControl(child_option, ControlFactory.eLevel.eWITHIN_PANE);
          var lock_icon = LockIcon.TryCreateLockIconControl(ctrl,set_settings);
          if (ctrl != null) {
            has_controls = true;
            rv.m_child_controls.Add(ctrl);
            string lbl = ctrl.LabelText;
            LogLabel label = null;
            var stretch_mode = ctrl.ShouldStretch() ? NWDirection.Horizontal : NWDirection.None;
            if (!string.IsNullOrEmpty(lbl)) {
              label = new LogLabel();
              set_settings.Parent.AddControl(label);
              label.Text = lbl;
              label.AutoSize = false;
              label.AlignText = AlignH.Right;
              var l_il = panel_layout.AddControl(label);
              l_il.CellProperties = new CellProperties() { Col = 1, Row = i, Col_Nc = 1, AlignH = AlignH.Right, AlignV = AlignV.Center, StretchMode = NWDirection.None };
              AddWithOptionalLock(ctrl, lock_icon, panel_layout, set_settings.Parent, i, stretch_mode);
            }
            else {
              //we need to emulate a spanned column for DockPosition.Fill
              var il = panel_layout.AddControl(ctrl.Control);
              il.CellProperties = new CellProperties() { Col = 0, Col_Nc = 3, Row = i, StretchMode = stretch_mode };
            }
            // Null is stored for an unlabelled control, so m_child_labels stays index-aligned with
            // m_child_controls, which Refresh relies on.
            rv.m_child_labels.Add(label);
          }
        }
        // The spacer goes in the row after the last option and stretches both ways to take up the
        // remaining space.
        if (addSpacer == eSpacer.eADD_SPACER) {
          var spacer = panel_layout.AddSpacer();
          spacer.CellProperties = new CellProperties() { Col = 0, Row = num_opt, StretchMode = NWDirection.Both };
        }
        // A custom option counts as content even when there are no other controls. Its settings
        // button is added only to panels built without a spacer, and each click opens its own
        // option lock for the call.
        if (opt_set.HasCustomOption()) {
          has_controls = true;
          //add a programmatic control.  Note that we assume it has a GUI.
          if (addSpacer != eSpacer.eADD_SPACER) {
            LogButton opt_settings = new LogButton();
            set_settings.Parent.AddControl(opt_settings);
            opt_settings.Text = NWString.GetResString("RoamerGui_OptionsSettings");
            opt_settings.Clicked += (e,o) => {
              using(LcUOptionLock l = new PelvoTor.clr.LcUOptionLock()) {
                LcUOptionSet changing = optSet.GetAsSet(l);
                changing.DoCustomOption();
              }
            };
            panel_layout.AddControl(opt_settings);
          }
        }
      }
      finally {
        if (set_settings != null) {
          set_settings.Dispose();
        }
      }
      // Only a panel built with the spacer does the label width pass in Refresh.
      if (addSpacer == eSpacer.eADD_SPACER) {
        rv.m_top = true;
      }
      if (!has_controls) {
        return null;
      }
      return rv;
    }
    /// <summary>
    /// Skips children that the change manager marks invalid, leaving their input as the user left
    /// it. Each child's label goes out in RefreshState and may come back changed. Every label is
    /// added to settings.Labels, which nested children refreshed with the same settings also add
    /// to.
    /// </summary>
    public override void Refresh(CreateSettings settings, RefreshState stateSettings) {
      int num_controls = m_child_controls.Count;
      var optSet = Option.GetAsSet(settings.Lock);
      for (int v=0;v != num_controls;++v) {
        var control = m_child_controls[v];
        if (ChangeManager.GetIsInvalid(control)) { continue; }
        var child_settings = new RefreshState();
        var label = m_child_labels[v];
        if (label != null) {
          child_settings.Label = label.Text;
        }
        control.Refresh(settings, child_settings);
        string run_label = child_settings.Label;
        if (label != null) {
          if (run_label != label.Text) {
            label.Text = run_label;
          }
          settings.Labels.Add(label);
        }
        control.Control.Enabled = child_settings.Enabled;
      }
      // Labels are measured with the dialog font. For example, labels 60 and 95 pixels wide both
      // become 95 pixels, so the control column lines up.
      if (m_top) {
        // fix labels to be the same width
        int widest = 0;
        for (int i = 0;i<settings.Labels.Count;++i){
          var w = settings.Labels[i];
          string txt = w.Text;
          int this_width = System.Windows.Forms.TextRenderer.MeasureText(txt, DisplaySettings.DialogFont).Width;
          if (widest < this_width) {
            widest = this_width;
         }
        }
        foreach (var label in settings.Labels) {
          label.Size = new System.Drawing.Size(widest, label.Size.Height);  
        }
      }
    }
    /// <summary>
    /// Covers only children that produced a control, in display order.
    /// </summary>
    public System.Collections.Generic.IEnumerator<ControlHandle> ControlEnumerator {
      get { return m_child_controls.GetEnumerator(); }
    }
        /// <summary>
        /// Tries this panel first, then each child in display order, and stops at the first one
        /// that accepts the option.
        /// </summary>
        public override bool TrySelectOption(Option opt) {
            if (base.TrySelectOption(opt)) {
                return true;
            }
            int num_controls = m_child_controls.Count;
            for (int i=0;i != num_controls;++i) {
                var control = m_child_controls[i];
                var o = control.TrySelectOption(opt);
                if (o) {
                    return true;
                }
            }
            return false;
        }
    List<ControlHandle> m_child_controls = new List<ControlHandle>();
    List<LogLabel> m_child_labels = new List<LogLabel>();
    /// <summary>
    /// The constructors are private, so panels come only from CreatePanelHandle.
    /// </summary>
    PanelHandle(Option optSet, CreateSettings fromSettings):base(optSet, fromSettings) {
    }
    PanelHandle(Option optSet, CreateSettings fromSettings, string panelId):base(optSet, fromSettings, panelId)
    {
    }
    /// <summary>
    /// string.Compare on two strings is culture-sensitive, and List.Sort is not stable, so equal
    /// names may come out in either order.
    /// </summary>
    static int ByName(KeyValuePair<string,int> left, KeyValuePair<string,int> right) {
      return string.Compare(left.Key,right.Key);
    }
    /// <summary>
    /// With a lock icon, the control and icon are combined in a LogControlPair added to the parent.
    /// Either way, the result goes in column 2 of row arrayPos, aligned left and top.
    /// </summary>
    static void AddWithOptionalLock(ControlHandle control, LogControl lockIcon, PelvoTor.Gui.Interface.IControlLayout gridLayout, ILogicalContainer parent, int arrayPos, NWDirection strechMode) {
      LogControl insert = null;
      if (lockIcon != null) {
        insert = new LogControlPair(control.Control, lockIcon);
        parent.AddControl(insert);
      }
      else {
        insert = control.Control;
      }
      var ilayout = gridLayout.AddControl(insert);
      ilayout.CellProperties = new CellProperties(){Col = 2, Row = arrayPos, AlignH = PelvoTor.Gui.Interface.AlignH.Left, AlignV = PelvoTor.Gui.Interface.AlignV.Top, StretchMode = strechMode};
    }
    /// <summary>
    /// Rebuilds each child's handle under this panel's new owner path and index while keeping the
    /// child's own index, so the existing controls follow the new option without being recreated.
    /// </summary>
    protected override void SetNewOptionDerrived() {
      base.SetNewOptionDerrived();
      int pindex = Option.Index;
      string panelPath = Option.OwnerPath;
      foreach (ControlHandle child in m_child_controls) {
        var orig = child.Option;
        var edited = Option.CreateHandle(panelPath,pindex,orig.Index,Option.Root);
        child.SetNewOption(edited);
      }
    }
    /// <summary>
    /// True only for a panel created with a spacer.
    /// </summary>
    bool m_top;
  }
}
