/*
 * Hosts an editor for an array-valued option set and switches among single-pane, list and grid
 * views of its elements. Create checks that the option reads as a set and backs it up in the
 * change manager before construction. The constructor can add a toolbar of seven buttons and a
 * lock icon above a holder control, and SetPanelStyle swaps the panel inside that holder. Button
 * handlers either move the panel's Selection or insert and remove entries through ChangeManager,
 * mostly followed by OptionUpdated and Update. IdleUpdate recomputes button state from the set's
 * flags and element count, then forwards to the active panel.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Utilities;
using System.Drawing;
using Color = System.Drawing.Color;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
  using PelvoTor.clr;
  public class ArrayControl : SetControlHandle<LogContainer>
  {
    private enum eButtons : int
    {
      BUTTON_ADD,
      BUTTON_DELETE,
      BUTTON_PANE_GRID,
      BUTTON_PANE_LIST,
      BUTTON_PANE_SINGLE,
      BUTTON_PREV,
      BUTTON_NEXT,
      NUM_BUTTONS
    }

    static public ArrayControl Create(Option optSet, CreateSettings fromSettings, eStyle style, bool canBeGrid, bool canBeSet,
        bool showGridToolbar)
    {
      // If the option cannot be read as a set, no control is built and nothing is backed up.
      LcUOptionSet set_option = optSet.GetAsSet(fromSettings.Lock);

      if (set_option == null)
        return null;

      fromSettings.ChangeManager.BackupSet(optSet);
      return new ArrayControl(optSet, fromSettings, style, canBeGrid, canBeSet, showGridToolbar);
    }

    private ArrayControl(Option optSet, CreateSettings fromSettings, eStyle style, bool canBeGrid, bool canBeSet,
        bool showGridToolbar)
        : base(optSet, fromSettings)
    {
      m_can_be_grid = canBeGrid;
      m_can_be_set = canBeSet;
      m_factory = fromSettings.Factory;
      ChangeManager change_manager = fromSettings.ChangeManager;

      IControlLayout layout = null;
      IControlLayout toolbar_layout = null;
      // With a toolbar, Pane1 holds a top-docked right-to-left flow panel of buttons and Pane2
      // receives the element panel; otherwise the panel goes straight into the control's own
      // layout.
      if (showGridToolbar)
      {
        ISplitLayout split_layout = MyControl.Layout.AddSplitPanel(NWOrientation.Horizontal, SplitPane.Pane1, false);
        split_layout.LayoutProperties.Dock = DockPosition.Fill;

        toolbar_layout = split_layout.Pane1.AddFlowPanel(LayoutDirection.RightToLeft, false);
        toolbar_layout.LayoutProperties.Dock = DockPosition.Top;
        layout = split_layout.Pane2;

        // Without a toolbar m_buttons stays all null, which IdleUpdate detects through the add
        // button slot.
        CreateButtons(toolbar_layout);
      }
      else
      {
        layout = MyControl.Layout;
      }

      if (toolbar_layout != null)
      {
        using CreateSettings lock_icon_settings = new(fromSettings, MyControl);
        // Absolutely locked means the set's own flags carry Lock.
        bool is_absolutely_locked = (optSet.GetAsSet(fromSettings.Lock).GetMyFlags() & LcEOptionsFlags.Lock) != 0;
        m_lock_icon = LockIcon.TryCreateLockIcon(optSet, lock_icon_settings, is_absolutely_locked);
        if (m_lock_icon != null)
        {
          toolbar_layout.AddControl(m_lock_icon);
          // The icon is enabled only when Option.IgnoreLocks is set and the set itself is not
          // locked; ignoring locks on a locked set shows the array lock image and tooltip but
          // leaves the icon disabled.
          bool enabled = false;
          if (Option.IgnoreLocks)
          {
            if (is_absolutely_locked)
            {
              m_lock_icon.Image = fromSettings.Factory.ArrayLockIcon;
              m_lock_icon.ToolTip = Application.Resources.GetStringSafe("OptionsEditor_Locked");
            }
            else
              enabled = true;
          }
          m_lock_icon.Enabled = enabled;
        }
      }

      // The holder is created once; SetPanelStyle only replaces its ChildControl.
      m_panel_holder = new LogControlHolder();
      MyControl.AddControl(m_panel_holder);
      layout.AddControl(m_panel_holder).LayoutProperties.Dock = DockPosition.Fill;

      SetPanelStyle(style);
    }

    private void CreateButtons(IControlLayout toolbar_layout)
    {
      // The images are static, so they are loaded and made transparent on black once and then
      // shared by every instance.
      if (s_images == null)
      {
        s_images = ImageUtils.LoadImages(s_imagefiles);
        ImageUtils.MakeTransparent(ref s_images, Color.Black);
      }

      // Index i ties together s_imagefiles[i], s_tooltips[i], m_buttons[i] and eButtons, so all
      // three orders must match; for example i = 2 loads OptionsEditorList.png, gets the
      // "OptionsEditor_GridView" tooltip and is wired to the grid view below.
      for (int i = 0; i != s_images.GetLength(0); i++)
      {
        LogButton button = new LogButton();
        MyControl.AddControl(button);
        toolbar_layout.AddControl(button);
        button.Image = s_images[i];
        m_buttons[i] = button;
        m_buttons[i].ToolTip = Application.Resources.GetStringSafe("OptionsEditor_" + s_tooltips[i]);
      }

      m_buttons[(int)eButtons.BUTTON_ADD].Clicked += new System.EventHandler(PaneArrayControl_AddClicked);
      m_buttons[(int)eButtons.BUTTON_DELETE].Clicked += new System.EventHandler(PaneArrayControl_DeleteClicked);
      m_buttons[(int)eButtons.BUTTON_PANE_GRID].Clicked += (a, b) => PaneArrayControl_PanelChanged(eStyle.GRID);
      m_buttons[(int)eButtons.BUTTON_PANE_LIST].Clicked += (a, b) => PaneArrayControl_PanelChanged(eStyle.PANE_LIST);
      m_buttons[(int)eButtons.BUTTON_PANE_SINGLE].Clicked += (a, b) => PaneArrayControl_PanelChanged(eStyle.PANE_SINGLE);
      m_buttons[(int)eButtons.BUTTON_PREV].Clicked += new System.EventHandler(PaneArrayControl_PrevClicked);
      m_buttons[(int)eButtons.BUTTON_NEXT].Clicked += new System.EventHandler(PaneArrayControl_NextClicked);
    }

    internal interface IArrayPanel
    {
      int Selection { get; set; }

      bool LoseFocus();

      ControlHandle Panel { get; }

      bool TrySelectOption(Option opt);

      void IdleUpdate();
    }

    public override bool IsScrolling()
    {
      return false;
    }

    /// <summary>
    /// When a panel exists only the panel is refreshed; otherwise, once the set has elements, the
    /// factory is asked again for the style and the grid and set capabilities, and the panel is
    /// rebuilt and the change is announced.
    /// </summary>
    public override void Refresh(CreateSettings settings, RefreshState stateSettings)
    {
      if (m_panel != null)
      {
        m_panel.Panel.Refresh(settings, null);
        return;
      }
      if (Option.GetAsSet(settings.Lock).GetNumOptions() != 0)
      {
        eStyle style_type = settings.Factory.GetArrayType(Option, settings.Lock, out m_can_be_grid, out m_can_be_set);
        SetPanelStyle(style_type);
        ChangeManager.OptionUpdated(Option);
        ChangeManager.Update();
      }
    }

    public override void IdleUpdate()
    {
      using LcUOptionLock new_lock = new();
      LcUOptionSet set_option = Option.GetAsSet(new_lock);

      // Add and delete are shown only when the set is not locked and the option is not disabled.
      bool show_row_controls = (set_option.GetMyFlags() & LcEOptionsFlags.Lock) == 0 && !Option.IsDisabled;
      bool can_expand = m_panel != null;

      // Buttons are updated only when a toolbar exists and the set is not partially selected;
      // otherwise they keep their last state.
      if (m_buttons[(int)(eButtons.BUTTON_ADD)] != null && (set_option.GetMyFlags() & LcEOptionsFlags.PartiallySelected) == 0)
      {
        m_buttons[(int)(eButtons.BUTTON_ADD)].Hidden = !show_row_controls;
        m_buttons[(int)(eButtons.BUTTON_DELETE)].Hidden = !show_row_controls;
        // Delete needs a panel, a selection other than -1, and a selection below the element
        // count.
        if (!m_buttons[(int)(eButtons.BUTTON_DELETE)].Hidden)
          m_buttons[(int)(eButtons.BUTTON_DELETE)].Enabled = can_expand && m_panel.Selection != -1 && set_option.GetNumOptions() > m_panel.Selection;

        // With no panel the position is taken as 0, so Prev is disabled and Next is enabled only
        // for more than one element; with selection 2 of 3 elements, Prev is enabled and Next is
        // not (2 < 2 fails).
        int element_no = can_expand ? m_panel.Selection : 0;

        m_buttons[(int)(eButtons.BUTTON_PREV)].Enabled = element_no != 0;
        m_buttons[(int)(eButtons.BUTTON_NEXT)].Enabled = element_no < set_option.GetNumOptions() - 1;
        // The view buttons need a panel; grid also needs m_can_be_grid, while list and single both
        // need m_can_be_set.
        m_buttons[(int)(eButtons.BUTTON_PANE_GRID)].Enabled = can_expand && m_can_be_grid;
        m_buttons[(int)(eButtons.BUTTON_PANE_LIST)].Enabled = can_expand && m_can_be_set;
        m_buttons[(int)(eButtons.BUTTON_PANE_SINGLE)].Enabled = can_expand && m_can_be_set;
      }
      if (!can_expand)
      {
        if (set_option.GetNumOptions() != 0)
        {
          // The parent control need to collapse to an expand button...
          ChangeManager.OptionUpdated(Option);
          ChangeManager.Update();
        }
        return;
      }
      m_panel.IdleUpdate();
    }

    public override bool TrySelectOption(Option opt)
    {
      return m_panel == null ? false : m_panel.TrySelectOption(opt);
    }

    /// <summary>
    /// Places the button in cell column pos, row 0, of a cell-based layout and stores it at
    /// m_buttons[pos].
    /// </summary>
    private LogButton CreateButton(Image image, IControlLayout buttonLayout, int pos)
    {
      LogButton new_button = new LogButton();
      MyControl.AddControl(new_button);
      IControlLayoutItem item = buttonLayout.AddControl(new_button);
      item.CellProperties = new CellProperties(pos, 0, 1, 1, AlignH.Fill, AlignV.Fill, NWDirection.Horizontal);

      new_button.Image = image;
      m_buttons[pos] = new_button;
      return new_button;
    }

    private void PaneArrayControl_AddClicked(object sender, System.EventArgs e)
    {
      if (m_panel != null)
      {
        // The insertion index is the current selection, clamped for a list panel to its child
        // count; for example, selection 5 with 3 children inserts at 3, while selection -1 inserts
        // nothing.
        int expanded_index = m_panel.Selection;
        PaneArrayControl pac = m_panel.Panel as PaneArrayControl;
        if (pac != null && expanded_index > pac.MyControl.ControlCount)
          expanded_index = pac.MyControl.ControlCount;
        if (expanded_index != -1)
          ChangeManager.InsertEntry(Option, expanded_index);
        return;
      }

      // No control was created - because we have no "adder"...
      using LcUOptionLock new_lock = new();
      // Without a panel the element is inserted at index 0 directly in the set, and the change is
      // announced only if the insert succeeds.
      if (Option.GetAsSet(new_lock).ArrayInsert(0))
      {
        ChangeManager.OptionUpdated(Option);
        ChangeManager.Update();
      }
    }

    private void PaneArrayControl_DeleteClicked(object sender, System.EventArgs e)
    {
      if (m_panel == null)
        return;

      int expanded_index = m_panel.Selection;

      if (expanded_index == -1)
        return;

      ChangeManager.RemoveEntry(Option, expanded_index);

      using LcUOptionLock new_lock = new();
      // The count is read after removal to decide whether the panel survives.
      int n_options = Option.GetAsSet(new_lock).GetNumOptions();
      if (n_options == 0)
      {
        // An empty set drops the panel and clears the holder, so later idle passes take the
        // no-panel path.
        m_panel = null;
        m_panel_holder.ChildControl = null;
        return;
      }
      // Deleting the last of 4 elements (index 3) leaves 3, so the selection moves to 2.
      if (expanded_index >= n_options)
        m_panel.Selection = n_options - 1;
    }

    private void PaneArrayControl_PanelChanged(eStyle newStyle)
    {
      // The panel is rebuilt only on a real style change, but the change manager is notified
      // either way.
      if (newStyle != m_style)
        SetPanelStyle(newStyle);

      ChangeManager.OptionUpdated(Option);
      ChangeManager.Update();
    }

    private void PaneArrayControl_PrevClicked(object sender, System.EventArgs e)
    {
      int sel = m_panel.Selection;
      // The selection moves back only above 0, and a change is announced only when it moves.
      if (sel > 0)
      {
        m_panel.Selection = sel - 1;
        ChangeManager.OptionUpdated(Option);
        ChangeManager.Update();
      }
    }

    private void PaneArrayControl_NextClicked(object sender, System.EventArgs e)
    {
      int sel = m_panel.Selection;
      using LcUOptionLock new_lock = new();
      LcUOptionSet set_option = Option.GetAsSet(new_lock);
      // The selection moves forward only below count - 1; for 3 elements, selection 2 stays put.
      if (sel < set_option.GetNumOptions() - 1)
      {
        m_panel.Selection = sel + 1;
        ChangeManager.OptionUpdated(Option);
        ChangeManager.Update();
      }
    }

    public enum eStyle
    {
      EMPTY_PLACEHOLDER,
      PANE_SINGLE,
      PANE_LIST,
      GRID
    }

    private void SetPanelStyle(eStyle newStyle)
    {
      using CreateSettings new_settings = new(m_factory, null, ChangeManager);
      // The old panel is dropped and the holder emptied before any new panel is built, so
      // EMPTY_PLACEHOLDER, or a style without a case, leaves the holder empty.
      m_panel = null;
      m_panel_holder.ChildControl = null;
      switch (newStyle)
      {
        case eStyle.PANE_SINGLE:
        {
          m_panel = new PaneSingleControl(Option, new_settings);
          // The single and list panels rely on the holder's scrolling, while the grid turns it
          // off.
          m_panel_holder.AutoScroll = true;
          break;
        }
        case eStyle.PANE_LIST:
        {
          m_panel = new PaneArrayControl(Option, new_settings);
          m_panel_holder.AutoScroll = true;
          break;
        }
        case eStyle.GRID:
        {
          m_panel = ArrayGridControl.Create(Option, new_settings);
          m_panel_holder.AutoScroll = false;
          break;
        }
        case eStyle.EMPTY_PLACEHOLDER:
        {
          m_panel = null;
          break;
        }
      }
      // A new panel is refreshed once before its control goes into the holder.
      if (m_panel != null)
      {
        RefreshState state_settings = null;
        ((ControlHandle)m_panel).Refresh(new_settings, state_settings);
        m_panel_holder.ChildControl = m_panel.Panel.Control;
      }
      // The requested style is recorded even when no panel was built.
      m_style = newStyle;
    }

    static private string[] s_imagefiles =
    {
      "ListAdd.png",
      "ListRemove.png",
      "OptionsEditorList.png",
      "OptionsEditorPages.png",
      "OptionsEditorPanes.png",
      "OptionsEditorPrev.png",
      "OptionsEditorNext.png"
    };

    static private string[] s_tooltips =
    {
      "AddElement",
      "RemoveElement",
      "GridView",
      "ListView",
      "RecordsView",
      "PrevElement",
      "NextElement"
    };

    private LogControlHolder m_panel_holder;
    private IArrayPanel m_panel;
    private ControlFactory m_factory;
    private eStyle m_style;
    private bool m_can_be_grid;
    private bool m_can_be_set;
    /// <summary>
    /// One slot per eButtons value before NUM_BUTTONS; entries stay null until CreateButtons fills
    /// them.
    /// </summary>
    private LogButton[] m_buttons = new LogButton[(int)eButtons.NUM_BUTTONS];
    private static Image[] s_images;
    /// <summary>
    /// Null when there is no toolbar or TryCreateLockIcon returns no icon.
    /// </summary>
    private LogImageControl m_lock_icon;
  }
}
