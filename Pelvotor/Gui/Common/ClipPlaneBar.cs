/*
 * Edits a ClipPlaneSet through a list of its planes plus a distance box, an orientation combo and
 * an enabled check box. RefreshPlanes rebuilds each row from the set, and selecting a row fills
 * the editors from that plane; editor events write back to the plane and refresh again. Two flags
 * break the feedback loops: m_updating hides editor events raised while the editors are being
 * filled, and m_text_changing stops a refresh caused by typing from overwriting the typed text.
 * Distances are stored in file units and shown in the preferred display units.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Api.Interop;
using NWDrawing = System.Drawing;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Gui;
using Application = Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.Gui.Common
{
	using PelvoTor.clr;
	public class ClipPlaneBar : EntryControlBar
	{
		/// <summary>
		/// Same value ListBox.SelectedIndex reports when no row is selected, so SelectedPlane is
		/// compared with it directly.
		/// </summary>
		public const int NO_SELECTION = -1;

		/// <summary>
		/// Length of s_planes; MatchPlane loops up to it, so it must equal the number of entries
		/// CreatePlanes fills.
		/// </summary>
		private const uint N_PLANES = 6;

		private class Plane
		{
			private UnitVector3D m_vec;
			private string m_name;
			public Plane(UnitVector3D vec, string name)
			{
				m_vec = vec;
				m_name = Application.Resources.GetStringSafe(name);
			}
			public UnitVector3D Vec
			{
				get { return m_vec; }
			}
			public string Name
			{
				get { return m_name; }
			}
		}

		private ListBox m_list = new ListBox();
		private LogButton m_add = new LogButton();
		private LogButton m_delete = new LogButton();
		private LogNumericTextBox m_distance = new LogNumericTextBox();
		private LogLabel m_dist_label;
		private LogCombo m_plane = new LogCombo();
		private LogLabel m_plane_label;
		private LogCheckBox m_enabled = new LogCheckBox();
		private LogLabel m_enabled_label;

		private bool m_updating = false;
		private bool m_text_changing = false;
		/// <summary>
		/// Read once per bar; every distance read or written is converted between m_file_unit and
		/// m_disp_unit.
		/// </summary>
		private Units m_disp_unit = (Units)LcOaUnitProps.GetLinearUnitPref();
		private string m_disp_unit_ext;
		private Units m_file_unit = UnitWatcher.LinearFileUnits;
		private LcOaUnitLinearDisplayFormat m_disp_format = LcOaUnitProps.GetLinearFormatPref();
		private ClipPlaneSet m_planes;
		/// <summary>
		/// Shared by all bars and filled lazily by CreatePlanes; m_list_SelectedIndexChanged
		/// compares its entries by reference.
		/// </summary>
		static Plane[] s_planes;

		public ClipPlaneBar()
			: base(Application.Resources.GetStringSafe("GenericGUI_SectionPlanes"), false)
		{
			CreatePlanes();
			// The abbreviation is also appended to every distance in the list rows, so it is
			// fetched before any refresh.
			LcOaUnit.GetUnitAbbreviation(m_disp_unit, m_disp_format, out m_disp_unit_ext);
			m_list.Width = 250;
			m_dist_label = new LogLabel();
			m_dist_label.Text = Application.Resources.GetStringSafe("GenericGUI_Distance") + " (" + m_disp_unit_ext + ")";
			m_plane_label = new LogLabel();
			m_plane_label.Text = Application.Resources.GetStringSafe("GenericGUI_Plane");
			m_enabled_label = new LogLabel();
			m_enabled_label.Text = Application.Resources.GetStringSafe("GenericGUI_ClipPlaneEnabled");
			string[] image_names = { "ListAdd.png", "ListRemove.png" };
			NWDrawing.Image[] images = ImageUtils.LoadImages(image_names);
			m_add.Image = images[0];
			m_delete.Image = images[1];
			m_add.Clicked += m_add_Clicked;
			m_delete.Clicked += m_delete_Clicked;
			m_list.SelectedIndexChanged += m_list_SelectedIndexChanged;
			m_plane.SelectionUpdated += m_plane_SelectionUpdated;
			m_distance.TextChanged += m_distance_TextChanged;
			// A focus change on the distance box or combo rebuilds the rows, which is how an
			// enabled toggle reaches the list text.
			m_distance.FocusChanged += delegate(Object a, EventArgs b)
			{
				RefreshPlanes();
			};
			m_plane.FocusChanged += delegate(Object a, EventArgs b)
			{
				RefreshPlanes();
			};
			m_distance.KeyUp += m_distance_KeyUp;
			m_enabled.CheckStateEvent += m_enabled_CheckStateEvent;
		}

		public ILogicalControl DistControl
		{
			get
			{
				return m_distance;
			}
		}

		public ILogicalControl DistControlLabel
		{
			get
			{
				return m_dist_label;
			}
		}

		public ILogicalControl EnableControl
		{
			get
			{
				return m_enabled;
			}
		}

		public ILogicalControl EnableControlLabel
		{
			get
			{
				return m_enabled_label;
			}
		}

		public ListBox List
		{
			get
			{
				return m_list;
			}
		}


		public ILogicalControl PlaneControl
		{
			get
			{
				return m_plane;
			}
		}

		public ILogicalControl PlaneControlLabel
		{
			get
			{
				return m_plane_label;
			}
		}

		public ILogicalControl AddButton
		{
			get
			{
				return m_add;
			}
		}

		public ILogicalControl DeleteButton
		{
			get
			{
				return m_delete;
			}
		}

		/// <summary>
		/// When the new set has planes, the first one is selected so the editors are filled.
		/// </summary>
		public Autodesk.Pelvotor.Api.ClipPlaneSet ClipPlanes
		{
			get
			{
				return m_planes;
			}
			set
			{
				m_planes = value;
				RefreshPlanes();
				if(value.Size() > 0)
				{
					m_list.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// Each row is the axis name or vector text plus the distance, converted to display units,
		/// pretty-printed and given the unit abbreviation, merged by a localized format string,
		/// with a localized prefix if the plane is disabled. Example: a +Z plane at 0.25 m shown in
		/// millimetres passes the +Z name as {0} and the printed 250 plus abbreviation as {1}.
		/// </summary>
		public void RefreshPlanes()
		{
			int old_selected = SelectedPlane;
			m_list.Items.Clear();
			if(m_planes == null)
			{
				return;
			}
			string parse_plane_dist = Application.Resources.GetStringSafe("GenericGUI_ParsePlaneDistance{0}{1}");
			int count = m_planes.Size();
			// After Clear the list is empty, so delta equals count and that many placeholder rows
			// are added, then overwritten by index.
			int delta = count - m_list.Items.Count;
			if(delta > 0)
			{
				for(; delta != 0; delta--)
				{
					m_list.Items.Add("(placeholder)");
				}
			}
			else if(delta < 0)
			{
				for(; delta != 0; delta++)
				{
					m_list.Items.RemoveAt(0);
				}
			}
			for(int i = 0; i != count; i++)
			{
				ClipPlane plane = m_planes.Get(i);
				UnitVector3D vec = plane.Normal;
				Plane known = MatchPlane(vec);
				string plane_str = null;
				if(known != null)
				{
					plane_str = known.Name;
				}
				else
				{
					plane_str = VecUtils.ParseVec(vec);
				}
				// get the stored plane distance (in file units)
				double dist = plane.Distance;
				// quietly translate it to display units first
				dist = LcOaUnit.Convert(dist, m_file_unit, m_disp_unit);
				// get the formattted string of the distance (as the number as it is now)
				string dist_str;
				LcOaUnit.PrettyPrint(dist, m_disp_unit, out dist_str);
				// append the units name
				dist_str = dist_str + " " + m_disp_unit_ext;
				// add it to the end of the 'plane text' now
				plane_str = String.Format(parse_plane_dist, plane_str, dist_str);
				// placehold "disabled" to the front of the string if not enabled
				if(!plane.Enabled)
				{
					plane_str = Application.Resources.GetStringSafe("GenericGUI_PlaneDisabled") + plane_str;
				}
				// update list item text
				m_list.Items[i] = plane_str;
			}
			// Restoring the selection raises SelectedIndexChanged and refills the editors; an
			// index beyond the new count is dropped.
			if(old_selected != NO_SELECTION && old_selected < count)
			{
				m_list.SelectedIndex = old_selected;
			}
			UpdateButtons();
		}

		public int SelectedPlane
		{
			get
			{
				return m_list.SelectedIndex;
			}
			set
			{
				m_list.SelectedIndex = value;
			}
		}

		private void UpdateButtons()
		{
			m_add.Enabled = false;
			m_delete.Enabled = false;
		}

		private void m_delete_Clicked(object sender, EventArgs e)
		{
		}

		private void m_add_Clicked(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Clears and disables the editors when nothing is selected, otherwise fills them from the
		/// plane, holding m_updating so their own change handlers ignore these writes.
		/// </summary>
		private void m_list_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateButtons();
			m_updating = true;
			int selected = SelectedPlane;
			if(selected == NO_SELECTION)
			{
				m_distance.Enabled = false;
				m_distance.Text = 0.ToString();
				m_plane.Enabled = false;
				m_plane.Clear();
				m_enabled.Enabled = false;
			}
			else
			{
				ClipPlane plane = m_planes.Get(selected);
				bool enabled = plane.Enabled;
				m_enabled.Checked = enabled;
				m_enabled.Enabled = true;
				// Skipped while a typed distance is being applied, so the user's text is not
				// replaced mid-edit.
				if(!m_text_changing)
				{
					double dist = plane.Distance;
					// quietly translate it to display units first
					dist = LcOaUnit.Convert(dist, m_file_unit, m_disp_unit);
					// get the formattted string of the distance (as the number as it is now)
					string dist_str;
					LcOaUnit.PrettyPrint(dist, m_disp_unit, out dist_str);
					m_distance.Text = dist_str;
				}
				m_distance.Enabled = enabled;
				Plane matched = MatchPlane(plane.Normal);
				m_plane.Clear();
				// Rebuilt on every selection: six axis entries carrying their Plane, then a Custom
				// entry with null data, which m_plane_SelectionUpdated treats as a request for a
				// typed vector.
				foreach(Plane p in s_planes)
				{
					IListItem item = new NWListItem(p.Name, p);
					m_plane.AddItem(item);
					if(p == matched)
					{
						m_plane.SelectedItem = item;
					}
				}
				IListItem custom = new NWListItem(Application.Resources.GetStringSafe("GenericGUI_CustomPlane"), null);
				m_plane.AddItem(custom);
				if(matched == null)
				{
					m_plane.SelectedItem = custom;
				}
				m_plane.Enabled = enabled;
			}
			m_updating = false;
		}

		/// <summary>
		/// Writes the flag straight to the selected plane and enables or disables its editors.
		/// </summary>
		private void m_enabled_CheckStateEvent(NWCheckState newState)
		{
			int selected = SelectedPlane;
			if(selected < 0)
			{
				return;
			}
			ClipPlane plane = m_planes.Get(selected);
			bool enable = newState == NWCheckState.Checked;
			plane.Enabled = enable;
			m_plane.Enabled = enable;
			m_distance.Enabled = enable;
		}

		/// <summary>
		/// Parses the typed value, converts it to file units and moves the plane by the difference.
		/// Example: millimetres shown, metres stored, current 0.1, typed 250 gives 0.25 and a move
		/// of 0.15. Unparseable text leaves the plane unchanged.
		/// </summary>
		private void m_distance_TextChanged(String text)
		{
			if(m_updating || m_text_changing)
			{
				return;
			}
			Double new_dist;
			if(Double.TryParse(text, out new_dist))
			{
				new_dist = LcOaUnit.Convert(new_dist, m_disp_unit, m_file_unit);
				ClipPlane plane = m_planes.Get(SelectedPlane);
				double move = new_dist - plane.Distance;
				plane.Move(move);
				m_text_changing = true;
				RefreshPlanes();
				m_text_changing = false;
			}
		}

		/// <summary>
		/// An axis entry applies its fixed vector; Custom opens InputUnitVec seeded with the
		/// current normal, and a cancelled or too-short entry keeps the normal. The rows are
		/// refreshed in every case.
		/// </summary>
		private void m_plane_SelectionUpdated(IListItem listItem, bool selected)
		{
			if(m_updating)
			{
				return;
			}
			// Set before the dialog and refresh so the combo rebuild they cause does not re-enter
			// this handler.
			m_updating = true;
			UnitVector3D vec = null;
			if(selected)
			{
				Plane plane = listItem.Data as Plane;
				if(plane == null)
				{
					// custom
					Vector3D original = m_planes.Get(SelectedPlane).Normal;
					vec = InputUnitVec(original);
				}
				else
				{
					vec = plane.Vec;
				}
			}
			if(vec != null)
			{
				ClipPlane plane = m_planes.Get(SelectedPlane);
				plane.Normal = vec;
			}
			RefreshPlanes();
			m_updating = false;
		}

		/// <summary>
		/// Up and Down step the list selection, kept within the first and last plane; with nothing
		/// selected, Down picks the first plane if any exist.
		/// </summary>
		private void m_distance_KeyUp(object sender, NWKeyArgs e)
		{
			int sel = SelectedPlane;
			switch(e.Key)
			{
				case Keys.Up:
					if(sel > 0)
					{
						SelectedPlane = sel - 1;
					}
					break;
				case Keys.Down:
					if(sel < (m_planes.Size() - 1))
					{
						SelectedPlane = sel + 1;
					}
					break;
			}
		}

		/// <summary>
		/// Modal XYZ entry seeded with the current vector, or +Y when null. On OK a vector at least
		/// LcLVec.GetResop() long becomes the result; a shorter one shows a message and returns
		/// null, as Cancel does.
		/// </summary>
		private static UnitVector3D InputUnitVec(Vector3D current)
		{
			if(current == null)
			{
				current = new Vector3D(0.0, 1.0, 0.0);
			}
			VecEntryControl control = new VecEntryControl();
			LogDialog dialog = new LogDialog(control, DialogButtons.OKCancel, Application.Resources.GetStringSafe("GenericGUI_DefineUpVector"));
			control.SetCaptions(VecEntryControl.XYZLabels);
			control.Value = current;
			if(dialog.ShowModal() == NWDialogResult.OK)
			{
				Vector3D new_vec = control.Value;
				double len = new_vec.Length;
				if(len < LcLVec.GetResop())
				{
					// throw up a fuss since this isn't a unit vector
					NWMessageBox.Show(Application.Resources.GetStringSafe("GenericGUI_NotUnitVector"));
				}
				else
				{
					return new UnitVector3D(new_vec);
				}
			}
			return null;
		}

		/// <summary>
		/// Later calls return early, so plane names keep the resource strings resolved on the first
		/// construction.
		/// </summary>
		private static void CreatePlanes()
		{
			// if already created, return here
			if(s_planes != null)
			{
				return;
			}
			s_planes = new Plane[N_PLANES];
			s_planes[0] = new Plane(new UnitVector3D(1.0, 0.0, 0.0), "GenericGUI_PlusX");
			s_planes[1] = new Plane(new UnitVector3D(-1.0, 0.0, 0.0), "GenericGUI_MinusX");
			s_planes[2] = new Plane(new UnitVector3D(0.0, 1.0, 0.0), "GenericGUI_PlusY");
			s_planes[3] = new Plane(new UnitVector3D(0.0, -1.0, 0.0), "GenericGUI_MinusY");
			s_planes[4] = new Plane(new UnitVector3D(0.0, 0.0, 1.0), "GenericGUI_PlusZ");
			s_planes[5] = new Plane(new UnitVector3D(0.0, 0.0, -1.0), "GenericGUI_MinusZ");
		}

		/// <summary>
		/// Linear search of the axis planes with VecUtils.Equals; null when none match.
		/// </summary>
		private static Plane MatchPlane(UnitVector3D vec)
		{
			for(uint i = 0; i != N_PLANES; i++)
			{
				Plane plane = s_planes[i];
				if(VecUtils.Equals(plane.Vec, vec))
				{
					return plane;
				}
			}
			return null;
		}

	}
}
