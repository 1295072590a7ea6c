/*
 * Edits a set of up to six clip planes. A list shows each plane's normal, distance and disabled
 * state, and the distance box, normal combo and enabled check box below it edit whichever plane is
 * selected. Assigning ClipPlanes rebuilds the list through RefreshPlanes and selects the first
 * plane, and each selection change reloads the editors from that plane. Distance and normal edits
 * are written into the set through Edit, and RefreshPlanes then rewrites the list text. Distances
 * are stored in the file unit and shown in the preferred display unit, and two flags, m_updating
 * and m_text_changing, keep the editors and the set from feeding changes back into each other.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Events;
using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Utilities;
namespace PelvoTor.CommonGUI {
  public class ClipPlaneBar : EntryControlBar {
    /// <summary>
    /// Runs after the field initializers, so the display unit and format used for the unit
    /// abbreviation are already read. CreatePlanes only builds the shared preset table on the first
    /// construction.
    /// </summary>
    public ClipPlaneBar() : base(NWString.GetResString("GenericGUI_SectionPlanes"), false) {
      CreatePlanes();
      LcOaUnit.GetUnitAbbreviation(m_disp_unit, m_disp_format, out m_disp_unit_ext);
      m_list.Width = 250;
      m_dist_label = new LogLabel(){Text = NWString.GetResString("GenericGUI_Distance") + " (" + m_disp_unit_ext + ")"};
      m_plane_label = new LogLabel(){Text = NWString.GetResString("GenericGUI_Plane")};
      m_enabled_label = new LogLabel(){Text = NWString.GetResString("GenericGUI_ClipPlaneEnabled")};
      var resource_names = new []{"ListAdd.png", "ListRemove.png"};
      var imgs = ImageUtils.LoadImages(resource_names);
      m_add.Image = imgs[0];
      m_delete.Image = imgs[1];
      m_add.Clicked += m_add_Clicked;
      m_delete.Clicked += m_delete_Clicked;
      m_list.SelectedIndexChanged += m_list_SelectedIndexChanged;
      m_plane.SelectionUpdated += m_plane_SelectionUpdated;
      m_distance.TextChanged += m_distance_TextChanged;
      // Leaving the distance box or the normal combo rebuilds the list, which also picks up
      // changes that are not refreshed when made, such as a toggled enabled box.
      m_distance.FocusChanged += (e, o) => RefreshPlanes();
      m_plane.FocusChanged += (e, o) => RefreshPlanes();
      // Lets Up and Down in the distance box step through the list without leaving the box.
      m_distance.KeyUp += m_distance_KeyUp;
      m_enabled.CheckStateEvent += m_enabled_CheckStateEvent;
    }
    public ILogicalControl DistControl{get{return m_distance;}}
    public ILogicalControl DistControlLabel{get{return m_dist_label;}}
    public ILogicalControl EnableControl{get{return m_enabled;}}
    public ILogicalControl EnableControlLabel{get{return m_enabled_label;}}
    public ListBox List{get{return m_list;}}
    public ILogicalControl PlaneControl{get{return m_plane;}}
    public ILogicalControl PlaneControlLabel{get{return m_plane_label;}}
    public ILogicalControl AddButton{get{return m_add;}}
    public ILogicalControl DeleteButton{get{return m_delete;}}
    /// <summary>
    /// Setting the set rebuilds the list. On a non-empty set, choosing index 0 raises
    /// SelectedIndexChanged, which loads the first plane into the editors; an empty set leaves
    /// nothing selected.
    /// </summary>
    public LcOaClipPlaneSet ClipPlanes {
      set {
        m_planes = value;
        RefreshPlanes();
        if (value.Size() != 0) {
          m_list.SelectedIndex = 0;
        }
      }
      get {
        return m_planes;
      }
    }
    /// <summary>
    /// Rewrites every list entry from the plane set, then restores the previous selection if that
    /// index still exists. For example, after deleting the last of three planes while index 2 is
    /// selected, 2 is not below 2, so nothing is selected afterwards.
    /// </summary>
    public void RefreshPlanes() {
      int old_index = SelectedPlane;
      m_list.Items.Clear();
      if (m_planes == null) {
        return;
      }
      string distance_fmt = NWString.GetResString("GenericGUI_ParsePlaneDistance{0}{1}");
      int num_planes = m_planes.Size();
      int have_planes = m_list.Items.Count;
      // Placeholders bring the list to one entry per plane, so the loop below can assign each
      // entry by index.
      int diff = num_planes-have_planes;
      if (diff > 0) {
        for (;diff != 0;diff--) {
          m_list.Items.Add("(placeholder)");
        }
      }
      else if (diff < 0) {
        for (;diff != 0;diff++) {
          m_list.Items.RemoveAt(0);
        }
      }
      for (int i = 0;i != num_planes;++i) {
        var plane = m_planes.Get(i);
        var vec = plane.GetPlane().GetNormal();
        // A normal that matches a preset is shown by the preset's name; any other normal is shown
        // as parsed vector text. The distance is converted from the file unit to the display unit,
        // the unit abbreviation is appended, and both go into the resource format string.
        var match = MatchPlane(vec);
        string vec_name = null;
        if (match != null) {
          vec_name = match.Name;
        }
        else {
          vec_name = VecUtils.ParseVec((LcLBaseVec3f)vec);
        }
        double dist = plane.GetPlane().GetDistance();
        dist = LcOaUnit.Convert(dist, m_file_unit, m_disp_unit);
        string dist_txt;
        LcOaUnit.PrettyPrint(dist, m_disp_unit, out dist_txt);
        dist_txt = dist_txt + " " + m_disp_unit_ext;
        vec_name = string.Format(distance_fmt, vec_name, dist_txt);
        if (!plane.GetEnable()) {
          vec_name = NWString.GetResString("GenericGUI_PlaneDisabled")+vec_name;
        }
        m_list.Items[i] = vec_name;
      }
      // Restoring the selection raises SelectedIndexChanged, which reloads the editors. While a
      // typed distance is being stored, m_text_changing keeps that reload from overwriting the
      // text box.
      if (old_index != -1 && old_index < num_planes) {
        m_list.SelectedIndex = old_index;
      }
      UpdateButtons();
    }
    public const int NO_SELECTION = -1;
    /// <summary>
    /// Caps the number of planes the add button allows, and sets the size of the preset table.
    /// </summary>
    const uint N_PLANES = 6;
    public int SelectedPlane {
      set {
        m_list.SelectedIndex = value;
      }
      get {
        return m_list.SelectedIndex;
      }
    }
    /// <summary>
    /// Add is allowed below six planes. Delete needs a selection and at least two planes, so the
    /// button is disabled on the last plane. The selection test runs first, so Size is not called
    /// when nothing is selected.
    /// </summary>
    void UpdateButtons() {
      m_add.Enabled = m_planes != null && m_planes.Size() < N_PLANES;
      m_delete.Enabled = SelectedPlane != NO_SELECTION && m_planes.Size() > 1;
    }
    /// <summary>
    /// Removes the selected plane. RefreshPlanes then keeps the same index selected if a plane now
    /// sits there; otherwise the selection is cleared.
    /// </summary>
    void m_delete_Clicked(object sender, EventArgs e) {
      if (m_planes == null) {
        return;
      }
      int index = SelectedPlane;
      if (index == NO_SELECTION) {
        return;
      }
      m_planes.Erase(index);
      RefreshPlanes();
    }
    /// <summary>
    /// Appends a copy of the selected plane, or a default-constructed plane when nothing is
    /// selected. The copy is taken into dup before Edit is called at index Size, one past the last
    /// entry, and is then written into that entry. The selection stays on the source plane.
    /// </summary>
    void m_add_Clicked(object sender, EventArgs e) {
      if (m_planes == null) {
        return;
      }
      LcOaClipPlane dup = new LcOaClipPlane();
      int index = SelectedPlane;
      if (index != NO_SELECTION) {
        dup.SetFrom(m_planes.Get(index));
      }
      var new_plane = m_planes.Edit(m_planes.Size());
      new_plane.SetFrom(dup);
      RefreshPlanes();
    }
    /// <summary>
    /// Loads the editors from the newly selected plane. m_updating is held for the whole load, so
    /// the distance and combo handlers ignore the values set here instead of writing them back.
    /// </summary>
    void m_list_SelectedIndexChanged(object sender, EventArgs e) {
      UpdateButtons();
      m_updating = true;
      int index = SelectedPlane;
      // With nothing selected the editors are disabled and cleared, and the distance shows 0.
      if (index == NO_SELECTION) {
        m_distance.Enabled = false;
        m_distance.Text = 0.ToString();
        m_plane.Enabled = false;
        m_plane.Clear();
        m_enabled.Enabled = false;
      }
      else {
        var plane = m_planes.Get(index);
        bool enabled = plane.GetEnable();
        m_enabled.Checked = enabled;
        m_enabled.Enabled = true;
        // Skipped when the selection change comes from RefreshPlanes while the user is typing, so
        // their text is not replaced by the reformatted value.
        if (!m_text_changing) {
          double dist = plane.GetPlane().GetDistance();
          dist = LcOaUnit.Convert(dist, m_file_unit, m_disp_unit);
          string text;
          LcOaUnit.PrettyPrint(dist, m_disp_unit, out text);
          m_distance.Text = text;
        }
        m_distance.Enabled = enabled;
        var plane_vec = plane.GetPlane().GetNormal();
        var matching_plane = MatchPlane(plane_vec);
        // The combo is rebuilt each time: the six presets in table order, then a custom entry
        // whose data is null. For example, a normal of (0,0,-1) selects the minus-Z preset, while
        // (0,0.6,0.8) matches none and selects the custom entry.
        m_plane.Clear();
        foreach (Plane maybe in s_planes) {
          var item = new NWListItem(maybe.Name,maybe);
          m_plane.AddItem(item);
          if (maybe == matching_plane) {
            m_plane.SelectedItem = item;
          }
        }
        var custom = new NWListItem(NWString.GetResString("GenericGUI_CustomPlane"),null);
        m_plane.AddItem(custom);
        if (matching_plane == null) {
          m_plane.SelectedItem = custom;
        }
        // but if the vector does not match one of the presets, we switch to the custom plane.  
        m_plane.Enabled = enabled;
      }
      m_updating = false;
    }
    /// <summary>
    /// Writes the check box state to the selected plane, and enables the distance and normal
    /// editors only for an enabled plane. The list text and its disabled prefix are not rebuilt
    /// here; the next RefreshPlanes updates them.
    /// </summary>
    void m_enabled_CheckStateEvent(NWCheckState newState) {
      int index = SelectedPlane;
      if (index < 0) {
        return;
      }
      var plane = m_planes.Edit(index);
      bool enabled = newState == NWCheckState.Checked ? true : false;
      plane.SetEnable(enabled);
      m_plane.Enabled = enabled;
      m_distance.Enabled = enabled;
    }
    /// <summary>
    /// Text that does not parse as a double, such as an empty box, changes nothing. A parsed value
    /// is converted from the display unit to the file unit before SetPlaneDistance, the reverse of
    /// the conversion used for display.
    /// </summary>
    void m_distance_TextChanged(string text) {
      if (m_updating) {
        return;
      }
      if (m_text_changing) {
        return;
      }
      double value;
      if (double.TryParse(text, out value)) {
        value = LcOaUnit.Convert(value, m_disp_unit, m_file_unit);
        var plane = m_planes.Edit(SelectedPlane);
        plane.SetPlaneDistance(value);
        // m_text_changing spans the refresh, so the selection restore inside it does not rewrite
        // the box, and any TextChanged raised meanwhile is ignored.
        m_text_changing = true;
        RefreshPlanes();
        m_text_changing = false;
      }
    }
    /// <summary>
    /// Applies a combo choice as the selected plane's normal. A preset supplies its vector
    /// directly, while the custom entry, whose data is null, opens InputUnitVec seeded with the
    /// current normal. A cancelled or refused dialog, or a deselection event, leaves vec null, so
    /// the plane is unchanged, but RefreshPlanes still runs.
    /// </summary>
    void m_plane_SelectionUpdated(IListItem listItem, bool selected) {
      if (m_updating) {
        return;
      }
      m_updating = true;
      LcLUnitVec3f vec = null;
      if (selected) {
        Plane custom = listItem.Data as Plane;
        if (custom == null) {
          //the current vector is the user-defined one.  Figure it out!
          var current = m_planes.Get(SelectedPlane).GetPlane().GetNormal();
          vec = InputUnitVec(current);
          //null value indicates an unsuccessful edit.  In which case do nothing.
        }
        else {
          vec = custom.Vec;
        }
      }
      if (vec != null) {
        var control = m_planes.Edit(SelectedPlane);
        // The normal is replaced on the plane value, which is stored back with SetPlane; the
        // distance read with it is kept.
        var plane = control.GetPlane();
        plane.SetNormal(vec);
        control.SetPlane(plane);
      }
      RefreshPlanes();
      m_updating = false;
    }
    /// <summary>
    /// Up selects the previous plane and Down the next, stopping at either end: with three planes,
    /// Up at index 0 and Down at index 2 do nothing.
    /// </summary>
    void m_distance_KeyUp(object sender, NWKeyArgs e) {
      int index = SelectedPlane;
      switch(e.Key) {
      case Keys.Up:
        if (index > 0) {
          SelectedPlane = index - 1;
        }
        break;
      case Keys.Down:
        if (index < m_planes.Size() - 1) {
          SelectedPlane = index + 1;
        }
        break;
      default:
        //do nothing
        break;
      }
    }
    /// <summary>
    /// Asks for a vector in a modal dialog prefilled with current, or with (0,1,0) when current is
    /// null. On OK, a vector shorter than the LcLVec.GetResop tolerance is refused with a message.
    /// Any other vector is normalised, so (0,0,2) becomes (0,0,1), which MatchPlane reports as the
    /// plus-Z preset. Cancel or a refused vector returns null.
    /// </summary>
    static LcLUnitVec3f InputUnitVec(LcLBaseVec3f current) {
      if (current == null) {
        current = new LcLVec3f(0,1,0);
      }
      var vec_box = new VecEntryControl();
      var dlg = new LogDialog(vec_box, DialogButtons.OKCancel,NWString.GetResString("GenericGUI_DefineUpVector"));
      vec_box.SetCaptions(VecEntryControl.XYZLabels);
      vec_box.Value = new LcLVec3f(current.GetValue(0),current.GetValue(1),current.GetValue(2));
      if (dlg.ShowModal() == NWDialogResult.OK) {
        var new_vec = vec_box.Value;//this is LcLVec3f
        var len = new_vec.Length();
        if (len < LcLVec.GetResop()) {
          NWMessageBox.Show(NWString.GetResString("GenericGUI_NotUnitVector"));
        }
        else {
          new_vec.Normalize();
          return new LcLUnitVec3f(new_vec);
        }
      }
      return null;
    }
    /// <summary>
    /// Set while the editors are being loaded from a plane, so their change handlers do not write
    /// back.
    /// </summary>
    bool m_updating;
    /// <summary>
    /// Set while a typed distance is being stored and the list refreshed, so the distance box keeps
    /// the user's text.
    /// </summary>
    bool m_text_changing;
    /// <summary>
    /// Builds the preset table once for all instances; later calls return at once. Names are looked
    /// up from the resource keys at build time, and the order here is the combo order.
    /// </summary>
    static void CreatePlanes() {
      if (s_planes != null) {
        return;
      }
      s_planes = new Plane[N_PLANES];
      s_planes[0] = new Plane(new LcLUnitVec3f(1,0,0),"GenericGUI_PlusX");
      s_planes[1] = new Plane(new LcLUnitVec3f(-1,0,0),"GenericGUI_MinusX");
      s_planes[2] = new Plane(new LcLUnitVec3f(0,1,0),"GenericGUI_PlusY");
      s_planes[3] = new Plane(new LcLUnitVec3f(0,-1,0),"GenericGUI_MinusY");
      s_planes[4] = new Plane(new LcLUnitVec3f(0,0,1),"GenericGUI_PlusZ");
      s_planes[5] = new Plane(new LcLUnitVec3f(0,0,-1),"GenericGUI_MinusZ");
    }
    /// <summary>
    /// Returns the first preset whose vector VecUtils.Equals reports equal to vec. It returns null
    /// when none matches, and callers show that as a custom plane.
    /// </summary>
    static Plane MatchPlane(LcLUnitVec3f vec) {
      for (uint i = 0;i != N_PLANES;++i) {
        Plane m = s_planes[i];
        if (VecUtils.Equals((LcLBaseVec3f)m.Vec,(LcLBaseVec3f)vec)) {
          return m;
        }
      }
      return null;
    }
    string m_disp_unit_ext;
    LogButton m_add = new LogButton();
    LogButton m_delete = new LogButton();
    ListBox m_list = new ListBox();
    LogNumericTextBox m_distance = new LogNumericTextBox();
    LogCombo m_plane = new LogCombo();
    LogLabel m_dist_label;
    LogLabel m_plane_label;
    LogLabel m_enabled_label;
    LogCheckBox m_enabled = new LogCheckBox();
    /// <summary>
    /// Null until ClipPlanes is assigned; the add and delete handlers return early while it is
    /// null.
    /// </summary>
    LcOaClipPlaneSet m_planes;
    /// <summary>
    /// ancillary class for information 
    /// </summary>
    class Plane {
      /// <summary>
      /// Resolves the resource key to its display name once, at construction.
      /// </summary>
      public Plane(LcLUnitVec3f vec, string name) {
        m_vec = vec;
        m_name = NWString.GetResString(name);
      }
      public LcLUnitVec3f Vec{get{return m_vec;}}
      public string Name{get{return m_name;}}
      LcLUnitVec3f m_vec;
      string m_name;
    }
    static Plane[] s_planes;
    /// <summary>
    /// The units are read once, when the bar is created; nothing here reads them again.
    /// </summary>
    LcOaUnit.Linear m_disp_unit = LcOaUnitProps.GetLinearUnitPref();
    LcOaUnit.Linear m_file_unit = UnitUtils.FileUnitInterface.Units;
    LcOaUnit.LinearDisplayFormat m_disp_format = LcOaUnitProps.GetLinearFormatPref();
  }
}
