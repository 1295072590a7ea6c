using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using PelvoTor.Gui;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Utilities;
using PelvoTor.CommonGUI;
using PelvoTor.CommonGUI.SavedItemsGrid;
using PelvoTor;
using Clr = PelvoTor.clr;

namespace PelvoTor.Animator {
	#region KeyFrame dlg base
	public abstract class KeyFrameDlgBase : LogDialog, System.IDisposable {
		/// <summary>
		/// Unit preferences are read once, when the dialog is created, so a preference change while
		/// the dialog is open does not reach it.
		/// </summary>
		private Clr.LcOaUnit.Linear m_linear = Clr.LcOaUnitProps.GetLinearUnitPref();
		private Clr.LcOaUnit.Angular m_angular = Clr.LcOaUnitProps.GetAngularUnitPref();

		public KeyFrameDlgBase()
			: base(new LogContainer(), DialogButtons.eOK_CANCEL, NWString.GetResString(AnimatorPane.CommandPrefix + "Animator_EditKeyFrame")) {
			// Opens an edit on the roamer state for the life of the dialog; Dispose closes it, so
			// each constructed dialog must be disposed exactly once to keep BeginEdit/EndEdit
			// paired.
			OdViewDll.Bridge.GetRoamerState().BeginEdit();
		}

		public void Dispose() {
			OdViewDll.Bridge.GetRoamerState().EndEdit();
		}

		public abstract Clr.LcAnKeyFrame BaseFrame {
			get;
		}

		protected Clr.LcOaUnit.Linear LinearUnits { get { return m_linear; } }
		protected Clr.LcOaUnit.Angular AngularUnits { get { return m_angular; } }
	}
	#endregion

	#region KeyFrame dlg
	public class KeyFrameDlg<KeyFrameType> : KeyFrameDlgBase where KeyFrameType : Clr.LcAnKeyFrame {
		private IControlLayout m_grid;
		private CommonGUI.TimeBar m_time;
		private LogCheckBox m_interpolate;
		private KeyFrameType m_frame;
		private KeyFrameType m_orig_frame;

		public KeyFrameDlg(KeyFrameType frame) {
			// Edits go to a copy, so the frame passed in stays untouched until the caller decides
			// what to do with Frame; OrigFrame keeps the reference to that passed-in frame.
			m_frame = (KeyFrameType)frame.Copy();
			m_orig_frame = frame;

			m_grid = ChildContainer.Layout.AddGridPanel();
			m_grid.LayoutProperties.Dock = DockPosition.eFILL;

			m_time = new CommonGUI.TimeBar();
			m_time.ControlChanged += new EventHandler(m_time_ControlChanged);
			m_time.Value = frame.GetTime();

			AddGridCell(m_time.LabelControl, new CellProperties(0, 0, 1, 1, AlignH.eALIGN_RIGHT, AlignV.eALIGN_CENTRE, NWDirection.eNONE));
			AddGridCell(m_time.FloatControl, new CellProperties(3, 0, 1, 1, AlignH.eALIGN_CENTRE, AlignV.eALIGN_CENTRE, NWDirection.eFILL_HORZ));
			AddGridCell(m_time.SecondsControl, new CellProperties(4, 0, 4, 1, AlignH.eALIGN_LEFT, AlignV.eALIGN_CENTRE, NWDirection.eNONE));
		}

		protected IControlLayoutItem AddGridCell(ILogicalControl control, CellProperties cell_properties) {
			return AddGridCellOther(control, cell_properties, ChildContainer, m_grid);
		}

		protected IControlLayoutItem AddGridCellOther(ILogicalControl control, CellProperties cell_properties, ILogicalContainer container, IControlLayout grid) {
			container.AddControl(control);
			IControlLayoutItem item = grid.AddControl(control);
			item.CellProperties = cell_properties;
			return item;
		}

		/// <summary>
		/// Must run after the constructor has built m_grid and m_frame, since it reads both; the
		/// checkbox starts from the copied frame's interpolate flag.
		/// </summary>
		protected void AddInterpolate(int row) {
			LogLabel label = new LogLabel();
			ChildContainer.AddControl(label);
			label.Text = NWString.GetResString("GenericGUI_Bar_Interpolate");

			IControlLayoutItem control_label = m_grid.AddControl(label);
			control_label.CellProperties = new CellProperties(0, row, 1, 1, AlignH.eALIGN_RIGHT, AlignV.eALIGN_CENTRE, NWDirection.eNONE);

			m_interpolate = new LogCheckBox();
			ChildContainer.AddControl(m_interpolate);
			m_interpolate.CheckState = m_frame.GetInterpolate() ? NWCheckState.eNWCHECK_CHECKED : NWCheckState.eNWCHECK_NOT_CHECKED;

			IControlLayoutItem control_interp = m_grid.AddControl(m_interpolate);
			control_interp.CellProperties = new CellProperties(1, row, 1, 1, AlignH.eALIGN_LEFT, AlignV.eALIGN_CENTRE, NWDirection.eNONE);

			m_interpolate.CheckStateEvent += new CheckArgs.Handler(m_interpolate_CheckStateEvent);
		}

