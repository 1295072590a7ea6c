/*
 * Adds optional behaviours to a Syncfusion GridTreeControl through attached properties. Most
 * property-change callbacks hook or unhook handlers on the tree or on its InternalGrid. Many defer
 * the hook to ModelLoaded, because the code treats InternalGrid as possibly null before that.
 * Per-tree state lives in further attached properties on the same control, so the static handlers
 * keep separate state for each tree: the last active cell, navigation and right-click flags, the
 * clicked row, and the helper or manager objects. Several flags share one PreviewMouseDown handler
 * that checks each flag in turn. The nested classes handle header sorting, view-model refresh
 * requests, deselection of the current row, scripted expand and collapse, and re-expanding rows
 * collapsed during a data change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.View;
using Microsoft.Practices.Prism.Commands;
using Syncfusion.Windows.ComponentModel;
using Syncfusion.Windows.Controls.Cells;
using Syncfusion.Windows.Controls.Grid;
using Syncfusion.Windows.Controls.Scroll;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
  using ContextMenu = System.Windows.Controls.ContextMenu;
  using Color = System.Windows.Media.Color;
  #region GridTreeControlAttachedProperty

  /// <summary>
  ///   Implements attached properties that we intend to attach on the GridTree control.
  /// </summary>
  public class GridTreeControlAttachedProperty
  {
    /// <summary>
    /// The member names matter: SortColumn writes direction.ToString() into the grid's
    /// SortProperty, so renaming ASC or DESC changes the sort expression text. ASC is also the
    /// default value, so a failed TryGetValue leaves ASC.
    /// </summary>
    private enum SortDirection
    {
      ASC,
      DESC
    }

    #region OnOpeningContextMenuCommand

    /// <summary>
    /// Holds a command that runs each time the tree's context menu opens. The callback takes a
    /// GridTreeControl only and throws InvalidCastException for any other element.
    /// </summary>
    public static readonly DependencyProperty OnOpeningContextMenuCommandProperty =
      DependencyProperty.RegisterAttached("OnOpeningContextMenuCommand", typeof(ICommand),
        typeof(GridTreeControlAttachedProperty),
        new PropertyMetadata(OnOnOpeningContextMenuCommandPropertyChanged));

    public static ICommand GetOnOpeningContextMenuCommand(DependencyObject obj)
    {
      return (ICommand)obj.GetValue(OnOpeningContextMenuCommandProperty);
    }

    public static void SetOnOpeningContextMenuCommand(DependencyObject obj, ICommand value)
    {
      obj.SetValue(OnOpeningContextMenuCommandProperty, value);
    }

    /// <summary>
    /// Only a change from null to a value subscribes, and only a change from a value to null
    /// unsubscribes. Swapping one command for another keeps the single existing handler, which
    /// reads the current property value at event time.
    /// </summary>
    private static void OnOnOpeningContextMenuCommandPropertyChanged(object sender,
      DependencyPropertyChangedEventArgs args)
    {
      var control = (GridTreeControl)sender;
      if ((null != args.NewValue) && (null == args.OldValue))
      {
        control.ContextMenuOpening += control_ContextMenuOpening;
        return;
      }

      if ((null == args.NewValue) && (null != args.OldValue))
        control.ContextMenuOpening -= control_ContextMenuOpening;
    }

    /// <summary>
    /// The command runs with a null parameter and only when CanExecute(null) returns true. The menu
    /// opens whether or not the command runs.
    /// </summary>
    private static void control_ContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
      ICommand command = GetOnOpeningContextMenuCommand((DependencyObject)sender);
      if ((null != command) && command.CanExecute(null))
        command.Execute(null);
    }

    #endregion // OnOpeningContextMenuCommand

    #region TabToNextControl

    /// <summary>
    /// When true, pressing Tab on the bottom-right cell moves keyboard focus to the next control
    /// outside the tree instead of leaving it to the grid.
    /// </summary>
    public static readonly DependencyProperty TabToNextControlProperty =
      DependencyProperty.RegisterAttached("TabToNextControl", typeof(bool), typeof(GridTreeControlAttachedProperty),
        new PropertyMetadata(false, OnTabToNextControlChanged));

    /// <summary>
    /// The key hook goes on InternalGrid, so it is attached from ModelLoaded. Setting false removes
    /// both the ModelLoaded subscription and any key handler already added to the current
    /// InternalGrid.
    /// </summary>
    private static void OnTabToNextControlChanged(object sender, DependencyPropertyChangedEventArgs args)
    {
      var control = (GridTreeControl)sender;
      if ((bool)args.NewValue)
      {
        control.ModelLoaded += control_ModelLoaded6;
        return;
      }

      control.ModelLoaded -= control_ModelLoaded6;
      if (null != control.InternalGrid)
        control.InternalGrid.CurrentCellPreviewKeyDown -= InternalGrid_CurrentCellPreviewKeyDown2;
    }

    public static bool GetTabToNextControl(DependencyObject obj)
    {
      return (bool)obj.GetValue(TabToNextControlProperty);
    }

    public static void SetTabToNextControl(DependencyObject obj, bool value)
    {
      obj.SetValue(TabToNextControlProperty, value);
    }

    /// <summary>
    /// Runs on each model load and subscribes the current InternalGrid. Nothing is added if the
    /// grid is still null.
    /// </summary>
    private static void control_ModelLoaded6(object sender, EventArgs e)
    {
      var control = (GridTreeControl)sender;
      if (null != control.InternalGrid)
        control.InternalGrid.CurrentCellPreviewKeyDown += InternalGrid_CurrentCellPreviewKeyDown2;
    }

    /// <summary>
    /// Counts the node itself plus every descendant that is shown. Children are visited only when
    /// the node is expanded. Example: an expanded node with two collapsed children gives 1 + 1 + 1
    /// = 3, however deep those children go.
    /// </summary>
    private static int GetVisibleNodeCount(GridTreeNode node)
    {
      int count = 1;
      if (node.Expanded && node.HasChildNodes)
      {
        foreach (GridTreeNode child in node.ChildNodes)
          count += GetVisibleNodeCount(child);
      }

      return count;
    }

    /// <summary>
    /// Shift+Tab returns at once, so backward navigation stays with the grid and only forward Tab
    /// is intercepted.
    /// </summary>
    private static void InternalGrid_CurrentCellPreviewKeyDown2(object sender, GridCellKeyEventArgs args)
    {
      var grid = sender as GridTreeControlImpl;
      GridTreeControl control = grid.ParentTreeControl;

      bool shift_pressed = (args.KeyEventArgs.KeyboardDevice.Modifiers & ModifierKeys.Shift) != 0;
      if (shift_pressed)
        return;

      // The sum over all roots is the number of visible data rows. It is compared with
      // CurrentCell.RowIndex, so the last visible row has an index equal to this count. Example: a
      // collapsed root plus an expanded root with three leaf children gives 1 + 4 = 5, so row 5 is
      // the last row.
      int visible_count = 0;
      foreach (GridTreeNode node in control.InternalGrid.RootNodes)
        visible_count += GetVisibleNodeCount(node);

      // Grid column indices run one above the Columns list, so the last column's grid index equals
      // Columns.Count. A cell in edit mode is left alone, so Tab goes to the editor or the grid.
      if ((null != control.InternalGrid.CurrentCell)
          && !control.InternalGrid.CurrentCell.IsEditing
          && (control.InternalGrid.CurrentCell.ColumnIndex == control.Columns.Count)
          && (control.InternalGrid.CurrentCell.RowIndex == visible_count)
          && (args.Key == Key.Tab))
      {
        // Example of the whole test: with 4 columns and 5 visible rows, Tab while cell (5,4) is
        // current and not editing leaves the tree; Tab at (5,3) does not.
        var request = new TraversalRequest(FocusNavigationDirection.Next);
        var element = Keyboard.FocusedElement as UIElement;
        var visited = new HashSet<UIElement>();
        // A single MoveFocus may land on another part of the same tree (the inner grid or a header
        // cell), so focus keeps moving until it leaves the tree, no element has focus, or focus
        // returns to an element already seen.
        while ((null != element) && visited.Add(element))
        {
          element.MoveFocus(request);
          element = Keyboard.FocusedElement as UIElement;
          // The inner grid and header cells count as still being inside the tree, so the loop
          // moves focus again when it lands on either of them.
          bool inside_tree = (element is GridTreeControlImpl) || (element is GridTreeHeaderCellControl);
          if (!inside_tree)
            break;
        }

        // After focus leaves, the current cell is set back to the bottom-right cell so the grid
        // keeps it there. The grid's own Tab handling is stopped below.
        if (null != control.InternalGrid.CurrentCell)
          control.InternalGrid.CurrentCell.MoveTo(visible_count, control.Columns.Count);

        // Setting both Handled and Cancel stops the grid from moving its current cell for this Tab
        // press.
        args.Handled = true;
        args.Cancel = true;
      }
    }

    #endregion // TabToNextControl

    #region SortByHeader

    /// <summary>
    /// When true, a SortByHeaderHelper is built for the tree and kept in
    /// SortByHeaderHelperProperty. That helper installs the header context menu and the
    /// header-click sort command.
    /// </summary>
    public static readonly DependencyProperty SortByHeaderProperty =
      DependencyProperty.RegisterAttached("SortByHeader", typeof(bool), typeof(GridTreeControlAttachedProperty),
        new PropertyMetadata(false, OnSortByHeaderChanged));

    /// <summary>
    /// Stores the helper object per tree. Only OnSortByHeaderChanged writes it.
    /// </summary>
    public static readonly DependencyProperty SortByHeaderHelperProperty =
      DependencyProperty.RegisterAttached("SortByHeaderHelper", typeof(SortByHeaderHelper),
        typeof(GridTreeControlAttachedProperty), new PropertyMetadata(null, null));

    /// <summary>
    /// Each change to true builds a new helper. Setting false clears only the stored reference.
    /// </summary>
    private static void OnSortByHeaderChanged(object sender, DependencyPropertyChangedEventArgs args)
    {
      var control = (GridTreeControl)sender;
      if ((bool)args.NewValue)
      {
        var helper = new SortByHeaderHelper(control);
        SetSortByHeaderHelper(control, helper);
        return;
      }

      SetSortByHeaderHelper(control, null);
    }

    public static bool GetSortByHeader(DependencyObject obj)
    {
      return (bool)obj.GetValue(SortByHeaderProperty);
    }

    public static void SetSortByHeader(DependencyObject obj, bool value)
    {
      obj.SetValue(SortByHeaderProperty, value);
    }

    public static SortByHeaderHelper GetSortByHeaderHelper(DependencyObject obj)
    {
      return (SortByHeaderHelper)obj.GetValue(SortByHeaderHelperProperty);
    }

    public static void SetSortByHeaderHelper(DependencyObject obj, SortByHeaderHelper value)
    {
      obj.SetValue(SortByHeaderHelperProperty, value);
    }

    #endregion // SortByHeader

    #region ColumnHeaderContextMenu

    /// <summary>
    /// Holds the menu shown when the user right-clicks the column header row. It is attached to the
    /// inner grid only for header clicks.
    /// </summary>
    public static readonly DependencyProperty ColumnHeaderContextMenuProperty =
      DependencyProperty.RegisterAttached("ColumnHeaderContextMenu", typeof(ContextMenu),
        typeof(GridTreeControlAttachedProperty), new UIPropertyMetadata(ContextMenuChanged));

    public static void SetColumnHeaderContextMenu(GridTreeControl element, ContextMenu value)
    {
      element.SetValue(ColumnHeaderContextMenuProperty, value);
    }

    public static ContextMenu GetColumnHeaderContextMenu(GridTreeControl element)
    {
      return (ContextMenu)element.GetValue(ColumnHeaderContextMenuProperty);
    }

    /// <summary>
    /// If the tree is already loaded, the DataContext is copied now; otherwise it is copied on
    /// Loaded. Handlers are removed before they are added, so repeated changes leave exactly one
    /// subscription each.
    /// </summary>
    private static void ContextMenuChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      var tree = sender as GridTreeControl;
      if (tree.IsLoaded)
      {
        // The handler ignores its event args, so null is passed when it is called directly.
        tree_Loaded(tree, null);
      }
      else
      {
        tree.Loaded -= tree_Loaded;
        tree.Loaded += tree_Loaded;
      }

      tree.PreviewMouseRightButtonUp -= tree_PreviewMouseRightButtonUp;
      tree.PreviewMouseRightButtonUp += tree_PreviewMouseRightButtonUp;
    }

    private static void tree_Loaded(object sender, RoutedEventArgs e)
    {
      var tree = (GridTreeControl)sender;
      LoadContextMenu(tree);
    }

    /// <summary>
    /// The menu is assigned to the inner grid only at right-click time, so its DataContext is set
    /// here from the tree for its bindings. The copy happens only at load or at property change;
    /// later changes to the tree's DataContext are not forwarded.
    /// </summary>
    private static void LoadContextMenu(GridTreeControl control)
    {
      ContextMenu menu = GetColumnHeaderContextMenu(control);
      if (null != menu)
        menu.DataContext = control.DataContext;
    }

    /// <summary>
    /// Runs on right-button up before WPF opens the context menu for that click. A hit with row
    /// index below 1 means the header row, so the header menu is installed. Any other point clears
    /// the inner grid's menu so the header menu never appears over data rows.
    /// </summary>
    private static void tree_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
    {
      var tree = sender as GridTreeControl;
      RowColumnIndex cell = tree.InternalGrid.PointToCellRowColumnIndexOutsideCells(e.GetPosition(tree), false);
      if (!cell.IsEmpty && (cell.RowIndex < 1))
      {
        ContextMenu menu = GetColumnHeaderContextMenu(tree);
        tree.InternalGrid.InternalGrid.ContextMenu = menu;
        return;
      }

      tree.InternalGrid.InternalGrid.ContextMenu = null;
    }

    #endregion // ColumnHeaderContextMenu

    #region GridTreeVMManager / GridTreeVMHelper

    /// <summary>
    /// One manager per tree, created the first time GridTreeVMHelper is set. It connects a
    /// view-model helper's refresh event to the grid.
    /// </summary>
    public static readonly DependencyProperty GridTreeVMManagerProperty =
      DependencyProperty.RegisterAttached("GridTreeVMManager", typeof(GridTreeVMManager),
        typeof(GridTreeControlAttachedProperty));

    /// <summary>
    /// A view model binds a GridTreeVMHelper here and raises ForceRefresh on it to redraw the
    /// grid's cells.
    /// </summary>
    public static readonly DependencyProperty GridTreeVMHelperProperty =
      DependencyProperty.RegisterAttached("GridTreeVMHelper", typeof(GridTreeVMHelper),
        typeof(GridTreeControlAttachedProperty), new FrameworkPropertyMetadata(GridTreeVMHelperChanged));

    public static void SetGridTreeVMManager(GridTreeControl element, GridTreeVMManager value)
    {
      element.SetValue(GridTreeVMManagerProperty, value);
    }

    public static GridTreeVMManager GetGridTreeVMManager(GridTreeControl element)
    {
      return (GridTreeVMManager)element.GetValue(GridTreeVMManagerProperty);
    }

    public static void SetGridTreeVMHelper(GridTreeControl element, GridTreeVMHelper value)
    {
      element.SetValue(GridTreeVMHelperProperty, value);
    }

    public static GridTreeVMHelper GetGridTreeVMHelper(GridTreeControl element)
    {
      return (GridTreeVMHelper)element.GetValue(GridTreeVMHelperProperty);
    }

    /// <summary>
    /// Throws for any element that is not a GridTreeControl. The manager is created once and
    /// reused. InitializeListeningCollection detaches the previous helper before attaching the new
    /// one, so a null value just stops refreshes.
    /// </summary>
    private static void GridTreeVMHelperChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      var tree = sender as GridTreeControl;
      if (null == tree)
        throw new ArgumentException("Element is not a GridTreeControl");

      GridTreeVMManager manager = GetGridTreeVMManager(tree);
      if (null == manager)
      {
        manager = new GridTreeVMManager(tree);
        SetGridTreeVMManager(tree, manager);
      }

      manager.InitializeListeningCollection(e.NewValue as GridTreeVMHelper);
    }

    #endregion // GridTreeVMManager / GridTreeVMHelper

    #region ForceRefreshCellAfterKeyDown

    /// <summary>
    /// When true, every key press while a cell is being edited invalidates that cell so the grid
    /// redraws it.
    /// </summary>
    public static readonly DependencyProperty ForceRefreshCellAfterKeyDownProperty =
      DependencyProperty.RegisterAttached("ForceRefreshCellAfterKeyDown", typeof(bool),
        typeof(GridTreeControlAttachedProperty), new PropertyMetadata(false, OnForceRefreshCellAfterKeyDownChanged));

    private static void OnForceRefreshCellAfterKeyDownChanged(object sender, DependencyPropertyChangedEventArgs args)
    {
      var control = (GridTreeControl)sender;
      if ((bool)args.NewValue)
      {
        control.PreviewKeyDown += control_PreviewKeyDown;
        return;
      }

      control.PreviewKeyDown -= control_PreviewKeyDown;
    }

    public static bool GetForceRefreshCellAfterKeyDown(DependencyObject obj)
    {
      return (bool)obj.GetValue(ForceRefreshCellAfterKeyDownProperty);
    }

    public static void SetForceRefreshCellAfterKeyDown(DependencyObject obj, bool value)
    {
      obj.SetValue(ForceRefreshCellAfterKeyDownProperty, value);
    }

    /// <summary>
    /// Runs in PreviewKeyDown, before the key reaches the editor. The checks for indices of at
    /// least 1 keep the header row and the row-header column from being invalidated.
    /// </summary>
    private static void control_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      var control = (GridTreeControl)sender;
      if ((null != control.InternalGrid) && (null != control.InternalGrid.CurrentCell)
          && control.InternalGrid.CurrentCell.IsEditing)
      {
        if ((control.InternalGrid.CurrentCell.CellRowColumnIndex.ColumnIndex >= 1)
            && (control.InternalGrid.CurrentCell.CellRowColumnIndex.RowIndex >= 1))
          control.InternalGrid.InvalidateCell(control.InternalGrid.CurrentCell.CellRowColumnIndex);
      }
    }

    #endregion // ForceRefreshCellAfterKeyDown

    #region DeactivateCurrentCellIfNotInSelectedRow

    /// <summary>
    /// When true, a GridTreeSelectedNodesManager is attached that deactivates the current cell when
    /// its row leaves the selection.
    /// </summary>
    public static readonly DependencyProperty DeactivateCurrentCellIfNotInSelectedRowProperty =
      DependencyProperty.RegisterAttached("DeactivateCurrentCellIfNotInSelectedRow", typeof(bool),
        typeof(GridTreeControlAttachedProperty),
        new PropertyMetadata(false, OnDeactivateCurrentCellIfNotInSelectedRowChanged));

    public static readonly DependencyProperty GridTreeSelectedNodesManagerProperty =
      DependencyProperty.RegisterAttached("GridTreeSelectedNodesManager", typeof(GridTreeSelectedNodesManager),
        typeof(GridTreeControlAttachedProperty));

    /// <summary>
    /// Only a true value acts, and the manager is created only if none exists yet. Setting false
    /// does not remove an existing manager.
    /// </summary>
    private static void OnDeactivateCurrentCellIfNotInSelectedRowChanged(object sender,
      DependencyPropertyChangedEventArgs args)
    {
      var control = (GridTreeControl)sender;
      if ((bool)args.NewValue)
      {
        GridTreeSelectedNodesManager manager = GetGridTreeSelectedNodesManager(control);
        if (null == manager)
        {
          manager = new GridTreeSelectedNodesManager(control);
          SetGridTreeSelectedNodesManager(control, manager);
        }
      }
    }

    public static bool GetDeactivateCurrentCellIfNotInSelectedRow(DependencyObject obj)
    {
      return (bool)obj.GetValue(DeactivateCurrentCellIfNotInSelectedRowProperty);
    }

    public static void SetDeactivateCurrentCellIfNotInSelectedRow(DependencyObject obj, bool value)
    {
      obj.SetValue(DeactivateCurrentCellIfNotInSelectedRowProperty, value);
    }

    public static void SetGridTreeSelectedNodesManager(GridTreeControl element, GridTreeSelectedNodesManager value)
    {
      element.SetValue(GridTreeSelectedNodesManagerProperty, value);
    }

    public static GridTreeSelectedNodesManager GetGridTreeSelectedNodesManager(GridTreeControl element)
    {
      return (GridTreeSelectedNodesManager)element.GetValue(GridTreeSelectedNodesManagerProperty);
    }

    #endregion // DeactivateCurrentCellIfNotInSelectedRow

    #region RefineOnVisualStyle

    /// <summary>
    /// When true, each model load applies system highlight brushes for selection, a fixed RGB brush
    /// with width 2 for the current-cell border, and centered column headers.
    /// </summary>
    public static readonly DependencyProperty RefineOnVisualStyleProperty =
      DependencyProperty.RegisterAttached("RefineOnVisualStyle", typeof(bool), typeof(GridTreeControlAttachedProperty),
        new PropertyMetadata(false, OnRefineOnVisualStyleChanged));

    private static void OnRefineOnVisualStyleChanged(object sender, DependencyPropertyChangedEventArgs args)
    {
      var control = (GridTreeControl)sender;
      if ((bool)args.NewValue)
      {
        control.ModelLoaded += control_ModelLoaded5;
        return;
      }

      control.ModelLoaded -= control_ModelLoaded5;
    }

    /// <summary>
    /// SystemColors brushes follow the current Windows theme. The other values are fixed. Nothing
    /// is applied if InternalGrid is null at load.
    /// </summary>
    private static void control_ModelLoaded5(object sender, EventArgs e)
    {
      var control = (GridTreeControl)sender;
      if (null != control.InternalGrid)
      {
        control.InternalGrid.Model.Options.HighlightSelectionBackground = SystemColors.HighlightBrush;
        control.InternalGrid.Model.Options.HighlightSelectionForeground = SystemColors.HighlightTextBrush;
        control.InternalGrid.Model.Options.CurrentCellBorder = new SolidColorBrush(Color.FromRgb(40, 79, 117));
        control.InternalGrid.Model.Options.CurrentCellBorderWidth = 2;
        control.ColumnHeaderStyle.HorizontalAlignment = HorizontalAlignment.Center;
      }
    }

    public static bool GetRefineOnVisualStyle(DependencyObject obj)
    {
      return (bool)obj.GetValue(RefineOnVisualStyleProperty);
    }

    public static void SetRefineOnVisualStyle(DependencyObject obj, bool value)
    {
      obj.SetValue(RefineOnVisualStyleProperty, value);
    }

    #endregion // RefineOnVisualStyle

    #region LighterHorizontalGridLineStyle

    /// <summary>
    /// When true, each model load sets one brush for the top and bottom table borders, another for
    /// the left and right borders, and a third for the header's right border.
    /// </summary>
    public static readonly DependencyProperty LighterHorizontalGridLineStyleProperty =
      DependencyProperty.RegisterAttached("LighterHorizontalGridLineStyle", typeof(bool),
        typeof(GridTreeControlAttachedProperty), new PropertyMetadata(false, OnLighterHorizontalGridLineStyleChanged));

    private static void OnLighterHorizontalGridLineStyleChanged(object sender, DependencyPropertyChangedEventArgs args)
    {
      var control = (GridTreeControl)sender;
      if ((bool)args.NewValue)
      {
        control.ModelLoaded += control_ModelLoaded4;
        return;
      }

      control.ModelLoaded -= control_ModelLoaded4;
    }

    /// <summary>
    /// Pens built with an object initializer keep WPF's default Thickness of 1. The header pen
    /// states thickness 1 explicitly.
    /// </summary>
    private static void control_ModelLoaded4(object sender, EventArgs e)
    {
      var control = (GridTreeControl)sender;
      if (null != control.InternalGrid)
      {
        Brush horizontal_brush = new SolidColorBrush(Color.FromRgb(250, 250, 250));
        control.InternalGrid.Model.TableStyle.Borders.Top = new Pen { Brush = horizontal_brush };
        control.InternalGrid.Model.TableStyle.Borders.Bottom = new Pen { Brush = horizontal_brush };

        Brush vertical_brush = new SolidColorBrush(Color.FromRgb(225, 235, 245));
        control.InternalGrid.Model.TableStyle.Borders.Left = new Pen { Brush = vertical_brush };
        control.InternalGrid.Model.TableStyle.Borders.Right = new Pen { Brush = vertical_brush };

        Brush header_brush = new SolidColorBrush(Color.FromRgb(195, 195, 205));
        control.ColumnHeaderStyle.Borders.Right = new Pen(header_brush, 1);
      }
    }

    public static bool GetLighterHorizontalGridLineStyle(DependencyObject obj)
    {
      return (bool)obj.GetValue(LighterHorizontalGridLineStyleProperty);
    }

    public static void SetLighterHorizontalGridLineStyle(DependencyObject obj, bool value)
    {
      obj.SetValue(LighterHorizontalGridLineStyleProperty, value);
    }

    #endregion // LighterHorizontalGridLineStyle

    #region ArrowKeyDontEndEdit

    /// <summary>
    /// When true, arrow keys pressed while editing a TextBox cell stay inside the text box instead
    /// of moving the current cell or ending the edit.
    /// </summary>
    public static readonly DependencyProperty ArrowKeyDontEndEditProperty =
      DependencyProperty.RegisterAttached("ArrowKeyDontEndEdit", typeof(bool), typeof(GridTreeControlAttachedProperty),
        new PropertyMetadata(false, OnArrowKeyDontEndEditChanged));

    private static void OnArrowKeyDontEndEditChanged(object sender, DependencyPropertyChangedEventArgs args)
    {
      var control = (GridTreeControl)sender;
      if ((bool)args.NewValue)
      {
        control.ModelLoaded += control_ModelLoaded3;
        return;
      }

      control.ModelLoaded -= control_ModelLoaded3;
      if (null != control.InternalGrid)
        control.InternalGrid.CurrentCellPreviewKeyDown -= InternalGrid_CurrentCellPreviewKeyDown;
    }

    /// <summary>
    /// Adds the arrow-key handler to the InternalGrid present at model load. Setting false removes
    /// it from the current InternalGrid.
    /// </summary>
    private static void control_ModelLoaded3(object sender, EventArgs e)
    {
      var control = (GridTreeControl)sender;
      if (null != control.InternalGrid)
        control.InternalGrid.CurrentCellPreviewKeyDown += InternalGrid_CurrentCellPreviewKeyDown;
    }

    public static bool GetArrowKeyDontEndEdit(DependencyObject obj)
    {
      return (bool)obj.GetValue(ArrowKeyDontEndEditProperty);
    }

    public static void SetArrowKeyDontEndEdit(DependencyObject obj, bool value)
    {
      obj.SetValue(ArrowKeyDontEndEditProperty, value);
    }

    /// <summary>
    /// Only editors rendered as a TextBox are affected; other editors get the grid's default arrow
    /// behaviour. Shift is read from the live keyboard state rather than from the event's
    /// modifiers.
    /// </summary>
    private static void InternalGrid_CurrentCellPreviewKeyDown(object sender, GridCellKeyEventArgs args)
    {
      var grid = sender as GridTreeControlImpl;
      GridTreeControl control = grid.ParentTreeControl;

      if ((null != control.InternalGrid.CurrentCell) && control.InternalGrid.CurrentCell.IsEditing)
      {
        var text_box = control.InternalGrid.CurrentCell.Renderer.CurrentCellUIElement as TextBox;
        if (null != text_box)
        {
          bool shift_down = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);

          // Left and Right are forwarded as EditingCommands, which move the caret by one character
          // or, with Shift, extend the selection. Up and Down are not forwarded and only get
          // swallowed.
          if (args.Key == Key.Left)
          {
            if (shift_down)
              EditingCommands.SelectLeftByCharacter.Execute(null, text_box);
            else
              EditingCommands.MoveLeftByCharacter.Execute(null, text_box);
          }
          else if (args.Key == Key.Right)
          {
            if (shift_down)
              EditingCommands.SelectRightByCharacter.Execute(null, text_box);
            else
              EditingCommands.MoveRightByCharacter.Execute(null, text_box);
          }

          // All four arrows are marked Handled and Cancel, so the grid neither leaves edit mode
          // nor moves the current cell.
          if ((args.Key == Key.Left) || (args.Key == Key.Right) || (args.Key == Key.Up) || (args.Key == Key.Down))
          {
            args.Handled = true;
            args.Cancel = true;
          }
        }
      }
    }

    #endregion // ArrowKeyDontEndEdit

    #region SingleClickActiveCellToEnterEdit

    /// <summary>
    /// When true, a click on the cell that is already current puts it into edit mode, so one click
    /// is enough on an active cell.
    /// </summary>
    public static readonly DependencyProperty SingleClickActiveCellToEnterEditProperty =
      DependencyProperty.RegisterAttached("SingleClickActiveCellToEnterEdit", typeof(bool),
        typeof(GridTreeControlAttachedProperty),
        new PropertyMetadata(false, OnSingleClickActiveCellToEnterEditChanged));

    /// <summary>
    /// Per-tree cell last seen as active, compared in CellClick. A value of (-1,-1) means no cell,
    /// so the next click never counts as a repeat.
    /// </summary>
    public static readonly DependencyProperty LastActiveCellProperty =
      DependencyProperty.RegisterAttached("LastActiveCell", typeof(RowColumnIndex),
        typeof(GridTreeControlAttachedProperty));

    /// <summary>
    /// Set when a navigation key is pressed outside edit mode. It tells CurrentCellActivated to
    /// record the newly reached cell as the last active cell.
    /// </summary>
    public static readonly DependencyProperty IsNavigatingOverKeyProperty =
      DependencyProperty.RegisterAttached("IsNavigatingOverKey", typeof(bool), typeof(GridTreeControlAttachedProperty));

    /// <summary>
    /// Set on right-button down and cleared after each CellClick, so a right click on the active
    /// cell does not start editing.
    /// </summary>
    public static readonly DependencyProperty IsRightMouseClickProperty =
      DependencyProperty.RegisterAttached("IsRightMouseClick", typeof(bool), typeof(GridTreeControlAttachedProperty));

    /// <summary>
    /// Setting false removes the five InternalGrid handlers. The tree-level PreviewMouseDown
    /// handler stays because other properties share it; it checks this flag itself.
    /// </summary>
    private static void OnSingleClickActiveCellToEnterEditChanged(object sender,
      DependencyPropertyChangedEventArgs args)
    {
      var control = (GridTreeControl)sender;
      if ((bool)args.NewValue)
      {
        control.ModelLoaded += control_ModelLoaded2;
        return;
      }

      control.ModelLoaded -= control_ModelLoaded2;
      if (null != control.InternalGrid)
      {
        control.InternalGrid.CurrentCellActivated -= InternalGrid_CurrentCellActivated;
        control.InternalGrid.CellClick -= InternalGrid_CellClick;
        control.InternalGrid.CurrentCellPreviewKeyDown -= InternalGrid_CurrentCellPreviewKeyDown1;
        control.InternalGrid.CurrentCellStartEditing -= InternalGrid_CurrentCellStartEditing;
        control.InternalGrid.PreviewMouseRightButtonDown -= control_PreviewMouseRightButtonDown;
      }
    }

    /// <summary>
    /// Each model load resets the three state values before subscribing, so stale state from an
    /// earlier model is not reused. PreviewMouseDown is removed and then added, which keeps one
    /// shared subscription.
    /// </summary>
    private static void control_ModelLoaded2(object sender, EventArgs e)
    {
      var control = (GridTreeControl)sender;
      if (null != control.InternalGrid)
      {
        SetLastActiveCell(control, default(RowColumnIndex));
        SetIsNavigatingOverKey(control, false);
        SetIsRightMouseClick(control, false);

        control.InternalGrid.CurrentCellActivated += InternalGrid_CurrentCellActivated;
        control.InternalGrid.CellClick += InternalGrid_CellClick;
        control.InternalGrid.CurrentCellPreviewKeyDown += InternalGrid_CurrentCellPreviewKeyDown1;
        control.InternalGrid.CurrentCellStartEditing += InternalGrid_CurrentCellStartEditing;
        control.InternalGrid.PreviewMouseRightButtonDown += control_PreviewMouseRightButtonDown;

        control.PreviewMouseDown -= OnPreviewMouseDown;
        control.PreviewMouseDown += OnPreviewMouseDown;
      }
    }

    public static bool GetSingleClickActiveCellToEnterEdit(DependencyObject obj)
    {
      return (bool)obj.GetValue(SingleClickActiveCellToEnterEditProperty);
    }

    public static void SetSingleClickActiveCellToEnterEdit(DependencyObject obj, bool value)
    {
      obj.SetValue(SingleClickActiveCellToEnterEditProperty, value);
    }

    private static void control_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
      var grid = sender as GridTreeControlImpl;
      GridTreeControl control = grid.ParentTreeControl;
      SetIsRightMouseClick(control, true);
    }

    /// <summary>
    /// Once editing starts, any keyboard-navigation mark is dropped so a later activation is not
    /// taken for a key move.
    /// </summary>
    private static void InternalGrid_CurrentCellStartEditing(object sender, SyncfusionCancelRoutedEventArgs args)
    {
      var grid = sender as GridTreeControlImpl;
      GridTreeControl control = grid.ParentTreeControl;
      SetIsNavigatingOverKey(control, false);
    }

    /// <summary>
    /// Marks navigation only for arrow, Return and Tab keys pressed outside edit mode. The
    /// following CurrentCellActivated then copies the newly active cell into LastActiveCell.
    /// </summary>
    private static void InternalGrid_CurrentCellPreviewKeyDown1(object sender, GridCellKeyEventArgs args)
    {
      var grid = sender as GridTreeControlImpl;
      GridTreeControl control = grid.ParentTreeControl;

      if (!control.InternalGrid.CurrentCell.IsEditing)
      {
        if ((args.Key == Key.Up) || (args.Key == Key.Down) || (args.Key == Key.Left) || (args.Key == Key.Right)
            || (args.Key == Key.Return) || (args.Key == Key.Tab))
          SetIsNavigatingOverKey(control, true);
      }
    }

    /// <summary>
    /// Does nothing unless a current cell exists and is neither editing nor between begin-edit and
    /// end-edit. GridTreeExpandManager also calls it for scripted edits.
    /// </summary>
    private static void MakeCurrentCellIntoEditMode(GridTreeControl control)
    {
      if ((null != control.InternalGrid.CurrentCell)
          && !control.InternalGrid.CurrentCell.IsEditing
          && !control.InternalGrid.CurrentCell.IsInBeginEdit
          && !control.InternalGrid.CurrentCell.IsInEndEdit)
      {
        control.InternalGrid.CurrentCell.BeginEdit(true);
        if (null != control.InternalGrid.CurrentCell.Renderer)
        {
          UIElement element = control.InternalGrid.CurrentCell.Renderer.CurrentCellUIElement;
          if (null != element)
          {
            // Focus moves to the editor element so typing goes into it. For a TextBox, all text is
            // then selected: selection starts at 0 and covers the whole length.
            element.Focus();
            var text_box = element as TextBox;
            if (null != text_box)
            {
              text_box.CaretIndex = text_box.Text.Length;
              text_box.SelectionStart = 0;
              text_box.SelectionLength = text_box.Text.Length;
            }
          }
        }
      }
    }

    /// <summary>
    /// Works with OnPreviewMouseDown, which records the current cell before the grid processes the
    /// click. Example: if (4,2) is current and the user clicks (4,2), the values match and editing
    /// begins. A click on (5,2) only stores (5,2).
    /// </summary>
    private static void InternalGrid_CellClick(object sender, GridCellClickEventArgs e)
    {
      var grid = sender as GridTreeControlImpl;
      GridTreeControl control = grid.ParentTreeControl;

      RowColumnIndex last_cell = GetLastActiveCell(control);
      var clicked_cell = new RowColumnIndex(e.RowIndex, e.ColumnIndex);

      if (clicked_cell == last_cell)
      {
        if (!GetIsRightMouseClick(control))
          MakeCurrentCellIntoEditMode(control);
      }
      else
      {
        SetLastActiveCell(control, clicked_cell);
      }

      // The right-click flag is cleared after every click, so it affects only the click that set
      // it.
      SetIsRightMouseClick(control, false);
    }

    /// <summary>
    /// After a keyboard move, the current cell's row and column replace LastActiveCell. The very
    /// next click on that cell then starts editing. The flag is reset so later mouse activations
    /// are not recorded here.
    /// </summary>
    private static void InternalGrid_CurrentCellActivated(object sender, SyncfusionRoutedEventArgs args)
    {
      var grid = sender as GridTreeControlImpl;
      GridTreeControl control = grid.ParentTreeControl;

      if (GetIsNavigatingOverKey(control))
      {
        RowColumnIndex last_cell = GetLastActiveCell(control);
        if (null != control.InternalGrid.CurrentCell)
        {
          last_cell.ColumnIndex = control.InternalGrid.CurrentCell.ColumnIndex;
          last_cell.RowIndex = control.InternalGrid.CurrentCell.RowIndex;
        }

        SetLastActiveCell(control, last_cell);
        SetIsNavigatingOverKey(control, false);
      }
    }

    public static RowColumnIndex GetLastActiveCell(DependencyObject obj)
    {
      return (RowColumnIndex)obj.GetValue(LastActiveCellProperty);
    }

    public static void SetLastActiveCell(DependencyObject obj, RowColumnIndex value)
    {
      obj.SetValue(LastActiveCellProperty, value);
    }

    public static bool GetIsNavigatingOverKey(DependencyObject obj)
    {
      return (bool)obj.GetValue(IsNavigatingOverKeyProperty);
    }

    public static void SetIsNavigatingOverKey(DependencyObject obj, bool value)
    {
      obj.SetValue(IsNavigatingOverKeyProperty, value);
    }

    public static bool GetIsRightMouseClick(DependencyObject obj)
    {
      return (bool)obj.GetValue(IsRightMouseClickProperty);
    }

    public static void SetIsRightMouseClick(DependencyObject obj, bool value)
    {
      obj.SetValue(IsRightMouseClickProperty, value);
    }

    #endregion // SingleClickActiveCellToEnterEdit

    #region Foreground

    /// <summary>
    /// When a brush is set, each model load writes it to the grid's TableStyle foreground. Setting
    /// null unsubscribes but does not change a foreground already applied.
    /// </summary>
    public static readonly DependencyProperty ForegroundProperty =
      DependencyProperty.RegisterAttached("Foreground", typeof(Brush), typeof(GridTreeControlAttachedProperty),
        new PropertyMetadata(null, OnForegroundChanged));

    private static void OnForegroundChanged(object sender, DependencyPropertyChangedEventArgs args)
    {
      var control = (GridTreeControl)sender;
      if (null != (args.NewValue as Brush))
      {
        control.ModelLoaded += control_ModelLoaded1;
        return;
      }

      control.ModelLoaded -= control_ModelLoaded1;
    }

    /// <summary>
    /// Reads the property at load time, so the brush current at that moment is used, not the one
    /// that caused the subscription.
    /// </summary>
    private static void control_ModelLoaded1(object sender, EventArgs e)
    {
      var control = (GridTreeControl)sender;
      if (null != control.InternalGrid)
      {
        Brush brush = GetForeground(control);
        if (null != brush)
          control.InternalGrid.Model.TableStyle.Foreground = brush;
      }
    }

    public static Brush GetForeground(DependencyObject obj)
    {
      return (Brush)obj.GetValue(ForegroundProperty);
    }

    public static void SetForeground(DependencyObject obj, Brush value)
    {
      obj.SetValue(ForegroundProperty, value);
    }

    #endregion // Foreground

    #region MinColumnWidth

    /// <summary>
    /// When zero or more, column resizing is clamped to this width. Only a negative value
    /// unsubscribes. The default of 0 raises no change callback, so nothing is hooked until a value
    /// is set.
    /// </summary>
    public static readonly DependencyProperty MinColumnWidthProperty =
      DependencyProperty.RegisterAttached("MinColumnWidth", typeof(int), typeof(GridTreeControlAttachedProperty),
        new PropertyMetadata(0, OnMinColumnWidthChanged));

    private static void OnMinColumnWidthChanged(object sender, DependencyPropertyChangedEventArgs args)
    {
      var control = (GridTreeControl)sender;
      if ((int)args.NewValue >= 0)
      {
        control.ModelLoaded += control_ModelLoaded;
        return;
      }

      control.ModelLoaded -= control_ModelLoaded;
      if (null != control.InternalGrid)
        control.InternalGrid.ResizingColumns -= InternalGrid_ResizingColumns;
    }

    private static void control_ModelLoaded(object sender, EventArgs e)
    {
      var control = (GridTreeControl)sender;
      if (null != control.InternalGrid)
        control.InternalGrid.ResizingColumns += InternalGrid_ResizingColumns;
    }

    public static int GetMinColumnWidth(DependencyObject obj)
    {
      return (int)obj.GetValue(MinColumnWidthProperty);
    }

    public static void SetMinColumnWidth(DependencyObject obj, int value)
    {
      obj.SetValue(MinColumnWidthProperty, value);
    }

    /// <summary>
    /// Each resize step first calls SyncFusionGridTreeHelper.SetSortColumnMappingName with null.
    /// Then a hidden row-header column (left index 0 while ShowRowHeader is false) is kept at width
    /// 0. Any other column is raised to the minimum. Example: with a minimum of 40, a drag to 25
    /// gives 40 and a drag to 60 stays 60.
    /// </summary>
    private static void InternalGrid_ResizingColumns(object sender, GridResizingColumnsEventArgs args)
    {
      var grid = sender as GridTreeControlImpl;
      if (null == grid)
        return;

      SyncFusionGridTreeHelper.SetSortColumnMappingName(grid.ParentTreeControl, null);

      GridTreeControl control = grid.ParentTreeControl;
      if (!control.ShowRowHeader && (args.Columns.Left == 0))
      {
        args.Width = 0;
        return;
      }

      int min_width = GetMinColumnWidth(control);
      if (args.Width < min_width)
        args.Width = min_width;
    }

    #endregion // MinColumnWidth

    #region IsDetectable

    /// <summary>
    /// When true, the DataRowView under the cursor is stored in ClickedItem while a context menu is
    /// open and cleared when it closes.
    /// </summary>
    public static readonly DependencyProperty IsDetectableProperty =
      DependencyProperty.RegisterAttached("IsDetectable", typeof(bool), typeof(GridTreeControlAttachedProperty),
        new PropertyMetadata(false, OnIsDetectableChanged));

    private static void OnIsDetectableChanged(object sender, DependencyPropertyChangedEventArgs args)
    {
      var control = (GridTreeControl)sender;
      if ((bool)args.NewValue)
      {
        control.ContextMenuOpening += OnContextMenuOpening;
        control.ContextMenuClosing += OnContextMenuClosing;
        return;
      }

      control.ContextMenuOpening -= OnContextMenuOpening;
      control.ContextMenuClosing -= OnContextMenuClosing;
    }

    public static bool GetIsDetectable(DependencyObject obj)
    {
      return (bool)obj.GetValue(IsDetectableProperty);
    }

    public static void SetIsDetectable(DependencyObject obj, bool value)
    {
      obj.SetValue(IsDetectableProperty, value);
    }

    #endregion // IsDetectable

    #region FocusOnMeByEmptyClick / EndEditByClickOnTree / UnselectByEmptyClick

    /// <summary>
    /// FocusOnMeByEmptyClick, EndEditByClickOnTree and UnselectByEmptyClick all drive the same
    /// OnPreviewMouseDown handler. Each callback removes the handler before adding it so the shared
    /// handler runs once per click.
    /// </summary>
    public static readonly DependencyProperty FocusOnMeByEmptyClickProperty =
      DependencyProperty.RegisterAttached("FocusOnMeByEmptyClick", typeof(bool), typeof(GridTreeControlAttachedProperty),
        new PropertyMetadata(false, OnFocusOnMeByEmptyClickPropertyChanged));

    public static readonly DependencyProperty EndEditByClickOnTreeProperty =
      DependencyProperty.RegisterAttached("EndEditByClickOnTree", typeof(bool), typeof(GridTreeControlAttachedProperty),
        new PropertyMetadata(false, OnEndEditByClickOnTreePropertyChanged));

    public static readonly DependencyProperty UnselectByEmptyClickProperty =
      DependencyProperty.RegisterAttached("UnselectByEmptyClick", typeof(bool), typeof(GridTreeControlAttachedProperty),
        new PropertyMetadata(false, OnUnselectByEmptyClickPropertyChanged));

    private static void OnFocusOnMeByEmptyClickPropertyChanged(object sender, DependencyPropertyChangedEventArgs args)
    {
      var control = (GridTreeControl)sender;
      if ((bool)args.NewValue)
      {
        control.PreviewMouseDown -= OnPreviewMouseDown;
        control.PreviewMouseDown += OnPreviewMouseDown;
        return;
      }

      control.PreviewMouseDown -= OnPreviewMouseDown;
    }

    public static bool GetFocusOnMeByEmptyClick(DependencyObject obj)
    {
      return (bool)obj.GetValue(FocusOnMeByEmptyClickProperty);
    }

    public static void SetFocusOnMeByEmptyClick(DependencyObject obj, bool value)
    {
      obj.SetValue(FocusOnMeByEmptyClickProperty, value);
    }

    private static void OnEndEditByClickOnTreePropertyChanged(object sender, DependencyPropertyChangedEventArgs args)
    {
      var control = (GridTreeControl)sender;
      if ((bool)args.NewValue)
      {
        control.PreviewMouseDown -= OnPreviewMouseDown;
        control.PreviewMouseDown += OnPreviewMouseDown;
        return;
      }

      control.PreviewMouseDown -= OnPreviewMouseDown;
    }

    public static bool GetEndEditByClickOnTree(DependencyObject obj)
    {
      return (bool)obj.GetValue(EndEditByClickOnTreeProperty);
    }

    public static void SetEndEditByClickOnTree(DependencyObject obj, bool value)
    {
      obj.SetValue(EndEditByClickOnTreeProperty, value);
    }

    /// <summary>
    /// Besides the shared mouse handler, this also records ClickedItem when a context menu opens.
    /// </summary>
    private static void OnUnselectByEmptyClickPropertyChanged(object sender, DependencyPropertyChangedEventArgs args)
    {
      var control = (GridTreeControl)sender;
      if ((bool)args.NewValue)
      {
        control.ContextMenuOpening += OnContextMenuOpening;
        control.PreviewMouseDown -= OnPreviewMouseDown;
        control.PreviewMouseDown += OnPreviewMouseDown;
        return;
      }

      control.ContextMenuOpening -= OnContextMenuOpening;
      control.PreviewMouseDown -= OnPreviewMouseDown;
    }

    public static bool GetUnselectByEmptyClick(DependencyObject obj)
    {
      return (bool)obj.GetValue(UnselectByEmptyClickProperty);
    }

    public static void SetUnselectByEmptyClick(DependencyObject obj, bool value)
    {
      obj.SetValue(UnselectByEmptyClickProperty, value);
    }

    /// <summary>
    /// Handles mouse-down for every flag that uses it. The branch depends on whether the point lies
    /// on a cell or on empty grid area. EndEditByClickOnTree is applied at the end in both cases.
    /// </summary>
    private static void OnPreviewMouseDown(object sender, MouseButtonEventArgs args)
    {
      var control = (GridTreeControl)sender;
      Point position = args.GetPosition(control);
      IInputElement hit_element = control.InputHitTest(position);
      var hit_grid = hit_element as GridTreeControlImpl;
      var hit_border = hit_element as Border;
      // Only a hit on the inner grid surface or on a Border goes further. When the hit element is
      // anything else, nothing here runs.
      if ((null == hit_grid) && (null == hit_border))
        return;

      GridTreeControlImpl grid = control.InternalGrid;
      // An empty index means the point is on no cell, for example the blank area below the last
      // row.
      if (grid.PointToCellRowColumnIndexOutsideCells(args.GetPosition(control), false).IsEmpty)
      {
        if (GetFocusOnMeByEmptyClick(control))
          control.Focus();

        // Clearing the last active cell makes the next click on any cell count as a first click,
        // not as a repeat.
        if (GetSingleClickActiveCellToEnterEdit(control))
          SetLastActiveCell(control, new RowColumnIndex(-1, -1));

        if (GetUnselectByEmptyClick(control))
        {
          // With Ctrl or Shift held, the selection is kept. A right press is swallowed and a left
          // press passes on to the grid unchanged.
          if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)
              || Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
          {
            if (args.ChangedButton == MouseButton.Right)
              args.Handled = true;
            return;
          }

          // Selection is cleared first, then an open edit is ended before the current cell is
          // deactivated, and the cells are redrawn to drop the highlight. Handled stops the grid
          // from processing this click.
          control.SelectedNodes.Clear();
          if (null != grid.CurrentCell)
          {
            if (grid.CurrentCell.IsEditing)
              grid.CurrentCell.EndEdit();
            grid.CurrentCell.Deactivate();
            grid.InternalGrid.InvalidateCells();
          }

          args.Handled = true;
        }
      }
      else
      {
        // Preview handlers run before the grid handles the click, so this records the cell that
        // was current before the click. CellClick compares the clicked cell against it.
        if (GetSingleClickActiveCellToEnterEdit(control))
        {
          if (null != control.InternalGrid.CurrentCell)
            SetLastActiveCell(control, control.InternalGrid.CurrentCell.CellRowColumnIndex);
        }
        else
        {
          SetLastActiveCell(control, new RowColumnIndex(-1, -1));
        }

        // Any click on a cell gives the tree focus, whatever the other flags are.
        control.Focus();
      }

      // Ends an open edit on any processed click, whether on a cell or on empty area.
      if (GetEndEditByClickOnTree(control))
      {
        GridCurrentCell current_cell = grid.CurrentCell;
        if ((null != current_cell) && current_cell.HasCurrentCell && current_cell.IsEditing)
          current_cell.EndEdit();
      }
    }

    #endregion // FocusOnMeByEmptyClick / EndEditByClickOnTree / UnselectByEmptyClick

    #region CustomCommitChanges

    /// <summary>
    /// When true, an edit in progress ends when keyboard focus leaves this tree for another
    /// element.
    /// </summary>
    public static readonly DependencyProperty CustomCommitChangesProperty =
      DependencyProperty.RegisterAttached("CustomCommitChanges", typeof(bool), typeof(GridTreeControlAttachedProperty),
        new PropertyMetadata(false, OnCustomCommitChangesPropertyChanged));

    private static void OnCustomCommitChangesPropertyChanged(object sender, DependencyPropertyChangedEventArgs args)
    {
      var control = (GridTreeControl)sender;
      if ((bool)args.NewValue)
      {
        control.PreviewLostKeyboardFocus -= control_PreviewLostKeyboardFocus;
        control.PreviewLostKeyboardFocus += control_PreviewLostKeyboardFocus;
        return;
      }

      control.PreviewLostKeyboardFocus -= control_PreviewLostKeyboardFocus;
    }

    /// <summary>
    /// Runs before focus actually moves. If the new focus is null or not a FrameworkElement,
    /// nothing happens.
    /// </summary>
    private static void control_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      var control = (GridTreeControl)sender;
      var new_focus = e.NewFocus as FrameworkElement;
      if (null != new_focus)
      {
        // Focus going to a context menu keeps the edit, so a cell's menu can be used while
        // editing.
        if (new_focus is ContextMenu)
          return;

        GridTreeControl parent_tree =
          Syncfusion.Windows.Controls.Grid.VisualExtensions.FindParentElementOfType<GridTreeControl>(new_focus);
        // Ends the edit when the new focus is not inside this same tree, or has no tree at all,
        // and GridTreeSelectionManager.IsGetVisualParentAComboBox returns false for it.
        if ((parent_tree != control) && !GridTreeSelectionManager.IsGetVisualParentAComboBox(new_focus))
          control.InternalGrid.CurrentCell.EndEdit();
      }
    }

    public static bool GetCustomCommitChanges(DependencyObject obj)
    {
      return (bool)obj.GetValue(CustomCommitChangesProperty);
    }

    public static void SetCustomCommitChanges(DependencyObject obj, bool value)
    {
      obj.SetValue(CustomCommitChangesProperty, value);
    }

    #endregion // CustomCommitChanges

    #region CheckCellStatus

    /// <summary>
    /// A caller-supplied CheckStatusDelegate that decides, per data row and column property,
    /// whether a cell is editable and what background it gets.
    /// </summary>
    public static readonly DependencyProperty CheckCellStatusProperty =
      DependencyProperty.RegisterAttached("CheckCellStatus", typeof(CheckStatusDelegate),
        typeof(GridTreeControlAttachedProperty), new PropertyMetadata(OnCheckCellStatusChanged));

    public static CheckStatusDelegate GetCheckCellStatus(DependencyObject obj)
    {
      return (CheckStatusDelegate)obj.GetValue(CheckCellStatusProperty);
    }

    public static void SetCheckCellStatus(DependencyObject obj, CheckStatusDelegate value)
    {
      obj.SetValue(CheckCellStatusProperty, value);
    }

    /// <summary>
    /// If InternalGrid already exists, the handler is attached at once; otherwise it waits for
    /// ModelLoaded. Setting null removes both possible subscriptions.
    /// </summary>
    private static void OnCheckCellStatusChanged(object sender, DependencyPropertyChangedEventArgs args)
    {
      var control = (GridTreeControl)sender;
      if (null != args.NewValue)
      {
        if (null != control.InternalGrid)
        {
          control.InternalGrid.QueryCellInfo += QueryCellInfo_CellStatus;
          return;
        }

        control.ModelLoaded += control_ModelLoaded_Hook_QuercyCellInfo;
        return;
      }

      control.ModelLoaded -= control_ModelLoaded_Hook_QuercyCellInfo;
      if (null != control.InternalGrid)
        control.InternalGrid.QueryCellInfo -= QueryCellInfo_CellStatus;
    }

    private static void control_ModelLoaded_Hook_QuercyCellInfo(object sender, EventArgs e)
    {
      var control = (GridTreeControl)sender;
      if (null != control.InternalGrid)
        control.InternalGrid.QueryCellInfo += QueryCellInfo_CellStatus;
    }

    /// <summary>
    /// Runs for each cell the grid queries. Rows whose item is not a DataRowView, or whose DataRow
    /// is Deleted or Detached, are left untouched, because reading fields of such rows throws.
    /// </summary>
    private static void QueryCellInfo_CellStatus(object sender, GridQueryCellInfoEventArgs e)
    {
      var grid = (GridTreeControlImpl)sender;
      GridTreeControl control = grid.ParentTreeControl;

      GridTreeNode node = grid.GetNodeAtRowIndex(e.Cell.RowIndex);
      if (null == node)
        return;

      var row_view = node.Item as DataRowView;
      if (null == row_view)
        return;

      DataRow row = row_view.Row;
      if ((row.RowState == DataRowState.Deleted) || (row.RowState == DataRowState.Detached))
        return;

      // Vertical centering applies to every column of a live data row, even when no delegate is
      // set.
      e.Style.VerticalAlignment = VerticalAlignment.Center;

      CheckStatusDelegate check_status = GetCheckCellStatus(control);
      if (null == check_status)
        return;

      // Only data cells are passed to the delegate: row above 0 and grid columns 1 to
      // Columns.Count. The grid column index is turned into the bound property name before the
      // call.
      if ((e.Cell.RowIndex > 0) && (e.Cell.ColumnIndex >= 1) && (e.Cell.ColumnIndex <= control.Columns.Count))
      {
        string property_name = grid.PropertyNameFromColumnIndex(e.Cell.ColumnIndex);
        CellData cell_data = check_status(row, property_name);
        // ReadOnly is the inverse of IsEditable. When no background is given, Transparent is set
        // explicitly.
        e.Style.ReadOnly = !cell_data.IsEditable;
        if (null != cell_data.Background)
        {
          e.Style.Background = cell_data.Background;
          return;
        }

        e.Style.Background = Brushes.Transparent;
      }
    }

    #endregion // CheckCellStatus

    #region ClickedItem

    /// <summary>
    /// Holds the DataRowView under the cursor while a context menu is open, so menu commands can
    /// read which row was clicked. It is null over headers or empty space.
    /// </summary>
    public static readonly DependencyProperty ClickedItemProperty =
      DependencyProperty.RegisterAttached("ClickedItem", typeof(DataRowView), typeof(GridTreeControlAttachedProperty));

    public static DataRowView GetClickedItem(DependencyObject obj)
    {
      return (DataRowView)obj.GetValue(ClickedItemProperty);
    }

    public static void SetClickedItem(DependencyObject obj, DataRowView value)
    {
      obj.SetValue(ClickedItemProperty, value);
    }

    /// <summary>
    /// The cursor point from the event is hit-tested against the grid's cells. Null is stored when
    /// no cell is hit or the node's item is not a DataRowView.
    /// </summary>
    private static void OnContextMenuOpening(object sender, ContextMenuEventArgs args)
    {
      DataRowView clicked_item = null;
      GridTreeControlImpl grid = ((GridTreeControl)sender).InternalGrid;
      RowColumnIndex cell =
        grid.PointToCellRowColumnIndexOutsideCells(new Point(args.CursorLeft, args.CursorTop), false);
      if (!cell.IsEmpty)
      {
        GridTreeNode node = grid.GetNodeAtRowIndex(cell.RowIndex);
        if ((null != node) && (node.Item is DataRowView))
          clicked_item = node.Item as DataRowView;
      }

      SetClickedItem((GridTreeControl)sender, clicked_item);
    }

    /// <summary>
    /// Clears the clicked row so a stale row is not seen after the menu closes.
    /// </summary>
    private static void OnContextMenuClosing(object sender, ContextMenuEventArgs e)
    {
      SetClickedItem((GridTreeControl)sender, null);
    }

    #endregion // ClickedItem

    #region GridTreeExpandManager / GridTreeManager / ExpandItems / GridTreeCollapseHelper

    /// <summary>
    /// Per-tree GridTreeExpandManager, created the first time ExpandItems is set.
    /// </summary>
    public static readonly DependencyProperty GridTreeExpandManagerProperty =
      DependencyProperty.RegisterAttached("GridTreeExpandManager", typeof(GridTreeExpandManager),
        typeof(GridTreeControlAttachedProperty));

    public static readonly DependencyProperty GridTreeManagerProperty =
      DependencyProperty.RegisterAttached("GridTreeManager", typeof(GridTreeManager),
        typeof(GridTreeControlAttachedProperty));

    /// <summary>
    /// A collection of TreeExpandItem requests. Each item added to it is processed at once by the
    /// tree's GridTreeExpandManager.
    /// </summary>
    public static readonly DependencyProperty ExpandItemsProperty =
      DependencyProperty.RegisterAttached("ExpandItems", typeof(ObservableCollection<TreeExpandItem>),
        typeof(GridTreeControlAttachedProperty), new FrameworkPropertyMetadata(ExpandItemsChanged));

    /// <summary>
    /// A view-model GridTreeCollapseHelper whose events feed this tree's GridTreeManager.
    /// </summary>
    public static readonly DependencyProperty GridTreeCollapseHelperProperty =
      DependencyProperty.RegisterAttached("GridTreeCollapseHelper", typeof(GridTreeCollapseHelper),
        typeof(GridTreeControlAttachedProperty), new FrameworkPropertyMetadata(GridTreeCollapseHelperChanged));

    public static void SetGridTreeExpandManager(GridTreeControl element, GridTreeExpandManager value)
    {
      element.SetValue(GridTreeExpandManagerProperty, value);
    }

    public static GridTreeExpandManager GetGridTreeExpandManager(GridTreeControl element)
    {
      return (GridTreeExpandManager)element.GetValue(GridTreeExpandManagerProperty);
    }

    public static void SetGridTreeManager(GridTreeControl element, GridTreeManager value)
    {
      element.SetValue(GridTreeManagerProperty, value);
    }

    public static GridTreeManager GetGridTreeManager(GridTreeControl element)
    {
      return (GridTreeManager)element.GetValue(GridTreeManagerProperty);
    }

    public static void SetExpandItems(GridTreeControl element, ObservableCollection<TreeExpandItem> value)
    {
      element.SetValue(ExpandItemsProperty, value);
    }

    public static ObservableCollection<TreeExpandItem> GetExpandItems(GridTreeControl element)
    {
      return (ObservableCollection<TreeExpandItem>)element.GetValue(ExpandItemsProperty);
    }

    /// <summary>
    /// Throws for non-tree elements. The manager is made once; it then moves its CollectionChanged
    /// subscription from the old collection to the new one, or to none for null.
    /// </summary>
    private static void ExpandItemsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      var tree = sender as GridTreeControl;
      if (null == tree)
        throw new ArgumentException("Element is not a GridTreeControl");

      GridTreeExpandManager manager = GetGridTreeExpandManager(tree);
      if (null == manager)
      {
        manager = new GridTreeExpandManager(tree);
        SetGridTreeExpandManager(tree, manager);
      }

      manager.InitializeListeningCollection(e.NewValue as ObservableCollection<TreeExpandItem>);
    }

    public static void SetGridTreeCollapseHelper(GridTreeControl element, GridTreeCollapseHelper value)
    {
      element.SetValue(GridTreeCollapseHelperProperty, value);
    }

    public static GridTreeCollapseHelper GetGridTreeCollapseHelper(GridTreeControl element)
    {
      return (GridTreeCollapseHelper)element.GetValue(GridTreeCollapseHelperProperty);
    }

    private static void GridTreeCollapseHelperChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      var tree = sender as GridTreeControl;
      if (null == tree)
        throw new ArgumentException("Element is not a GridTreeControl");

      // One manager per tree is created lazily. A null helper just detaches the previous one.
      GridTreeManager manager = GetGridTreeManager(tree);
      if (null == manager)
      {
        manager = new GridTreeManager(tree);
        SetGridTreeManager(tree, manager);
      }

      manager.InitializeListeningCollection(e.NewValue as GridTreeCollapseHelper);
    }

    #endregion // GridTreeExpandManager / GridTreeManager / ExpandItems / GridTreeCollapseHelper

    #region DragOverCommand

    /// <summary>
    /// Command asked about every DragOver on the tree, with a GridTreeDragDropInfo describing the
    /// drag. A null value unsubscribes; each non-null value adds a subscription.
    /// </summary>
    public static DependencyProperty DragOverCommandProperty =
      DependencyProperty.RegisterAttached("DragOverCommand", typeof(ICommand), typeof(GridTreeControlAttachedProperty),
        new PropertyMetadata(OnDragOverCommandChanged));

    private static void OnDragOverCommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      var tree = sender as GridTreeControl;
      if (null == tree)
        throw new ArgumentException("Element is not a GridTreeControl");

      if (null == e.NewValue)
      {
        tree.DragOver -= tree_Control_DragOver;
        return;
      }

      tree.DragOver += tree_Control_DragOver;
    }

    /// <summary>
    /// Does nothing when no command is set, so WPF's default drag handling applies.
    /// </summary>
    private static void tree_Control_DragOver(object sender, DragEventArgs e)
    {
      var tree = sender as GridTreeControl;
      ICommand command = GetDragOverCommand(tree);
      if (null != command)
      {
        // SyncFusionGridTreeHelper.GetInfo builds the info from the dragged data and the pointer
        // position. A null result marks the event handled without changing Effects.
        GridTreeDragDropInfo info = SyncFusionGridTreeHelper.GetInfo(tree, e.Data, e.GetPosition(tree));
        if (null == info)
        {
          e.Handled = true;
          return;
        }

        // When the command refuses, Effects becomes None so the drop is shown as not allowed. In
        // both cases the event is marked handled.
        if (CommandHelper.CanExecute(tree, command, info, null))
          CommandHelper.Execute(tree, command, info, null);
        else
          e.Effects = DragDropEffects.None;

        e.Handled = true;
      }
    }

    public static ICommand GetDragOverCommand(GridTreeControl obj)
    {
      return (ICommand)obj.GetValue(DragOverCommandProperty);
    }

    public static void SetDragOverCommand(GridTreeControl obj, ICommand value)
    {
      obj.SetValue(DragOverCommandProperty, value);
    }

    #endregion // DragOverCommand

    #region ContextMenuOpeningCommand

    /// <summary>
    /// Command run when the tree's context menu opens, letting the view model refresh menu state.
    /// It uses the same null/non-null transition rules as OnOpeningContextMenuCommand.
    /// </summary>
    public static readonly DependencyProperty ContextMenuOpeningCommandProperty =
      DependencyProperty.RegisterAttached("ContextMenuOpeningCommand", typeof(DelegateCommand<object>),
        typeof(GridTreeControlAttachedProperty), new PropertyMetadata(OnCheckMenuStatusWhenContextMenuOpening));

    public static DelegateCommand<object> GetContextMenuOpeningCommand(DependencyObject obj)
    {
      return (DelegateCommand<object>)obj.GetValue(ContextMenuOpeningCommandProperty);
    }

    public static void SetContextMenuOpeningCommand(DependencyObject obj, DelegateCommand<object> value)
    {
      obj.SetValue(ContextMenuOpeningCommandProperty, value);
    }

    private static void OnCheckMenuStatusWhenContextMenuOpening(object sender, DependencyPropertyChangedEventArgs args)
    {
      var control = (GridTreeControl)sender;
      if ((null != args.NewValue) && (null == args.OldValue))
      {
        control.ContextMenuOpening += OnContextMenuOpeningRaiseCanExecute;
        return;
      }

      if ((null == args.NewValue) && (null != args.OldValue))
        control.ContextMenuOpening -= OnContextMenuOpeningRaiseCanExecute;
    }

    /// <summary>
    /// Runs the command with a null parameter only when CanExecute(null) is true.
    /// </summary>
    private static void OnContextMenuOpeningRaiseCanExecute(object sender, ContextMenuEventArgs e)
    {
      var control = (GridTreeControl)sender;
      if (null == control)
        return;

      DelegateCommand<object> command = GetContextMenuOpeningCommand(control);
      if ((null != command) && command.CanExecute(null))
        command.Execute(null);
    }

    #endregion // ContextMenuOpeningCommand

    #region Class private helper class

    #region class SortByHeaderHelper

    /// <summary>
    /// Gives header sorting to one tree. The constructor builds the header context menu and
    /// installs it through SetColumnHeaderContextMenu, which triggers ContextMenuChanged. It also
    /// registers a command for header clicks and tracks the cell under the mouse so menu items know
    /// their column.
    /// </summary>
    public class SortByHeaderHelper
    {
      /// <summary>
      /// Last direction applied per column mapping name. SortByColumnSortInfo reads it to alternate
      /// header clicks between ascending and descending.
      /// </summary>
      private readonly Dictionary<string, SortDirection> m_column_sort_direction_map =
        new Dictionary<string, SortDirection>();

      public SortByHeaderHelper(GridTreeControl tree)
      {
        m_tree = tree;

        var menu = new ContextMenu();

        var mi = new MenuItem();
        // Menu item texts come from the application's string resources by key.
        mi.Header =
          Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Tree_Control_Header_Context_Menu_Item_Title_Sort_Asc");
        mi.Click += SortAscendingItem_Click;
        CIP.SetID(mi, "TakeoffPlugin_Tree_SortAscending_cxt");
        menu.Items.Add(mi);

        mi = new MenuItem();
        mi.Header =
          Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Tree_Control_Header_Context_Menu_Item_Title_Sort_Desc");
        mi.Click += SortDescendingItem_Click;
        CIP.SetID(mi, "TakeoffPlugin_Tree_SortDescending_cxt");
        menu.Items.Add(mi);

        SetColumnHeaderContextMenu(m_tree, menu);

        // Invoked with a ColumnSortInfo for a header click. CanExecute is always true.
        var cmd = new DelegateCommand<ColumnSortInfo>(p => SortByColumnSortInfo(p), p => true);
        SyncFusionGridTreeHelper.SetSortColumnCommand(m_tree, cmd);

        // Menu item clicks carry no position, so the cell under each mouse-down is stored here and
        // read when Sort Ascending or Sort Descending is chosen.
        m_tree.PreviewMouseDown += m_tree_PreviewMouseDown;
        menu.Closed += menu_Closed;
      }

      private RowColumnIndex m_cell_position;
      private GridTreeControl m_tree;

      private void m_tree_PreviewMouseDown(object sender, MouseButtonEventArgs e)
      {
        m_cell_position = m_tree.InternalGrid.PointToCellRowColumnIndex(e);
      }

      /// <summary>
      /// Removing the menu from the inner grid on close means the next right click decides again
      /// whether the header menu applies.
      /// </summary>
      private void menu_Closed(object sender, RoutedEventArgs e)
      {
        m_tree.InternalGrid.InternalGrid.ContextMenu = null;
      }

      /// <summary>
      /// A column never sorted here starts ascending: TryGetValue fails and outputs the default,
      /// ASC. Otherwise the stored direction flips. Example: if "Qty" was last sorted DESC, the
      /// next header click sorts it ASC.
      /// </summary>
      private void SortByColumnSortInfo(ColumnSortInfo info)
      {
        SortDirection d = SortDirection.ASC;
        if (m_column_sort_direction_map.TryGetValue(info.MappingName, out d))
          d = d == SortDirection.ASC ? SortDirection.DESC : SortDirection.ASC;
        SortColumn(info.MappingName, d);
      }

      /// <summary>
      /// Grid column 0 or below is the row header or no cell, so nothing happens. Otherwise the
      /// grid index is reduced by one to index Columns. Example: ColumnIndex 3 sorts Columns[2].
      /// </summary>
      private void SortAscendingItem_Click(object sender, RoutedEventArgs e)
      {
        if (m_cell_position.ColumnIndex <= 0)
          return;
        SortColumn(m_tree.InternalGrid.Columns[m_cell_position.ColumnIndex - 1].MappingName, SortDirection.ASC);
      }

      private void SortDescendingItem_Click(object sender, RoutedEventArgs e)
      {
        if (m_cell_position.ColumnIndex <= 0)
          return;

        SortColumn(m_tree.InternalGrid.Columns[m_cell_position.ColumnIndex - 1].MappingName, SortDirection.DESC);
      }

      /// <summary>
      /// The sort expression is the mapping name followed by the enum name, for example "Qty DESC".
      /// Root nodes are sorted directly only when there are at least two, with the selection
      /// cleared first. ReloadNodes then rebuilds the tree. The map is updated last so the next
      /// header click toggles from this direction.
      /// </summary>
      private void SortColumn(string columnName, SortDirection direction)
      {
        m_tree.InternalGrid.SortProperty = string.Format("{0} {1}", columnName, direction.ToString());

        if (m_tree.InternalGrid.RootNodes.Count > 1)
        {
          m_tree.InternalGrid.Model.SelectedRanges.Clear();
          m_tree.InternalGrid.RootNodes.Sort(m_tree.InternalGrid.SortComparer);
        }

        m_tree.InternalGrid.ReloadNodes();

        m_column_sort_direction_map[columnName] = direction;
      }
    }

    #endregion // class SortByHeaderHelper

    #region class GridTreeVMManager

    /// <summary>
    /// Forwards a GridTreeVMHelper's ForceRefresh event to InvalidateCells on its tree, so a view
    /// model can request a redraw without holding the control.
    /// </summary>
    public class GridTreeVMManager
    {
      private GridTreeControl m_tree_control;
      private GridTreeVMHelper m_tree_helper;

      #region Constructor

      public GridTreeVMManager(GridTreeControl control)
      {
        m_tree_control = control;
      }

      #endregion // Constructor

      /// <summary>
      /// Unsubscribes from the previous helper before storing the new one, so only one helper
      /// drives refreshes. Null is accepted and just detaches.
      /// </summary>
      public void InitializeListeningCollection(GridTreeVMHelper helper)
      {
        if (null != m_tree_helper)
          m_tree_helper.ForceRefresh -= ForceRefresh;

        m_tree_helper = helper;

        if (null != m_tree_helper)
          m_tree_helper.ForceRefresh += ForceRefresh;
      }

      /// <summary>
      /// Skipped when the control or its InternalGrid is null, so a refresh before the model loads
      /// does nothing.
      /// </summary>
      private void ForceRefresh(object sender, EventArgs e)
      {
        if (null != m_tree_control)
          if (null != m_tree_control.InternalGrid)
            m_tree_control.InternalGrid.InvalidateCells();
      }
    }

    #endregion // class GridTreeVMManager

    #region GridTreeVMHelper

    /// <summary>
    /// Object a view model holds to request a grid redraw. The event arguments passed are null; the
    /// shown subscriber ignores them.
    /// </summary>
    public class GridTreeVMHelper
    {
      public event EventHandler<EventArgs> ForceRefresh;

      public void RaiseForceRefresh()
      {
        if (null != ForceRefresh)
          ForceRefresh(this, null);
      }
    }

    #endregion

    #region class GridTreeSelectedNodesManager

    /// <summary>
    /// Subscribes to the tree's SelectedNodes in its constructor and stays subscribed while the
    /// tree's collection raises events.
    /// </summary>
    public class GridTreeSelectedNodesManager
    {
      private readonly GridTreeControl m_tree;

      public GridTreeSelectedNodesManager(GridTreeControl tree)
      {
        m_tree = tree;
        m_tree.SelectedNodes.CollectionChanged += SelectedNodes_CollectionChanged;
      }

      /// <summary>
      /// Deactivates the current cell when its row's node leaves the selection, either because the
      /// collection was reset or because that node was removed. Adds and replacements never
      /// deactivate. Nothing happens while editing, on the header row, or while the current cell is
      /// moving.
      /// </summary>
      private void SelectedNodes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
        if ((null != m_tree.InternalGrid) && (null != m_tree.InternalGrid.CurrentCell))
        {
          if (m_tree.InternalGrid.CurrentCell.IsEditing)
            return;

          int row_idx = m_tree.InternalGrid.CurrentCell.RowIndex;
          if (m_tree.InternalGrid.CurrentCell.HasCurrentCell
              && (1 <= m_tree.InternalGrid.CurrentCell.RowIndex))
          {
            GridTreeNode node = m_tree.InternalGrid.GetNodeAtRowIndex(row_idx);
            bool remove_node = false;

            if (e.Action == NotifyCollectionChangedAction.Reset)
              remove_node = true;
            else if (e.Action == NotifyCollectionChangedAction.Remove)
              remove_node = e.OldItems.Contains(node);

            if (remove_node && !m_tree.InternalGrid.CurrentCell.IsInMove)
              m_tree.InternalGrid.CurrentCell.Deactivate();
          }
        }
      } // private void SelectedNodes_CollectionChanged ...
    }

    #endregion // class GridTreeSelectedNodesManager

    #region class GridTreeExpandManager

    /// <summary>
    /// Acts on TreeExpandItem requests added to the ExpandItems collection. Only Add notifications
    /// are handled; Remove and Reset are ignored, so a caller may clear the collection right after
    /// adding.
    /// </summary>
    public class GridTreeExpandManager
    {
      private readonly GridTreeControl m_tree;
      private ObservableCollection<TreeExpandItem> m_expand_items;

      public GridTreeExpandManager(GridTreeControl tree)
      {
        m_tree = tree;
      }

      /// <summary>
      /// Unsubscribes from the previous collection before storing the new one. A null collection
      /// leaves the manager idle.
      /// </summary>
      public void InitializeListeningCollection(ObservableCollection<TreeExpandItem> listening)
      {
        if (null != m_expand_items)
          m_expand_items.CollectionChanged -= listening_CollectionChanged;

        m_expand_items = listening;

        if (null != listening)
          listening.CollectionChanged += listening_CollectionChanged;
      }

      private void listening_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
        switch (e.Action)
        {
          case NotifyCollectionChangedAction.Add:
            foreach (TreeExpandItem item in e.NewItems)
              OperateOnItem(item);
            break;
        }
      }

      /// <summary>
      /// For expansion, parent rows are collected through ChildPropertyName until one already has a
      /// node in the tree, then expanded top-down so each parent's node exists by the time it is
      /// looked up. Example: D under C under B under A, with only A shown, collects C, B, A and
      /// expands A, B, C in that order. Collapse touches only the row's own node. The node is
      /// returned either way, or null if the row is not shown.
      /// </summary>
      private GridTreeNode ExpandOrCollapseOnDataRow(DataRow row, bool is_expand, bool operate_on_row_itself)
      {
        if (is_expand)
        {
          string prop_name = m_tree.ChildPropertyName;
          var rows = new List<DataRow>();

          // Find all parent rows until reach a node in the tree
          DataRow r = row.GetParentRow(prop_name);
          while (null != r)
          {
            rows.Add(r);
            GridTreeNode sub_node = FindNodeByDataRow(r);
            if (null != sub_node)
              break;

            r = r.GetParentRow(prop_name);
          }

          rows.Reverse();

          foreach (DataRow sub_row in rows)
          {
            GridTreeNode n = FindNodeByDataRow(sub_row);

            if (null != n)
              m_tree.ExpandNode(n);
          }

          GridTreeNode node_row = FindNodeByDataRow(row);
          if (operate_on_row_itself && (null != node_row))
            m_tree.ExpandNode(node_row);
          return node_row;
        }

        GridTreeNode r_row = FindNodeByDataRow(row);
        if (operate_on_row_itself && (null != r_row))
          m_tree.CollapseNode(r_row);
        return r_row;
      }

      /// <summary>
      /// Steps run in this order: expand or collapse, select, scroll into view, then move the
      /// current cell or begin editing. A row that ends with no node stops everything after the
      /// first step.
      /// </summary>
      private void OperateOnItem(TreeExpandItem item)
      {
        DataRow row = item.RowToOperate;
        if (null == row)
          return;

        GridTreeNode node = ExpandOrCollapseOnDataRow(row, item.IsExpand, item.OperateOnRowItself);
        if (null == node)
          return;

        if (item.SelectRow)
        {
          // The node is added only if missing, so repeated requests do not duplicate the
          // selection.
          if (!m_tree.SelectedNodes.Contains(node))
            m_tree.SelectedNodes.Add(node);
        }

        if (item.MakeRowVisible)
        {
          // A row index below 1 means the item has no visible data row, so no scrolling happens.
          int row_idx = m_tree.InternalGrid.GetRowIndexFromItem(node.Item);
          if (1 <= row_idx)
          {
            var cell = new RowColumnIndex(row_idx, 1);
            m_tree.InternalGrid.ScrollInView(cell);
          }
        }

        // ColumnIndexForCell is zero-based into Columns; adding 1 gives the grid column. Example:
        // 0 targets grid column 1. Out-of-range values skip both activation and editing.
        if ((item.ColumnIndexForCell >= 0) && (item.ColumnIndexForCell < m_tree.Columns.Count))
        {
          bool moved = true;
          int row_idx = m_tree.InternalGrid.GetRowIndexFromItem(node.Item);
          if ((1 <= row_idx) && (null != m_tree.InternalGrid.CurrentCell))
          {
            if (item.ActivateRow)
              moved = m_tree.InternalGrid.CurrentCell.MoveTo(row_idx, item.ColumnIndexForCell + 1);

            // For an edit request, the cell is moved again before MakeCurrentCellIntoEditMode,
            // which begins editing the current cell.
            if (item.BeginEditRow && (!m_tree.InternalGrid.CurrentCell.IsEditing))
            {
              moved = m_tree.InternalGrid.CurrentCell.MoveTo(row_idx, item.ColumnIndexForCell + 1);
              MakeCurrentCellIntoEditMode(m_tree);
            }
          }
        }
      }

      /// <summary>
      /// Linear scan over the grid's nodes, comparing DataRow references. Returns null when the
      /// grid does not exist yet or no node holds the row.
      /// </summary>
      private GridTreeNode FindNodeByDataRow(DataRow row)
      {
        if (null == m_tree.InternalGrid)
          return null;

        foreach (GridTreeNode node in m_tree.InternalGrid.Nodes)
        {
          var row_view = node.Item as DataRowView;
          if (row_view.Row == row)
            return node;
        }

        return null;
      }
    }

    #endregion // class GridTreeExpandManager

    #region GridTreeManager

    /// <summary>
    /// Tracks the rows collapsed through a GridTreeCollapseHelper during one session. When
    /// AfterDatabaseChange is raised, it re-expands the ones it collapsed through the tree's
    /// ExpandItems collection and then forgets all of them.
    /// </summary>
    public class GridTreeManager
    {
      #region Constructor

      public GridTreeManager(GridTreeControl control)
      {
        TreeControl = control;
      }

      #endregion // Constructor

      #region Properties

      public GridTreeControl TreeControl { get; private set; }

      #endregion

      #region Handle "Collapse" event

      /// <summary>
      /// Rows that were leaves when a collapse was requested. AfterInsertOneRow checks the first of
      /// them after an insert.
      /// </summary>
      private readonly List<DataRow> m_initial_collapsed_row = new List<DataRow>();
      /// <summary>
      /// Rows this manager actually collapsed while they had children. These are re-expanded when
      /// the session ends.
      /// </summary>
      private readonly List<DataRow> m_collapsed_row = new List<DataRow>();
      /// <summary>
      /// Rows already collapsed when asked, or collapsed after an insert. They are tracked so they
      /// are neither collapsed twice nor re-expanded.
      /// </summary>
      private readonly List<DataRow> m_already_collapsed_row = new List<DataRow>();
      private GridTreeCollapseHelper m_helper;

      /// <summary>
      /// Unsubscribes all five handlers from the previous helper, then subscribes them to the new
      /// one. A null helper leaves the manager unsubscribed.
      /// </summary>
      public void InitializeListeningCollection(GridTreeCollapseHelper helper)
      {
        if (null != m_helper)
        {
          m_helper.Collapse -= Collapse;
          m_helper.BeforeDelete -= BeforeDeleteOneRow;
          m_helper.AfterInsert -= AfterInsertOneRow;
          m_helper.AfterDatabaseChange -= ClearSession;
          m_helper.BeforeCollapseThenDelete -= BeforeCollapseThenDelete;
        }

        m_helper = helper;
        if (null == helper)
          return;

        helper.Collapse += Collapse;
        helper.BeforeDelete += BeforeDeleteOneRow;
        helper.AfterInsert += AfterInsertOneRow;
        helper.AfterDatabaseChange += ClearSession;
        helper.BeforeCollapseThenDelete += BeforeCollapseThenDelete;
      }

      /// <summary>
      /// Deactivates the current cell when it is being edited, so the open edit is closed before
      /// the view model goes on.
      /// </summary>
      private void BeforeCollapseThenDelete(object sender, GridTreeManagerEventArgs e)
      {
        if ((null != TreeControl.InternalGrid) && (null != TreeControl.InternalGrid.CurrentCell)
            && TreeControl.InternalGrid.CurrentCell.IsEditing)
          TreeControl.InternalGrid.CurrentCell.Deactivate(true);
      }

      /// <summary>
      /// Ignores null rows, and rows already recorded as collapsed by this manager or already
      /// collapsed. Rows with no node, for example filtered out, are ignored too.
      /// </summary>
      private void Collapse(object sender, GridTreeManagerEventArgs args)
      {
        DataRow row = args.Row;
        if (null != row)
        {
          if (m_collapsed_row.Contains(row) || m_already_collapsed_row.Contains(row))
            return;

          GridTreeNode node = FindNodeByDataRow(row);
          if (null != node)
          {
            if (node.Expanded)
            {
              // An expanded node is collapsed but is recorded for re-expansion only if it has
              // child nodes.
              TreeControl.CollapseNode(node);
              if (0 != node.ChildNodes.Count)
                m_collapsed_row.Add(row);
            }
            else
            {
              if (0 == node.ChildNodes.Count) // A leaf node, record it for AfterInertOneRow event
                m_initial_collapsed_row.Add(row);
              else // the node was already collapsed, record it for BeforeDeleteOneRow event
                m_already_collapsed_row.Add(row); // the node was already collapsed, record it for BeforeDeleteOneRow event
            }
          }
        }
      }

      /// <summary>
      /// Goes through the ExpandItems collection: Add makes the tree's GridTreeExpandManager expand
      /// the row through its CollectionChanged handler. Clear then empties the collection; that
      /// manager ignores Reset. Requires ExpandItems to be set on the same tree.
      /// </summary>
      private void Expand(DataRow row)
      {
        ObservableCollection<TreeExpandItem> array = GetExpandItems(TreeControl);

        array.Add(new TreeExpandItem
        {
          RowToOperate = row,
          IsExpand = true,
          OperateOnRowItself = true,
          MakeRowVisible = false,
          ActivateRow = false
        });

        array.Clear();
      }

      /// <summary>
      /// Looks only at the first recorded leaf row. If its node is expanded after the insert, it is
      /// collapsed and moved to the already-collapsed list, so it stays collapsed when the session
      /// ends. The leaf list is then emptied.
      /// </summary>
      private void AfterInsertOneRow(object sender, EventArgs args)
      {
        if (0 == m_initial_collapsed_row.Count)
          return;

        GridTreeNode node = FindNodeByDataRow(m_initial_collapsed_row[0]);
        if (null != node)
        {
          if (node.Expanded)
          {
            TreeControl.CollapseNode(node);
            m_already_collapsed_row.Add(m_initial_collapsed_row[0]);
          }
        }

        m_initial_collapsed_row.Clear();
      }

      /// <summary>
      /// Drops the deleted row from all three lists so no later step looks it up. List.Remove does
      /// nothing for a row that is not listed.
      /// </summary>
      private void BeforeDeleteOneRow(object sender, GridTreeManagerEventArgs args)
      {
        DataRow row = args.Row;
        m_collapsed_row.Remove(row);
        m_initial_collapsed_row.Remove(row);
        m_already_collapsed_row.Remove(row);
      }

      /// <summary>
      /// Re-expands only rows this manager collapsed; rows that were collapsed before stay
      /// collapsed. Then all three lists are emptied to start a new session.
      /// </summary>
      private void ClearSession(object sender, EventArgs args)
      {
        foreach (DataRow row in m_collapsed_row)
          Expand(row);

        m_collapsed_row.Clear();
        m_initial_collapsed_row.Clear();
        m_already_collapsed_row.Clear();
      }

      #endregion // Handle "Collapse" event

      #region Helper

      /// <summary>
      /// Same reference-based linear search as GridTreeExpandManager.FindNodeByDataRow, but on
      /// TreeControl.
      /// </summary>
      private GridTreeNode FindNodeByDataRow(DataRow row)
      {
        if (null == TreeControl.InternalGrid)
          return null;

        foreach (GridTreeNode node in TreeControl.InternalGrid.Nodes)
        {
          var row_view = node.Item as DataRowView;
          if (row_view.Row == row)
            return node;
        }

        // Note: We CANNOT assume that the corresponding node exists in the tree.
        // When the option "Edit -> Find on tree" is checked, the nodes will be filtered.
        // So sometimes, we will not find the corresponding node for the specified row

        return null;
      }

      #endregion // Helper
    }

    #endregion // class GridTreeManager

    #region class GridTreeManagerEventArgs

    /// <summary>
    /// Class GridTreeManagerEventArgs
    /// </summary>
    public class GridTreeManagerEventArgs : EventArgs
    {
      /// <summary>
      /// The data row the event refers to. GridTreeManager ignores a null row in Collapse.
      /// </summary>
      public DataRow Row { get; set; }
    }

    #endregion // class GridTreeManagerEventArgs

    #region GridTreeCollapseHelper

    /// <summary>
    /// Raised by a view model around collapse, delete, insert and data-change steps;
    /// GridTreeManager subscribes to all five events. Each Raise method invokes its event only when
    /// it has subscribers.
    /// </summary>
    public class GridTreeCollapseHelper
    {
      #region BeforeDelete

      public event EventHandler<GridTreeManagerEventArgs> BeforeDelete;

      /// <summary>
      /// Tells the manager a row is about to be deleted so the row is removed from its tracking
      /// lists.
      /// </summary>
      public void RaiseBeforeDelete(DataRow row)
      {
        if (null != BeforeDelete)
          BeforeDelete(this, new GridTreeManagerEventArgs {Row = row});
      }

      #endregion

      #region AfterInsert

      public event EventHandler<EventArgs> AfterInsert;

      /// <summary>
      /// Signals that a row was inserted. The manager then checks the leaf row recorded by the last
      /// Collapse.
      /// </summary>
      public void RaiseAfterInsert()
      {
        if (null != AfterInsert)
          AfterInsert(this, new EventArgs());
      }

      #endregion

      #region AfterDatabaseChange

      public event EventHandler<EventArgs> AfterDatabaseChange;

      /// <summary>
      /// Ends a session: the manager re-expands the rows it collapsed and clears its lists.
      /// </summary>
      public void RaiseAfterDatabaseChange()
      {
        if (null != AfterDatabaseChange)
          AfterDatabaseChange(this, new EventArgs());
      }

      #endregion

      #region Collapse

      public event EventHandler<GridTreeManagerEventArgs> Collapse;

      /// <summary>
      /// Asks the manager to collapse the node showing this row and record it.
      /// </summary>
      public void RaiseCollapse(DataRow row)
      {
        if (Collapse != null)
          Collapse(this, new GridTreeManagerEventArgs {Row = row});
      }

      #endregion

      #region BeforeCollapseThenDelete

      public event EventHandler<GridTreeManagerEventArgs> BeforeCollapseThenDelete;

      /// <summary>
      /// Lets the manager end an open cell edit first. The row argument is passed along but the
      /// shown handler does not read it.
      /// </summary>
      public void RaiseBeforeCollapseThenDelete(DataRow row)
      {
        if (null != BeforeCollapseThenDelete)
          BeforeCollapseThenDelete(this, new GridTreeManagerEventArgs {Row = row});
      }

      #endregion
    }

    #endregion

    #endregion // Class private helper class
  }

  #endregion // GridTreeControlAttachedProperty
}
