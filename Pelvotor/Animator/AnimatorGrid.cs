




/*
 * Shows the animation tree of scenes, folders and clip or camera animations as a grid with four
 * checkbox columns, and keeps it in step with a shared EditState. The grid serves as its own
 * update interface. Selection flows both ways between grid and state, and EditState flag changes
 * trigger rebuilds, refreshes or name editing. A separate StateWatcher rebuilds the grid whenever
 * any scene part of the global state changes. Checkbox edits are made on a copy of the item, which
 * replaces the original in the model only if something actually differs.
 */
namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
using LcOpStatePart = PelvoTor.clr.LcOpPluginEnum.Part;
using System;
using System.Collections.Generic;
using System.Collections;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.SavedItemsGrid;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Roamer;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Animator;
  /// <summary>
  /// Grid that displays the animations (scenes and clip/camera animations).
  /// </summary>
  public class AnimatorGrid : Grid<LcAnAnimationGroup>, IUpdateGridEx<LcAnAnimationGroup>, IUpdateGrid<LcAnAnimationGroup>, IEditWatcher, IDisposable
  {
    /// <summary>
    /// Create a new grid.
    /// </summary>
    /// <param name="state">The current editing state (will be updated).</param>
    public AnimatorGrid(EditState state)
    {
      m_state = state;
      // Registers this grid with the state for selection, document-modify, new-editor and file
      // notifications, which arrive in IEditWatcher.Update.
      m_state.KeypressNavigator = this;
      state.Watchers.Add(this, EditState.eFlag.eSELECTION | EditState.eFlag.eDOCUMENT_MODIFY | EditState.eFlag.eEDITOR_NEW | EditState.eFlag.eFILE);

      Interface = this;

      SelectionChanged += (a, b) =>
      {
        // Writes the grid's selection back to the shared state; a selection that is not an
        // LcAnAnimationGroup becomes null.
        m_state.Selection = Selection as LcAnAnimationGroup;
      };

      // Columns must exist before any row is filled, because UpdateFrom indexes rows by the stored
      // column numbers.
      SetUpColumns();

      m_doc_reset = new StateWatcher();
      m_doc_reset.BeginWatch(StateWatcher.GlobalState, LcOpStatePart.ePART_SCENE_ALL);
      m_doc_reset.OnNotify += (a, b) =>
      {
        Rebuild();
      };
    }

    ~AnimatorGrid()
    {
    }

    public void Dispose()
    {
      // The flag makes repeated Dispose calls do nothing after the first.
      if (!m_ag_disposed)
      {
        m_doc_reset.Dispose();
        m_doc_reset = null;

        m_ag_disposed = true;

        base.Dispose();

        GC.SuppressFinalize(this);
      }
    }

    public override void IdleUpdate()
    {
      // Publishes the current header height to the shared state on every idle pass, before the
      // base grid does its own idle work.
      m_state.GridHeaderSize = HeaderHeight;
      base.IdleUpdate();
    }

    /// <summary>
    /// (See @ref Autodesk::Pelvotor::Animator::IEditWatcher::Update()).
    /// </summary>
    void IEditWatcher.Update(EditState.eFlag changed)
    {
      // The flags are handled in a fixed order (file, document change, selection, new editor), and
      // eGRID_CHANGED is set afterwards whatever flags arrived.
      if ((changed & EditState.eFlag.eFILE) != 0)
      {
        Rebuild();
      }

      if ((changed & EditState.eFlag.eDOCUMENT_MODIFY) != 0)
      {
        Update();
      }

      if ((changed & EditState.eFlag.eSELECTION) != 0)
      {
        // Copies the state's selection into the grid and repaints so the highlight matches.
        Selection = m_state.Selection;
        Invalidate();
      }

      if ((changed & EditState.eFlag.eEDITOR_NEW) != 0)
      {
        EditName();
      }

      m_state.SetFlag(EditState.eFlag.eGRID_CHANGED);
    }

    /// <summary>
    /// Move the selected item.
    /// </summary>
    /// <param name="delta">How much to move the item.</param>
    /// <returns>True if moved.</returns>
    public bool MoveList(int delta)
    {
      LcAnAnimationGroup sel = m_state.Selection;
      if (sel == null) return false;

      GroupItem parent = sel.Parent;
      if (parent == null) return false;

      int item_index = parent.Children.IndexOf(sel);

      // The target may equal Count, which means the end of the list; with 3 children, an item at
      // index 2 and delta +1, new_index is 3 and is allowed, while delta +2 gives 4 and is
      // rejected.
      int new_index = item_index + delta; // where this would take the item to.
      if (new_index < 0) return false;
      int cc = parent.Children.Count;
      if (new_index >= cc + 1) return false;

      // Now see if the other item is allowable in the current position.
      LcOpState state = Autodesk.Pelvotor.Api.Application.MainDocument.State;
      // The move happens only if the saved-animations element accepts the new position; a
      // successful move reselects the item.
      bool fine = LcAnSavedAnimationsElement.MoveItem(state, parent, new_index, sel);

      if (fine) m_state.Selection = sel;

      return fine;
    }

    /// <summary>
    /// An iterator for the grid.
    /// </summary>
    public RowItemIterator<LcAnAnimationGroup> RowIterator { get { return this.GetRowItemIterator(); } }

    /// <summary>
    /// Set up the columns in the grid.
    /// </summary>
    private void SetUpColumns()
    {
      // Add columns for the attributes:

      m_column_active = AddColumn(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("Animator_ActiveColumn"), eColumnType.CheckBox);
      // Each call stores the new column's index, which stays -1 until this method runs.
      m_column_loop = AddColumn(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("Animator_LoopColumn"), eColumnType.CheckBox);
      m_column_pingpong = AddColumn(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("Animator_PingPongColumn"), eColumnType.CheckBox);
      m_column_infinite = AddColumn(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("Animator_InfiniteColumn"), eColumnType.CheckBox);
    }

    void IUpdateGrid<LcAnAnimationGroup>.UpdateFrom(LcAnAnimationGroup item, RowEntry row)
    {
      if (item == null) return;

      // Update the columns.
      LcAnFolder fol = item as LcAnFolder;
      if (fol != null)
      {
        // Folders show no checkboxes at all.
        row[m_column_active].Visible = false;
        row[m_column_loop].Visible = false;
        row[m_column_pingpong].Visible = false;
        row[m_column_infinite].Visible = false;
        return;
      }

      // You can't actually loop or ping-pong a scene, but we use this as a simplification:
      bool act = item.IsActive();
      bool loop = item.IsLooped();
      bool pingpong = item.IsPingPong();

      bool inf = false;
      bool can = true;

      LcAnAnimation anim = item as LcAnAnimation;
      if (anim != null)
      {
        row[m_column_active].Visible = true;
        row[m_column_infinite].Visible = false;
      }
      else
      {
        LcAnScene scene = item as LcAnScene;
        if (scene != null)
        {
          bool v = scene.IsInfinite();
          // A scene shows its infinite flag, and an infinite scene has its loop and ping-pong
          // boxes disabled.
          row[m_column_infinite].Value = v;
          row[m_column_infinite].Visible = true;
          can = !v;
          inf = true;
        }
      }

      // Scenes hide the active box. For an infinite scene whose loop flag is set, the loop box
      // shows unchecked and disabled.
      row[m_column_active].Value = (act && !inf);
      row[m_column_active].Visible = !inf;

      row[m_column_loop].Value = (loop && can);
      row[m_column_loop].Enabled = can;
      row[m_column_pingpong].Value = (pingpong && can);
      row[m_column_pingpong].Enabled = can;
    }

    bool IUpdateGrid<LcAnAnimationGroup>.IsFolder(LcAnAnimationGroup item)
    {
      // Scenes count as folders so that they can hold animations in the tree.
      return (item as LcAnFolder) != null || (item as LcAnScene) != null;
    }

    /// <summary>
    /// Get the image for a given item.
    /// </summary>
    /// <param name="item">The item which may have an image.</param>
    /// <returns>An image or null if not required.</returns>
    Icon IUpdateGrid<LcAnAnimationGroup>.ImageFor(LcAnAnimationGroup item)
    {
      // The icons are loaded on first use and kept in this grid instance.
      if (s_images == null)
        s_images = Autodesk.Pelvotor.Gui.Utilities.ImageUtils.LoadIcons(s_image_names);

      if (item is LcAnFolder) return s_images[(int)eIcons.Folder];

      return null;
    }

    void IUpdateGrid<LcAnAnimationGroup>.ColumnChanged(EntryT<LcAnAnimationGroup> item, RowEntry row, int column)
    {
      // Update the animation data.
      LcAnAnimationGroup orig = item.ItemT;
      // Edits go to a copy so the original is left alone unless the change is kept.
      LcAnAnimationGroup anim = orig.CreateCopy() as LcAnAnimationGroup;

      LcAnAnimation clip = anim as LcAnAnimation;
      LcAnScene scene = anim as LcAnScene;

      CellEntry entry = row[column];

      bool bval = entry.GetSafeBoolValue();

      bool changed = false;
      if (clip != null || scene != null)
      {
        if (column == m_column_loop)
        {
          anim.SetLooped(bval);
        }
        else if (column == m_column_pingpong)
        {
          anim.SetPingPong(bval);
        }
        else if (clip != null && column == m_column_active)
        {
          clip.SetActive(bval);
        }
        else if (scene != null && column == m_column_infinite)
        {
          // A change to the infinite flag is marked directly instead of relying on the flag
          // comparison below.
          if (scene.IsInfinite() != bval)
          {
            scene.SetInfinite(bval);
            changed = true;
          }
        }

        // Did the data change?
        changed |= !(anim.GetFlags() == orig.GetFlags());

        // If so, replace the original in the model.
        if (changed) item.EditReplace(ref anim);
      }
    }

    IEnumerator<LcAnAnimationGroup> IUpdateGrid<LcAnAnimationGroup>.GetRootItems()
    {
      // Each call returns a fresh enumerator over the top-level groups.
      return new AnimGroupEnumerator();
    }

    /// <summary>
    /// Get the document state.
    /// </summary>
    LcOpKernel IUpdateGrid<LcAnAnimationGroup>.GetState()
    {
      return Autodesk.Pelvotor.Api.Application.MainDocument.State;
    }

    ISavedItemElement<LcAnAnimationGroup> IUpdateGrid<LcAnAnimationGroup>.GetElementInterface()
    {
      // The shared EditState also acts as the saved-item element for this grid.
      return m_state;
    }

    void IUpdateGrid<LcAnAnimationGroup>.DeletePressed()
    {
      m_state.Delete(m_state.Selection);
    }

    void IUpdateGrid<LcAnAnimationGroup>.FinishedUpdating()
    {
      m_state.Update();
    }

    void IUpdateGridEx<LcAnAnimationGroup>.RightClick(LcAnAnimationGroup item)
    {
      IPopupMenu popup = EditState.GetMenu("Animator_SceneMenu");
      // The common popups are defined before the menu is shown at the mouse position; the clicked
      // item is not used.
      m_state.DefineCommonPopups();
      popup.ShowPopupMenu(System.Windows.Forms.Cursor.Position, string.Empty);
    }

    bool IUpdateGridEx<LcAnAnimationGroup>.CanDrag(LcAnAnimationGroup from, LcAnAnimationGroup target, ref bool asMove, ref bool asCopy)
    {
      LcAnAnimation item_from = from as LcAnAnimation;
      // Only clip or camera animations can be dragged, and both ends must lie within a scene.
      if (item_from == null) return false;

      LcAnScene scene_from = LcAnScene.FindSceneFor(from);
      LcAnScene scene_to = LcAnScene.FindSceneFor(target);
      if (scene_to == null || scene_from == null) return false;

      // Check constraint on code...
      bool no_more = false;

      if (item_from is LcAnClipAnim && !scene_to.CanAddClipAnim())
      {
        no_more = true;
      }
      else if (item_from is LcAnCameraAnim && !scene_to.CanAddCameraAnim())
      {
        no_more = true;
      }

      if (no_more)
      {
        asCopy = false; // We can't add any more of this type...
        // When the target scene is full for this type, copying is refused and moving is allowed
        // only within the same scene.
        asMove = LcAnScene.ReferenceEquals(scene_from, scene_to); // ...but we can move it back where it came from.
        return true;
      }

      // In every other case this returns false and leaves asMove and asCopy unchanged.
      return false;
    }

    bool m_ag_disposed;
    /// <summary>
    /// NumIcons counts the entries above it, and each value indexes both s_images and
    /// s_image_names.
    /// </summary>
    private enum eIcons { Folder, NumIcons }

    private EditState m_state;

    private int m_column_active = -1;
    private int m_column_loop = -1;
    private int m_column_pingpong = -1;
    private int m_column_infinite = -1;

    Icon[] s_images;
    StateWatcher m_doc_reset;

    /// <summary>
    /// The file names are in eIcons order, so the folder icon is at index 0.
    /// </summary>
    string[] s_image_names = new string[]
    {
      "FoldersIcon.ico",
    };    
  }
}