		#region Properties
		public KeyFrameType Frame { get { return m_frame; } }
		public KeyFrameType OrigFrame { get { return m_orig_frame; } }
		public override Clr.LcAnKeyFrame BaseFrame { get { return Frame; } }

		protected LogContainer ChildContainer { get { return ChildControl as LogContainer; } }
		protected IControlLayout Grid { get { return m_grid; } }
		protected CommonGUI.TimeBar Time { get { return m_time; } }
		#endregion

		#region Event Handlers
		void m_interpolate_CheckStateEvent(NWCheckState newState) {
			m_frame.SetInterpolate(newState == NWCheckState.eNWCHECK_CHECKED);
		}

		void m_time_ControlChanged(object sender, EventArgs e) {
			double n = m_time.Value;
			// Clamp the entered time to [0, 1e14]: a negative value becomes 0 and anything larger
			// than 1e14 becomes 1e14, so the frame never stores a negative or unbounded time.
			n = Math.Min(Math.Max(0.0, n), 1e14);
			m_frame.SetTime(n);
		}


		#endregion
	}
	#endregion

	#region Clip Plane dlg
	public class ClipPlaneDlg : KeyFrameDlg<Clr.LcAnClipKeyFrame> {
		private CommonGUI.ClipPlaneBar m_clip_bar;

		public ClipPlaneDlg(Clr.LcAnClipKeyFrame frame)
			: base(frame) {
			m_clip_bar = new CommonGUI.ClipPlaneBar();

			// An empty label fills column 2 of the first row, beside the time controls.
			AddGridCell(new LogLabel(), new CellProperties(2, 0, 1, 1, AlignH.eALIGN_CENTRE, AlignV.eALIGN_CENTRE, NWDirection.eNONE));

			LogGroupBox group = new LogGroupBox();
			group.Text = NWString.GetResString("GenericGUI_SectionPlanes");
			AddGridCell(group, new CellProperties(0, 2, 9, 1, AlignH.eALIGN_CENTRE, AlignV.eALIGN_CENTRE, NWDirection.eFILL_BOTH));

			IControlLayout inner_grid = group.Contents.Layout.AddGridPanel();
			group.Contents.AddControl(m_clip_bar.List);

			IControlLayoutItem item_clipList = inner_grid.AddControl(m_clip_bar.List);
			item_clipList.CellProperties = new CellProperties(0, 0, 4, 1, AlignH.eALIGN_CENTRE, AlignV.eALIGN_CENTRE, NWDirection.eFILL_BOTH);

			LogContainer buttons_container = new LogContainer();
			buttons_container.InternalSpacing = false;
			group.Contents.AddControl(buttons_container);
			IControlLayoutItem item_plane_buttons = inner_grid.AddControl(buttons_container);
			item_plane_buttons.CellProperties = new CellProperties(0, 1, 1, 1, AlignH.eALIGN_CENTRE, AlignV.eALIGN_CENTRE, NWDirection.eFILL_BOTH);

			IControlLayout button_grid = buttons_container.Layout.AddFlowPanel(LayoutDirection.eLTR, false);
			buttons_container.AddControl(m_clip_bar.AddButton);
			button_grid.AddControl(m_clip_bar.AddButton);
			m_clip_bar.AddButton.ExternalSpacing = false;
			buttons_container.AddControl(m_clip_bar.DeleteButton);
			button_grid.AddControl(m_clip_bar.DeleteButton);
			m_clip_bar.DeleteButton.ExternalSpacing = false;

			AddGridCellOther(m_clip_bar.DistControlLabel, new CellProperties(0, 2, 1, 1, AlignH.eALIGN_RIGHT, AlignV.eALIGN_CENTRE, NWDirection.eNONE), group.Contents, inner_grid);
			AddGridCellOther(m_clip_bar.DistControl, new CellProperties(3, 2, 1, 1, AlignH.eALIGN_CENTRE, AlignV.eALIGN_CENTRE, NWDirection.eFILL_BOTH), group.Contents, inner_grid);

			AddGridCellOther(m_clip_bar.PlaneControlLabel, new CellProperties(0, 3, 1, 1, AlignH.eALIGN_RIGHT, AlignV.eALIGN_CENTRE, NWDirection.eNONE), group.Contents, inner_grid);
			AddGridCellOther(m_clip_bar.PlaneControl, new CellProperties(3, 3, 1, 1, AlignH.eALIGN_CENTRE, AlignV.eALIGN_CENTRE, NWDirection.eFILL_BOTH), group.Contents, inner_grid);

			AddGridCellOther(m_clip_bar.EnableControlLabel, new CellProperties(0, 4, 1, 1, AlignH.eALIGN_RIGHT, AlignV.eALIGN_CENTRE, NWDirection.eNONE), group.Contents, inner_grid);
			AddGridCellOther(m_clip_bar.EnableControl, new CellProperties(3, 4, 1, 1, AlignH.eALIGN_CENTRE, AlignV.eALIGN_CENTRE, NWDirection.eFILL_BOTH), group.Contents, inner_grid);

			// Row 3 puts the interpolate checkbox below the section-plane group, which sits in row
			// 2.
			AddInterpolate(3);

			// The clip bar edits the planes obtained from the passed-in frame, not from the
			// working copy.
			m_clip_bar.ClipPlanes = frame.EditPlanes();

			OKClicked += new System.ComponentModel.CancelEventHandler(ClipPlaneDlg_OKClicked);
		}

