/*
 * Attached properties and Syncfusion grid extensions used by the takeoff views.
 * WizardPageAttachedProperty lets a wizard page carry a validation delegate and a validity flag,
 * and its ReadyToFinish property relinks a page's NextPage and the last page's PreviousPage so
 * navigation can jump straight to the end and back. ToggleButtonAttachedProperty runs a bound
 * command when a toggle button is checked or unchecked. The grid classes size data-template cells
 * by measuring their template, push edited cell text and units into the takeoff database in one
 * committed database call, and let cells accept drops.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Syncfusion.Windows.Controls.Grid;
using Syncfusion.Windows.Controls.Cells;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using Autodesk.Pelvotor.Gui.Common.View;
using System;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
  /// <summary>
  /// Extension properties for Wizard pages.
  /// </summary>
  public class WizardPageAttachedProperty
  {
    public static WizardValidationDelegate GetValidateData(DependencyObject obj)
    {
      return (WizardValidationDelegate)obj.GetValue(ValidateDataProperty);
    }

    public static void SetValidateData(
      DependencyObject obj, WizardValidationDelegate value)
    {
      obj.SetValue(ValidateDataProperty, value);
    }

    /// <summary>
    /// Stores a WizardValidationDelegate on a page for other code to read through GetValidateData;
    /// the default is null.
    /// </summary>
    public static readonly DependencyProperty ValidateDataProperty =
      DependencyProperty.RegisterAttached(
        "ValidateData",
        typeof(WizardValidationDelegate),
        typeof(WizardPageAttachedProperty),
        new PropertyMetadata(null));

    public static bool GetIsValid(DependencyObject obj)
    {
      return (bool)obj.GetValue(IsValidProperty);
    }

    public static void SetIsValid(DependencyObject obj, bool value)
    {
      obj.SetValue(IsValidProperty, value);
    }

    /// <summary>
    /// Defaults to true, so a page that never sets it reads as valid.
    /// </summary>
    public static readonly DependencyProperty IsValidProperty =
      DependencyProperty.RegisterAttached(
        "IsValid",
        typeof(bool),
        typeof(WizardPageAttachedProperty),
        new PropertyMetadata(true));

    /// <summary>
    /// Runs on every change of ReadyToFinish. Senders that are not Syncfusion WizardPage objects,
    /// and pages not yet inside a WizardControl, are left untouched.
    /// </summary>
    private static void OnReadyToFinishPropertyChanged(
      object sender, DependencyPropertyChangedEventArgs args)
    {
      var page = sender as Syncfusion.Windows.Tools.Controls.WizardPage;

      if (page == null)
      {
        return;
      }

      // Nothing is rewired while the page is not yet inside a WizardControl.
      var control = page.FindParentElementOfType<
        Syncfusion.Windows.Tools.Controls.WizardControl>();

      if (control == null)
      {
        return;
      }

      // Scans from the end for the last non-null item; for Items [p0, p1, p2, null], lastPageIndex
      // becomes 2.
      int lastPageIndex = -1;
      for (int i = control.Items.Count - 1; i >= 0; --i)
      {
        if (control.Items[i] != null)
        {
          lastPageIndex = i;
          break;
        }
      }

      // True: link this page directly to the last page in both directions, skipping any pages
      // between them.
      if ((bool)args.NewValue)
      {
        // Make navigation to last wizard page possible.
        var last_page = control.Items[lastPageIndex] as
          Syncfusion.Windows.Tools.Controls.WizardPage;
        page.NextPage = last_page;
        last_page.PreviousPage = page;
      }
      else
      {
        // False: restore the ordinary order. For page p1 among p0..p3, NextPage becomes p2 and
        // p3's PreviousPage becomes p2.
        int currentPageIndex = control.Items.IndexOf(page);

        int nexPageIndex = currentPageIndex + 1;
        int lastpageIndex = lastPageIndex;
        int prevLastPageIndex = lastpageIndex - 1;

        // Links stay unchanged when the page is the final item or when the last page has no item
        // before it.
        if (nexPageIndex >= control.Items.Count || prevLastPageIndex < 0)
        {
          return;
        }

        var next_page = control.Items[nexPageIndex] as
          Syncfusion.Windows.Tools.Controls.WizardPage;
        var last_page = control.Items[lastpageIndex] as
          Syncfusion.Windows.Tools.Controls.WizardPage;
        var prev_last_page = control.Items[prevLastPageIndex] as
          Syncfusion.Windows.Tools.Controls.WizardPage;

        // Make navigation to the next wizard page possible
        // when validation is disabled on the current page.
        page.NextPage = next_page;
        last_page.PreviousPage = prev_last_page;
      }
    }

    public static bool GetReadyToFinish(DependencyObject obj)
    {
      return (bool)obj.GetValue(ReadyToFinishProperty);
    }

    public static void SetReadyToFinish(DependencyObject obj, bool value)
    {
      obj.SetValue(ReadyToFinishProperty, value);
    }

    /// <summary>
    /// Whether wizard page is ready to navigate to the last wizard page 
    /// because we have checked the last page without checking other pages.
    /// </summary>
    public static readonly DependencyProperty ReadyToFinishProperty =
      DependencyProperty.RegisterAttached(
        "ReadyToFinish",
        typeof(bool),
        typeof(WizardPageAttachedProperty),
        new PropertyMetadata(false, OnReadyToFinishPropertyChanged));
  }

  /// <summary>
  /// Extension properties for Toggle button.
  /// </summary>
  public class ToggleButtonAttachedProperty
  {
    public static ICommand GetCheckedCommand(DependencyObject obj)
    {
      return (ICommand)obj.GetValue(CheckedCommandProperty);
    }

    public static void SetCheckedCommand(DependencyObject obj, ICommand value)
    {
      obj.SetValue(CheckedCommandProperty, value);
    }

    /// <summary>
    /// Subscribes only on the change from no command to a command, and unsubscribes only on the
    /// reverse. Swapping one command for another therefore keeps exactly one Checked handler, which
    /// reads the current command when it fires. The target must be a ToggleButton, or the cast
    /// throws.
    /// </summary>
    private static void OnCheckedCommandPropertyChanged(
      object sender, DependencyPropertyChangedEventArgs args)
    {
      var toggle_button = (ToggleButton)sender;

      if ((args.NewValue != null) && (args.OldValue == null))
      {
        toggle_button.Checked += new RoutedEventHandler(OnToggleButtonChecked);
      }
      else if ((args.NewValue == null) && (args.OldValue != null))
      {
        toggle_button.Checked -= new RoutedEventHandler(OnToggleButtonChecked);
      }
    }

    private static void OnToggleButtonChecked(
      object sender, RoutedEventArgs args)
    {
      // The command runs with a null parameter, and only when CanExecute(null) allows it.
      ICommand command = GetCheckedCommand((DependencyObject)sender);

      if ((command != null) && (command.CanExecute(null)))
      {
        command.Execute(null);
      }
    }

    /// <summary>
    /// No default value is given, so it starts as null and the changed callback first subscribes
    /// once a command is set.
    /// </summary>
    public static readonly DependencyProperty CheckedCommandProperty =
      DependencyProperty.RegisterAttached(
        "CheckedCommand", typeof(ICommand), typeof(ToggleButtonAttachedProperty),
        new PropertyMetadata(OnCheckedCommandPropertyChanged));

    /// --------------- an attached event to unchecked -------------------

    public static ICommand GetUncheckedCommand(DependencyObject obj)
    {
      return (ICommand)obj.GetValue(UncheckedCommandProperty);
    }

    public static void SetUncheckedCommand(DependencyObject obj, ICommand value)
    {
      obj.SetValue(UncheckedCommandProperty, value);
    }

    /// <summary>
    /// Same subscription rules as OnCheckedCommandPropertyChanged, applied to the Unchecked event.
    /// </summary>
    private static void OnUncheckedCommandPropertyChanged(
      object sender, DependencyPropertyChangedEventArgs args)
    {
      var toggle_button = (ToggleButton)sender;

      if ((args.NewValue != null) && (args.OldValue == null))
      {
        toggle_button.Unchecked += new RoutedEventHandler(OnToggleButtonUnchecked);
      }
      else if ((args.NewValue == null) && (args.OldValue != null))
      {
        toggle_button.Unchecked -= new RoutedEventHandler(OnToggleButtonUnchecked);
      }
    }

    private static void OnToggleButtonUnchecked(
      object sender, RoutedEventArgs args)
    {
      ICommand command = GetUncheckedCommand((DependencyObject)sender);

      if ((command != null) && (command.CanExecute(null)))
      {
        command.Execute(null);
      }
    }

    public static readonly DependencyProperty UncheckedCommandProperty =
      DependencyProperty.RegisterAttached(
        "UncheckedCommand", typeof(ICommand), typeof(ToggleButtonAttachedProperty),
        new PropertyMetadata(OnUncheckedCommandPropertyChanged));
  }

  /// <summary>
  /// Extension class just for resizing combo box cell correctly.
  /// </summary>
  public class GridCellDataBoundTemplateModelExt :
    GridCellModel<GridCellDataBoundTemplateRendererExt>
  {
    /// <summary>
    /// Sizes a cell to the natural size of its item template. The template is looked up by
    /// CellItemTemplateKey from the model's first view, so resources visible from that view apply.
    /// When there is no view, no key or no template found, the base calculation is used.
    /// </summary>
    public override Size CalculatePreferredCellSize(int rowIndex,
      int colIndex, GridStyleInfo style, GridQueryBounds queryBounds)
    {
      DataTemplate data_template = null;

      var grid_model = this.GridModel;
      GridControlBase control = null;

      foreach (var con in grid_model.Views)
      {
        control = con;
        break;
      }

      if (control != null && style.CellItemTemplateKey != null)
      {
        data_template = (DataTemplate)control.TryFindResource(
          style.CellItemTemplateKey);
      }

      if (data_template != null)
      {
        // A temporary ContentControl, with the cell's style object as its content, is measured
        // with unlimited space, so DesiredSize is the size the template asks for.
        ContentControl content_control = new ContentControl();
        content_control.ContentTemplate = data_template;
        content_control.Measure(new Size(Double.MaxValue, Double.MaxValue));

        content_control.Content = style;
        content_control.Measure(new Size(Double.MaxValue, Double.MaxValue));
        return content_control.DesiredSize;
      }

      return base.CalculatePreferredCellSize(rowIndex, colIndex, style, queryBounds);
    }
  }

  /// <summary>
  /// Extension class for create data virtualization cell.
  /// </summary>
  public class GridCellDataBoundTemplateRendererExt :
    GridCellDataBoundTemplateRenderer
  {
    /// <summary>
    /// Set while combo_box_DropDownOpened closes and reopens the drop-down, so both handlers ignore
    /// any drop-down events raised during that toggling.
    /// </summary>
    private bool m_is_in_dropdown_open_event = false;

    public GridCellDataBoundTemplateRendererExt()
    {
      AllowCancelMouseCapture = false;
      IsInTextInput = false;
    }

    /// <summary>
    /// True only while the base class handles a preview text input event on the grid.
    /// </summary>
    public bool IsInTextInput { get; set; }

    protected override void OnGridPreviewTextInput(
      System.Windows.Input.TextCompositionEventArgs e)
    {
      IsInTextInput = true;
      base.OnGridPreviewTextInput(e);
      IsInTextInput = false;
    }

    /// <summary>
    /// To resize content changed in combo box combined with text box.
    /// </summary>
    protected override void ArrangeUIElement(
      ArrangeCellArgs aca, GridCell uiElement, GridRenderStyleInfo style)
    {
      base.ArrangeUIElement(aca, uiElement, style);
      ((UIElement)uiElement).Measure(new Size(double.PositiveInfinity,
        double.PositiveInfinity));
    }

    /// <summary>
    /// When editing completes, finds the visible column for the current cell. Only when the current
    /// cell is ending its edit are the edited values written to the source, and this happens before
    /// the base completes the edit.
    /// </summary>
    protected override void OnEditingComplete()
    {
      GridDataControl data_control =
        GridControl.FindParentElementOfType<GridDataControl>();

      if (data_control != null && CurrentCell != null)
      {
        // The cell's ColumnIndex is a grid position; this turns it into an index into
        // VisibleColumns.
        int visible_column_index = GridDataTableModelHelper.
          ResolvePositionToVisibleColumnIndex(
            data_control.Model, this.CurrentCell.ColumnIndex);

        var column = data_control.Model.TableProperties.VisibleColumns[
          visible_column_index];

        if (CurrentCell.IsInEndEdit)
        {
          UpdateControlSource(column);
        }
      }

      base.OnEditingComplete();
    }

    /// <summary>
    /// Compares the cell's text box and unit combo box with the BaseCell behind the current record.
    /// When either differs, it pushes their bindings to the source inside
    /// DatabaseUtilities.DBExecute. It does nothing when the value is not a BaseCell, no status
    /// exchanger is attached, the view model is already editing, or the takeoff database has a live
    /// transaction.
    /// </summary>
    private void UpdateControlSource(GridDataVisibleColumn column)
    {
      string unit_name;

      GridDataControl data_control =
        GridControl.FindParentElementOfType<GridDataControl>();

      string string_value = null;

      string unit_string = null;
      TakeoffUnits units = 0;
      // Reads the value at the current record for this column's mapping name.
      BaseCell cell = data_control.Model.Table.GetValue(
        data_control.Model.CurrencyManager.CurrentRecordIndex,
        column.MappingName) as BaseCell;

      if (cell == null)
        return;
      string_value = cell.ValueOrFormulaForEditing.ToString();
      // Units is cast through int to TakeoffUnits; LcTkUnit then gives its full name, which is the
      // text compared with the combo box's SelectedValue.
      units = (TakeoffUnits)(int)cell.Units;

      LcTkUnit.GetFullNameByUnit(units, out unit_name);

      unit_string = unit_name;

      var status_exchange = GridDataControlAttachedProperty.GetStatusExchanger(
        data_control);

      if (status_exchange == null || status_exchange.IsViewModelInEditing)
      {
        return;
      }

      var takeoff = Autodesk.Pelvotor.Api.Application.MainDocument.GetTakeoff();

      if (takeoff.Database.ExistLiveTransaction)
      {
        return;
      }

      var text_box = this.CurrentCellUIElement.FindElementOfType<TextBox>();
      var combo_box = this.CurrentCellUIElement.FindElementOfType<ComboBox>();

      bool text_box_changed = false;
      bool combo_box_changed = false;

      // String.Compare is case-sensitive here, so text that differs only in case counts as a
      // change.
      if (text_box != null && String.Compare(text_box.Text, string_value) != 0)
      {
        text_box_changed = true;
      }

      if (combo_box != null)
      {
        // No selection with units 0 is unchanged, and a selection whose text equals the full unit
        // name is unchanged. Anything else counts as a change, for example no selection while
        // units is nonzero.
        if (combo_box.SelectedValue == null && units == 0)
        {
          combo_box_changed = false;
        }
        else if (combo_box.SelectedValue != null &&
          String.Compare(combo_box.SelectedValue.ToString(), unit_string) == 0)
        {
          combo_box_changed = false;
        }
        else
        {
          combo_box_changed = true;
        }
      }

      if (!text_box_changed && !combo_box_changed)
      {
        return;
      }

      // If the text changed and fails Validate, the method returns before any binding is pushed,
      // so neither the text nor a changed unit is written.
      string membership_tip = string.Empty;
      string validation_tip = string.Empty;

      // Fire when text changed.
      if (text_box_changed &&
        !cell.Validate(text_box.Text, out membership_tip, out validation_tip))
      {
        return;
      }

      // Both binding updates run in one DBExecute call that returns Commit; the second argument is
      // a localized string fetched by resource key.
      DatabaseUtilities.DBExecute((connection) =>
      {
        if (text_box != null && text_box_changed)
        {
          var formula_expression = text_box.GetBindingExpression(TextBox.TextProperty);

          if (formula_expression != null)
          {
            formula_expression.UpdateSource();
          }
        }

        if (combo_box != null && combo_box_changed)
        {
          var unit_expression = combo_box.GetBindingExpression(
            ComboBox.SelectedValueProperty);

          if (unit_expression != null)
          {
            unit_expression.UpdateSource();
          }
        }

        return EndTransactionType.Commit;
      }, Autodesk.Pelvotor.Api.Application.Resources.TryGetString(
        "TakeoffPlugin_Workbook_Update_Cell_Tooltip"));
    }

    /// <summary>
    /// TextChanged is a routed event, so one handler on the cell element catches changes from any
    /// TextBox inside it; the combo box drop-down events are hooked directly.
    /// </summary>
    protected override void OnWireUIElement(GridCell uiElement)
    {
      base.OnWireUIElement(uiElement);

      ((UIElement)uiElement).AddHandler(
        TextBoxBase.TextChangedEvent, new RoutedEventHandler(textBox_textChanged));

      var combo_box = ((ContentControl)uiElement).FindElementOfType<ComboBox>();

      if (combo_box != null)
      {
        combo_box.DropDownOpened += combo_box_DropDownOpened;
        combo_box.DropDownClosed += combo_box_DropDownClosed;
      }
    }

    /// <summary>
    /// Mirrors OnWireUIElement. A new delegate instance still removes the handler, because
    /// delegates compare equal by target and method.
    /// </summary>
    protected override void OnUnwireUIElement(GridCell uiElement)
    {
      base.OnUnwireUIElement(uiElement);

      ((UIElement)uiElement).RemoveHandler(TextBoxBase.TextChangedEvent,
        new RoutedEventHandler(textBox_textChanged));

      var combo_box = ((ContentControl)uiElement).FindElementOfType<ComboBox>();

      if (combo_box != null)
      {
        combo_box.DropDownOpened -= combo_box_DropDownOpened;
        combo_box.DropDownClosed -= combo_box_DropDownClosed;
      }
    }

    /// <summary>
    /// Changes flagged by GridControlBase's ignore setting are skipped. Otherwise, a change in the
    /// current cell's text box outside of end-edit marks the current cell as changing.
    /// </summary>
    private void textBox_textChanged(object sender, RoutedEventArgs e)
    {
      var sq = e.OriginalSource as TextBox;

      if (GridControlBase.GetIgnoreChangedEvent(sq) == true)
      {
        return;
      }

      if (this.IsCurrentCell(sq) && !this.CurrentCell.IsInEndEdit)
      {
        this.NotifyCurrentCellChanging();
      }
    }

    /// <summary>
    /// Closes and reopens the drop-down, then clears ItemTemplate so the open list shows items
    /// without the abbreviated-units template; combo_box_DropDownClosed puts that template back.
    /// </summary>
    private void combo_box_DropDownOpened(object sender, EventArgs e)
    {
      if (m_is_in_dropdown_open_event)
      {
        return;
      }

      m_is_in_dropdown_open_event = true;

      var combo = sender as ComboBox;

      combo.IsDropDownOpen = false;
      combo.IsDropDownOpen = true;

      combo.ItemTemplate = null;

      m_is_in_dropdown_open_event = false;
    }

    /// <summary>
    /// Restores the abbreviated-units item template when the list closes, except for a close raised
    /// by the reopen in combo_box_DropDownOpened.
    /// </summary>
    private void combo_box_DropDownClosed(object sender, EventArgs e)
    {
      if (m_is_in_dropdown_open_event)
      {
        return;
      }

      var combo = sender as ComboBox;

      combo.ItemTemplate = GridDataControlAttachedProperty.GetAbbrevUnitsItemTemplate();
    }

    private bool ObjectEquals(object value1, object value2)
    {
      return value1 == value2 || (value1 != null && value1.Equals(value2));
    }

    /// <summary>
    /// AllowDrop lets the cell element receive drag-and-drop events.
    /// </summary>
    public override void CreateRendererElement(GridCell uiElement, GridRenderStyleInfo style)
    {
      base.CreateRendererElement(uiElement, style);
      ((UIElement)uiElement).AllowDrop = true;
    }
  }

  /// <summary>
  /// Extension class for create link cell.
  /// </summary>
  public class GridCellHyperlinkCellRendererAdv : GridCellHyperlinkCellRenderer
  {
    public override void CreateRendererElement(
      ContentControl uiElement, GridRenderStyleInfo style)
    {
      base.CreateRendererElement(uiElement, style);
      // As in the data-bound renderer, link cells accept drops.
      uiElement.AllowDrop = true;
    }
  }

  /// <summary>
  /// Extension class for create the drop down ComboBox cell in Material table.
  /// </summary>
  public class GridSingleComboBoxRenderer : GridDataDataTemplateCellRenderer
  {
    /// <summary>
    /// CustomizeScaleWindow registers this renderer under the GridSingleComboBoxTemplate key; like
    /// GridCellDataBoundTemplateRendererExt, it sets AllowCancelMouseCapture to false.
    /// </summary>
    public GridSingleComboBoxRenderer()
    {
      AllowCancelMouseCapture = false;
    }
  }
}