		void ClipPlaneDlg_OKClicked(object sender, CancelEventArgs e) {
			// Planes are written back to the working copy only on OK; on Cancel the copy keeps the
			// planes it started with.
			Frame.SetPlanes(m_clip_bar.ClipPlanes);
		}
	}

	#endregion

	#region Saved Items Grid

	public class AnimatorGrid : Grid<Clr.LcAnAnimationGroup>, IUpdateGridEx<Clr.LcAnAnimationGroup>, IEditWatcher {
		private enum eIcons {
			Folder,

			NumIcons,
		}

		private int m_column_active = -1;
		private int m_column_loop = -1;
		private int m_column_pingpong = -1;
		private int m_column_infinite = -1;

		private Icon[] s_images;
		private string[] s_image_names = new string[]{"FoldersIcon.ico"};
		private EditState m_state;

		private StateWatcher m_doc_reset;

		#region Column Specification
		private void SetUpColumns() {
			m_column_active = AddColumn(NWString.GetResString("Animator_ActiveColumn"), CellEntry.eCellType.eCHECK_BOX);
			m_column_loop = AddColumn(NWString.GetResString("Animator_LoopColumn"), CellEntry.eCellType.eCHECK_BOX);
			m_column_pingpong = AddColumn(NWString.GetResString("Animator_PingPongColumn"), CellEntry.eCellType.eCHECK_BOX);
			m_column_infinite = AddColumn(NWString.GetResString("Animator_InfiniteColumn"), CellEntry.eCellType.eCHECK_BOX);
		}
		#endregion

		#region IUpdateGrid interface
		/// <summary>
		/// Folders hide every flag column. Animations show Active and hide Infinite. Scenes hide
		/// Active and show Infinite, and when a scene is infinite its Loop and PingPong are shown
		/// unchecked and disabled.
		/// </summary>
		void IUpdateGrid<Clr.LcAnAnimationGroup>.UpdateFrom(Clr.LcAnAnimationGroup item, RowEntry row) {
			if (item == null) return;

			// Let's see if it's a folder
			if (item as Clr.LcAnFolder != null) {
				row[m_column_active].Visible = false;
				row[m_column_loop].Visible = false;
				row[m_column_pingpong].Visible = false;
				row[m_column_infinite].Visible = false;
				return;
			}

			// It must be an animation then
			bool is_active = item.IsActive();
			bool is_looped = item.IsLooped();
			bool is_pingpong = item.IsPingPong();
			bool is_infinite = false;
			bool can_loop = true;

			if (item as Clr.LcAnAnimation != null) {
				row[m_column_active].Visible = true;
				row[m_column_infinite].Visible = false;
			} else if (item as Clr.LcAnScene != null) {
				Clr.LcAnScene scene = item as Clr.LcAnScene;
				bool inf_loop = scene.IsInfinite();
				row[m_column_infinite].Value = inf_loop;
				row[m_column_infinite].Visible = true;
				can_loop = !inf_loop;
				// This marks the row as a scene, not whether the scene loops forever; it hides the
				// Active column for every scene.
				is_infinite = true;
			}

			row[m_column_active].Value = is_active && !is_infinite;
			row[m_column_active].Visible = !is_infinite;
			row[m_column_loop].Value = is_looped && can_loop;
			row[m_column_loop].Enabled = can_loop;
			row[m_column_pingpong].Value = is_pingpong && can_loop;
			row[m_column_pingpong].Enabled = can_loop;
		}

		/// <summary>
		/// Scenes count as folders as well, because they hold animations as children.
		/// </summary>
		bool IUpdateGrid<Clr.LcAnAnimationGroup>.IsFolder(Clr.LcAnAnimationGroup item) {
			return item as Clr.LcAnFolder != null || item as Clr.LcAnScene != null;
		}

		Icon IUpdateGrid<Clr.LcAnAnimationGroup>.ImageFor(Clr.LcAnAnimationGroup item) {
			// Icons are loaded on first use and kept for the grid's lifetime.
			if (s_images == null) {
				s_images = ImageUtils.LoadIcons(s_image_names);
			}

			if (item as Clr.LcAnFolder != null) {
				return s_images[(int)eIcons.Folder];
			}

			return null;
		}

		/// <summary>
		/// Changes are made on a copy and committed through EditReplace only when something
		/// differs; a click that leaves the flags as they were records no edit.
		/// </summary>
		void IUpdateGrid<Clr.LcAnAnimationGroup>.ColumnChanged(EntryT<Clr.LcAnAnimationGroup> item, RowEntry row, int column) {
			Clr.LcAnAnimationGroup sorig = item.ItemT;
			Clr.LcAnAnimationGroup s = sorig.Copy() as Clr.LcAnAnimationGroup;
			Clr.LcAnAnimation anim = s as Clr.LcAnAnimation;
			Clr.LcAnScene scene = s as Clr.LcAnScene;

			CommonGUI.SavedItemsGrid.CellEntry cell = row[column];

			bool bval = cell.GetSafeBoolValue();

			bool changed = false;

			if (anim != null || scene != null) {

				if (column == m_column_loop) {
					s.SetLooped(bval);
				} else if (column == m_column_pingpong) {
					s.SetPingPong(bval);
				} else if (anim != null && column == m_column_active) {
					anim.SetActive(bval);
				} else if (scene != null && column == m_column_infinite) {
					// Infinite is compared directly because it is not assumed to show up in
					// GetFlags; changed is set explicitly so the replace still happens.
					bool current = scene.IsInfinite();
					if (current != bval) {
						scene.SetInfinite(bval);
						changed = true;
					}
				}

				changed |= (s.GetFlags() != sorig.GetFlags());

				if (changed) {
					item.EditReplace(ref s);
				}
			}
		}

		IEnumerator<Clr.LcAnAnimationGroup> IUpdateGrid<Clr.LcAnAnimationGroup>.GetRootItems() {
			return new AnimGroupEnumerator();
		}

		Clr.LcOpKernel IUpdateGrid<Clr.LcAnAnimationGroup>.GetState() {
			return OdViewDll.Bridge.GetRoamerState();
		}

		ISavedItemElement<Clr.LcAnAnimationGroup> IUpdateGrid<Clr.LcAnAnimationGroup>.GetElementInterface() {
			return m_state;
		}

		void IUpdateGrid<Clr.LcAnAnimationGroup>.DeletePressed() {
			m_state.Delete(m_state.Selection);
		}

		void IUpdateGrid<Clr.LcAnAnimationGroup>.FinishedUpdating() {
			m_state.Update();
		}
		#endregion

		#region IUpdateGridEx Interface
		void IUpdateGridEx<Clr.LcAnAnimationGroup>.RightClick(Clr.LcAnAnimationGroup item) {
			IMenu m = EditState.GetMenu("Animator_SceneMenu");
			m_state.DefineCommonPopups(m);
			EditState.UpdateMenu(m);
			m.Show(Cursor.Position);
		}

		/// <summary>
		/// Only animations can be dragged, and only when both the source and the target belong to a
		/// scene.
		/// </summary>
		bool IUpdateGridEx<Clr.LcAnAnimationGroup>.CanDrag(Clr.LcAnAnimationGroup from, Clr.LcAnAnimationGroup target, ref bool asMove, ref bool asCopy) {
			Clr.LcAnAnimation anim = from as Clr.LcAnAnimation;
			if (anim == null) return false;

			Clr.LcAnScene from_scene = Clr.LcAnScene.FindSceneFor(from);
			Clr.LcAnScene to_scene = Clr.LcAnScene.FindSceneFor(target);

			if (to_scene == null || from_scene == null) return false;

			// Can't drag a clip onto a camera track and return
			bool display_invalid_miu = false;
			if (anim as Clr.LcAnClipAnim != null) {
				if (!to_scene.CanAddClipAnim()) {
					display_invalid_miu = true;
				}
			} else if (anim as Clr.LcAnCameraAnim != null) {
				if (!to_scene.CanAddCameraAnim()) {
					display_invalid_miu = true;
				}
			}

			// A drag is accepted only when the target scene cannot add that kind of animation
			// (clip or camera). Copy is then refused, and a move is allowed only inside the same
			// scene.
			if (display_invalid_miu) {
				asCopy = false;
				asMove = Clr.NWBase.nwRefsEqual(from_scene, to_scene);
				return true;
			}

			// A clip or camera animation that the target scene can add, and any other kind of
			// animation, is rejected here.
			return false;
		}
		#endregion

		public AnimatorGrid(EditState state) {
			m_state = state;

			// Register for changes
			m_state.KeypressNavigator = this;
			// Watches selection, document edits, new-editor and file events; Update below handles
			// each flag.
			state.Watchers.Add(this, EditState.eFlag.eSELECTION | EditState.eFlag.eDOCUMENT_MODIFY | EditState.eFlag.eEDITOR_NEW | EditState.eFlag.eFILE);

			Interface = this;

			SelectionChanged += delegate {
				m_state.Selection = Selection;
			};

			SetUpColumns();

			m_doc_reset = new StateWatcher();
			// A document reset rebuilds the grid from scratch instead of updating rows in place.
			m_doc_reset.BeginWatch((Clr.LcOpState)OdViewDll.Bridge.GetRoamerState(), Clr.LcOpPluginEnum.Part.eDOCUMENT_RESET);
			m_doc_reset.OnNotify += delegate {
				Rebuild();
			};
		}

		public override void IdleUpdate() {
			m_state.GridHeaderSize = HeaderHeight;
			base.IdleUpdate();
		}

		#region IEditWatcher

		void IEditWatcher.Update(EditState.eFlag changed) {
			if ((changed & EditState.eFlag.eFILE) != 0) {
				Rebuild();
			}

			if ((changed & EditState.eFlag.eDOCUMENT_MODIFY) != 0) {
				Update();
			}

			if ((changed & EditState.eFlag.eSELECTION) != 0) {
				Selection = m_state.Selection;
				Invalidate();
			}

			if ((changed & EditState.eFlag.eEDITOR_NEW) != 0) {
				EditName();
			}

			// Raised after every notification, whichever flags arrived, so listeners to the grid
			// always hear about it.
			m_state.SetFlag(EditState.eFlag.eGRID_CHANGED);
		}
		#endregion

		/// <summary>
		/// Moves the selected item by delta places among its parent's children. Returns false when
		/// nothing is selected, the item has no parent, or the new position falls outside 0..n,
		/// where n counts hidden children too.
		/// </summary>
		public bool MoveList(int delta) {
			Clr.LcAnAnimationGroup item = m_state.Selection;
			if (item == null) return false;

			Clr.LcOpGroupItem parent = (Clr.LcOpGroupItem)item.GetParent();
			if (parent == null) return false;

			int current = parent.FindChild(item);
			int new_pos = current + delta;
			if (new_pos < 0) return false;

			int n = parent.GetNumChildren();  // Remember hidden!!
			// new_pos may equal n, one past the last child; for example, with 3 children,
			// positions 0 to 3 are accepted.
			if (new_pos >= n + 1) return false;

			bool ok = Clr.LcAnSavedAnimationsElement.MoveItem(OdViewDll.Bridge.GetRoamerState(), parent, new_pos, item);

			if (ok) {
				// Selection is set again after the move so the grid keeps the moved item selected.
				m_state.Selection = item;
			}
			return ok;
		}

		public RowItemIterator<Clr.LcAnAnimationGroup> RowIterator {
			get { return GetRowItemIterator(); }
		}
	}
	#endregion

	#region Animator presence in combo box

	public class AnimatorCombo : SavedItemsCombo<Clr.LcOpSavedItem> {
	}
	#endregion
}
