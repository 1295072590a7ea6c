/*
 * Code-behind for a resource picker: a grid tree control gets its root rows from the view model
 * and finds child rows through the "UIEntityHierarchy" data relation. It picks icons by row type,
 * swallows the clipboard shortcuts, runs the Use and then Done button commands on a double click
 * or Enter, and runs Cancel on Escape. Next to it are value converters cached by markup
 * extensions: one builds a list of unit names for a grid row's units group, the other parses
 * strings to booleans. A slider reports the start, change and end of a drag to a bound command,
 * and attached properties route Cut, Copy, Paste and the Delete key to view-model commands. The
 * double-click path needs MouseDoubleClick to set a flag that the next MouseUp reads and always
 * clears.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using Syncfusion.Windows.ComponentModel;
using Syncfusion.Windows.Controls.Cells;
using Syncfusion.Windows.Controls.Grid;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    using ICommand = System.Windows.Input.ICommand;
    /// <summary>
    /// Interaction logic for ResourceListWindow.xaml
    /// </summary>
    public partial class ResourceListWindow : UserControl
    {

        /// <summary>
        /// Set only by a left-button MouseDoubleClick and read by the next MouseUp, which clears it
        /// on every path; the commands therefore run only after the button is released.
        /// </summary>
        private bool       m_is_double_click;

        public ResourceListWindow()
      {
         InitializeComponent();
      }

      // Handling events of m_resource_tree_control
      private void m_resource_tree_control_ModelLoaded(object sender, EventArgs e)
      {
         // Configures the internal grid when the tree raises ModelLoaded; the one clipboard
         // handler is attached to all three checks, so cut, copy and paste are all marked handled
         // by it.
         var grid = m_resource_tree_control.InternalGrid;
         grid.ExpandGlyphType = GridTreeExpandGlyph.RoundedProgressGlyph;

         grid.Model.ClipboardCanCut   += Model_ClipboardCanCutCopyPaste;
         grid.Model.ClipboardCanCopy  += Model_ClipboardCanCutCopyPaste;
         grid.Model.ClipboardCanPaste += Model_ClipboardCanCutCopyPaste;

         // Sets how deep the tree is expanded when it first shows its rows.
         grid.ExpandStateAtStartUp = GridTreeStartUpExpandState.ExpandToLevel2;

         // Normal when we first select resource.
         m_resource_tree_control.Focus();
      }

      /// <summary>
      /// The tree asks for the children of each node it expands; a null parent stands for the root
      /// level, which is answered with the view model's RootRowsView. Rows typed eRESOURCES get no
      /// ChildList, and every other row gets the rows related to it through UIEntityHierarchy.
      /// </summary>
      private void m_resource_tree_control_RequestTreeItems(object sender, GridTreeRequestTreeItemsEventArgs args)
      {
         //Load children of the given node
         DataRowView parent_drv = args.ParentItem as DataRowView;

         if (parent_drv == null)
         {
            // Only handle root rows here
            args.ChildList = (DataContext as ResourceListVM).RootRowsView;
            return;
         }

         // The Type column, named by TreeTableEnum.Type, holds an LcTkTableEnum; leaving ChildList
         // unset here means resource rows are not expanded by this handler.
         if ((LcTkTableEnum)parent_drv[TreeTableEnum.Type.ToString()] == LcTkTableEnum.eRESOURCES)
         {
            // Only show children of the resource group
            return;
         }

         // Filter from table as we have a strange behavior of binding to row view
         // if we bind to GridTreeRequestTreeItemsEventArgs.ChildList
         List<DataRowView> child_rows = new List<DataRowView>();
         // Each related child DataRow is matched to its DataRowView in the table's DefaultView, so
         // the tree receives view rows rather than raw rows, and a child that the view does not
         // contain is skipped. For 3 children in a view of 100 rows this makes up to 300
         // comparisons.
         var child_data_rows = parent_drv.Row.GetChildRows("UIEntityHierarchy");
         foreach (DataRow data_row in child_data_rows)
         {
            foreach (DataRowView row_view in parent_drv.Row.Table.DefaultView)
            {
               if (data_row == row_view.Row)
               {
                  child_rows.Add(row_view);
                  // Stops scanning once the match is found, so each child row is added at most
                  // once.
                  break;
               }
            }
         }

         args.ChildList = child_rows;
      }

        // Handled ctrl+x/c/v since we do not handle such operations on the grid
        private void Model_ClipboardCanCutCopyPaste(object sender, GridCutPasteEventArgs e)
        {
            (e as SyncfusionHandledEventArgs).Handled = true;
        }

        /// <summary>
        /// Chooses the node icon from the row's Type column; items that are not a DataRowView get
        /// no image set here.
        /// </summary>
        private void m_resource_tree_control_RequestNodeImage(object sender, GridTreeRequestNodeImageEventArgs args)
        {
            DataRowView clMyRow = args.Item as DataRowView;
            if (clMyRow != null)
            {
                args.NodeImage = GetEntityImage((LcTkTableEnum)clMyRow["Type"]);
            }
        }

      /// <summary>
      /// Maps resources and resource groups to their image file names and then asks the shared
      /// TakeoffImages cache for the bitmap.
      /// </summary>
      private BitmapImage GetEntityImage(LcTkTableEnum entityType)
      {
         string fileName = null;

         switch (entityType)
         {
            case LcTkTableEnum.eRESOURCES:
               fileName = "takeoff_resource.png";
               break;
            case LcTkTableEnum.eRESOURCE_GROUPS:
               fileName = "takeoff_resourcegroup.png";
               break;
            default:
               break;
         }

         return TakeoffImages.Cache.GetBitmapImage(fileName);
      }

      private void m_resource_tree_control_MouseDoubleClick(object sender, MouseButtonEventArgs e)
      {
         if (e.ChangedButton == MouseButton.Left)
         {
            m_is_double_click = true;
         }
      }

      /// <summary>
      /// A double click only counts when the pointer is over the grid implementation itself and
      /// over a cell whose row index is above zero; an empty hit result or row zero or below just
      /// clears the flag.
      /// </summary>
      private void m_resource_tree_control_MouseUp(object sender, MouseButtonEventArgs e)
      {
         if (m_is_double_click)
         {
            GridTreeControl tree_control = (GridTreeControl)sender;
            Point position = e.GetPosition(tree_control);

            // Only react to double clicks on the grid itself.
            GridTreeControlImpl hit_grid = tree_control.InputHitTest(position) as GridTreeControlImpl;
            if (hit_grid == null)
            {
               m_is_double_click = false;
               return;
            }

            // Turns the pointer position into a row and column index; IsEmpty means no cell lies
            // under the pointer.
            RowColumnIndex cell_index = tree_control.InternalGrid.PointToCellRowColumnIndexOutsideCells(position, false);
            if (cell_index.IsEmpty || cell_index.RowIndex <= 0)
            {
               m_is_double_click = false;
               return;
            }

            // Done is checked only after Use could run and has run, so a double click never
            // reaches Done without Use having executed first.
            if (m_use_button.Command.CanExecute(m_use_button.CommandParameter))
            {
               m_use_button.Command.Execute(m_use_button.CommandParameter);
               if (m_done_button.Command.CanExecute(m_done_button.CommandParameter))
               {
                  m_done_button.Command.Execute(m_done_button.CommandParameter);
               }
            }
         }

         m_is_double_click = false;
      }

      /// <summary>
      /// Handles Enter and Escape in the preview phase and marks them handled, so the grid never
      /// receives them. Unlike a double click, Enter also tries Done when Use cannot execute.
      /// </summary>
      private void m_resource_tree_control_PreviewKeyDown(object sender, KeyEventArgs e)
      {
         if (e.Key == Key.Return)
         {
            e.Handled = true;
            if (m_use_button.Command.CanExecute(m_use_button.CommandParameter))
            {
               m_use_button.Command.Execute(m_use_button.CommandParameter);
            }
            if (m_done_button.Command.CanExecute(m_done_button.CommandParameter))
            {
               m_done_button.Command.Execute(m_done_button.CommandParameter);
            }
         }
         else if (e.Key == Key.Escape)
         {
            e.Handled = true;
            if (m_cancel_button.Command.CanExecute(m_cancel_button.CommandParameter))
            {
               m_cancel_button.Command.Execute(m_cancel_button.CommandParameter);
            }
         }
      }
    }

    /// <summary>
    /// Lets XAML use the units converter as a markup extension; the first ProvideValue call creates
    /// one static instance, and every later use shares it.
    /// </summary>
    [MarkupExtensionReturnType(typeof(RowDataToUnitsListConverter))]
    public sealed class RowDataToUnitsListConverterExtension : MarkupExtension
    {
        /// <summary>
        /// Shared by all instances of this extension and created on the first ProvideValue call.
        /// </summary>
        private static RowDataToUnitsListConverter m_converter;


        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (m_converter == null)
            {
                m_converter = new RowDataToUnitsListConverter();
            }

            return m_converter;
        }
    }

    /// <summary>
    /// Turns a bound grid cell into the list of unit names offered for its row. It resolves the
    /// cell to its DataRowView through the grid model, reads the row's UnitsGroup column as an
    /// integer and fills the list from the unit API for the configured units system. Each missing
    /// step returns false.
    /// </summary>
    [ValueConversion(typeof(GridCellBoundWrapper), typeof(ObservableCollection<string>))]
    public sealed class RowDataToUnitsListConverter : ValueConverterBase<GridCellBoundWrapper, ObservableCollection<string>, object>
    {
        protected override bool ConvertCore(GridCellBoundWrapper value, Type targetType, object parameter, CultureInfo culture, out ObservableCollection<string> output)
        {
            output = null;

            if (value == null)
            {
                return false;
            }

            // If the row currently being edited.
            GridDataStyleInfo styleInfo = value.Style.GridModel[value.Style.RowIndex, value.Style.ColumnIndex] as GridDataStyleInfo;
            // The style is looked up again in the grid model by row and column to reach a
            // GridDataStyleInfo, whose CellIdentity links the cell to its record and column.
            if (styleInfo == null || styleInfo.CellIdentity == null)
            {
                return false;
            }

            DataRowView dataRowView = styleInfo.CellIdentity.Record as DataRowView;
            string mappingName = styleInfo.CellIdentity.Column.MappingName;
            if (dataRowView == null)
            {
                return false;
            }

            // Spec: Narrow the unit selection according to the concrete unit selected by the user.
            DataRow currentRow = dataRowView.Row;
            if (currentRow == null)
            {
                return false;
            }

            // Only tables that carry a UnitsGroup column can produce a list; rows from any other
            // table give none.
            if (currentRow.Table == null ||
                  !currentRow.Table.Columns.Contains(EntityEditorBaseVM.VariableTableColumns.UnitsGroup.ToString()))
            {
                return false;
            }

            // The group is stored as text: "3" parses to 3 and is cast to TakeoffUnitGroup, while
            // an empty string or a non-numeric one such as "ft" fails and gives no list.
            string       unitsGroupStr = (string)currentRow[EntityEditorBaseVM.VariableTableColumns.UnitsGroup.ToString()];
            int          groupInt = 0;
            if (string.IsNullOrEmpty(unitsGroupStr) || !int.TryParse(unitsGroupStr, out groupInt))
            {
                output = null;
                return false;
            }

            TakeoffUnitGroup group = (TakeoffUnitGroup)groupInt;

            output = new ObservableCollection<string>();

            // Convert list to ObservableCollection<string>
            LcUConstWCharPtrVector vector = new LcUConstWCharPtrVector();
            // Fills the vector with the full unit names for the group in the units system taken
            // from the config manager singleton, and the loop then copies it item by item into the
            // observable collection the combo box binds to.
            LcTkUnit.GetFullNameUnitStrings(vector, LcTkConfigManager.Instance.UnitsSystem, group, false);
            for (int i = 0; i < vector.Size(); i++)
            {
                output.Add(vector.ItemAt(i));
            }
            
            // Scratch for the corresponding inch type.
            string inchStr = String.Empty;
            // Looks up the full name of default(TakeoffUnits); when it is found and not already
            // listed, it is inserted at index 0, so it appears first and never twice.
            bool isGotInch = LcTkUnit.GetFullNameByUnit(default(TakeoffUnits), out inchStr);
            if (isGotInch && !output.Contains(inchStr))
            {
                output.Insert(0, inchStr);
            }

            return true;
        }

        /// <summary>
        /// Throws on every call, so any binding that uses this converter has to be one-way.
        /// </summary>
        protected override bool ConvertBackCore(ObservableCollection<string> value, Type targetType, object parameter, CultureInfo culture, out GridCellBoundWrapper output)
        {
            // Since ComboBox is readonly, no need to convert back from UnitsList to value in RowData.
            throw new NotSupportedException("Not feasible to convert unit list back to a GridCellBoundWrapper");
        }
    }

    /// <summary>
    /// Same shared-instance pattern as the units converter extension: one StringToBoolConverter is
    /// created lazily and reused.
    /// </summary>
    [MarkupExtensionReturnType(typeof(StringToBoolConverter))]
    public sealed class StringToBoolConverterExtension : MarkupExtension
    {
        private static StringToBoolConverter m_converter;


        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (m_converter == null)
            {
                m_converter = new StringToBoolConverter();
            }

            return m_converter;
        }
    }

    /// <summary>
    /// bool.TryParse accepts "true" or "false" in any letter case; any other text returns false and
    /// sets the output to false. The back conversion gives "True" or "False".
    /// </summary>
    [ValueConversion(typeof(string), typeof(bool))]
    public sealed class StringToBoolConverter : ValueConverterBase<string, bool, object>
    {
        protected override bool ConvertCore(string value, Type targetType, object parameter, CultureInfo culture, out bool output)
        {
            return bool.TryParse(value, out output);
        }

        protected override bool ConvertBackCore(bool value, Type targetType, object parameter, CultureInfo culture, out string output)
        {
            output = value.ToString();
            return true;
        }
    }

    /// <summary>
    /// The payload passed to a slider's bound command. OldValue and Value are written only for
    /// Change events, so BeginChange and EndChange carry the values of the last change.
    /// </summary>
    public class DoubleCommandParam
    {
      public double OldValue { get; set; }
      public double Value { get; set; }
      public NumericCommandEventType EventType { get; set; }
    }

   /// <summary>
   /// A slider that forwards its value changes, and the start and end of a drag, to an ICommand set
   /// through the attached Command property. A single DoubleCommandParam instance is reused for
   /// every call, so a command that keeps the object will see it change later.
   /// </summary>
   class CommandSlider : Slider
   {
      /// <summary>
      /// Registered as an attached property so it can be set in XAML; the private Command getter
      /// reads it from this slider.
      /// </summary>
      public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(CommandSlider));

      public static ICommand GetCommand(DependencyObject obj)
      {
         return (ICommand)obj.GetValue(CommandProperty);
      }

      public static void SetCommand(DependencyObject obj, ICommand value)
      {
         obj.SetValue(CommandProperty, value);
      }

      private ICommand Command
      {
         get
         {
            return GetCommand(this);
         }
      }

      /// <summary>
      /// True from the first mouse-down or mouse capture until the left button is released.
      /// Mouse-down sends BeginChange only while it is false, so it adds none after a capture has
      /// already started the drag.
      /// </summary>
      private bool m_drag_started;
      private DoubleCommandParam m_param = new DoubleCommandParam();
      public CommandSlider()
      {
         GotMouseCapture += new MouseEventHandler(Slider_GotMouseCapture);
         ValueChanged += new RoutedPropertyChangedEventHandler<double>(Slider_ValueChanged);
         // Both button handlers are registered with handledEventsToo set to true, because parts of
         // the slider can mark mouse button events handled before ordinary handlers see them.
         AddHandler(Slider.MouseLeftButtonDownEvent, new MouseButtonEventHandler(Slider_MouseLeftButtonDown), true);
         AddHandler(Slider.MouseLeftButtonUpEvent, new MouseButtonEventHandler(Slider_MouseLeftButtonUp), true);
      }

      /// <summary>
      /// Sends a Change event for every value change, whether it comes from dragging, clicking the
      /// track or code.
      /// </summary>
      private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
      {
         m_param.EventType = NumericCommandEventType.Change;
         m_param.Value = e.NewValue;
         m_param.OldValue = e.OldValue;
         if (Command != null && Command.CanExecute(m_param))
         {
             Command.Execute(m_param);
         }
      }

      /// <summary>
      /// Sends BeginChange on every capture, even when mouse-down has already sent one, so a
      /// command can receive BeginChange twice for the same drag.
      /// </summary>
      private void Slider_GotMouseCapture(object sender, MouseEventArgs e)
      {
         if (!m_drag_started)
         {
            // In some cases, the thumb don't respond mouse left down. Then start draging directly.
            m_drag_started = true;
         }

         m_param.EventType = NumericCommandEventType.BeginChange;
         if (Command != null && Command.CanExecute(m_param))
         {
             Command.Execute(m_param);
         }
      }

      private void Slider_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
      {
         if (!m_drag_started)
         {
            m_drag_started = true;
            m_param.EventType = NumericCommandEventType.BeginChange;
            if (Command != null && Command.CanExecute(m_param))
            {
                Command.Execute(m_param);
            }
         }
      }

      /// <summary>
      /// Clears the drag flag before sending EndChange; because it receives handled events, it runs
      /// for every left-button release on the slider, whether a drag happened or not.
      /// </summary>
      private void Slider_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
      {
         m_drag_started = false;

         m_param.EventType = NumericCommandEventType.EndChange;
         if (Command != null && Command.CanExecute(m_param))
         {
             Command.Execute(m_param);
         }
      }
   }

   /// <summary>
   /// Helper class for Cut/Copy/Paste/Delete
   /// </summary>
   public class GridControlSharedAttachedProperty
   {
      #region Cut

      /// <summary>
      /// Setting CutCommand on an element adds the shared Cut binding to its CommandBindings, and
      /// setting it to null removes the binding. The binding's handlers then read the command from
      /// whichever element the routed command reaches.
      /// </summary>
      public static readonly DependencyProperty CutCommandProperty = DependencyProperty.RegisterAttached("CutCommand", typeof(ICommand), typeof(GridControlSharedAttachedProperty), new FrameworkPropertyMetadata(CutCommandChanged));

      public static void SetCutCommand(FrameworkElement element, ICommand value)
      {
         element.SetValue(CutCommandProperty, value);
      }

      public static ICommand GetCutCommand(FrameworkElement element)
      {
         return (ICommand)element.GetValue(CutCommandProperty);
      }

      /// <summary>
      /// One binding object is shared by every element, so Remove finds the same instance that Add
      /// put in the collection.
      /// </summary>
      private static CommandBinding cut_binding = new CommandBinding(
                                                     ApplicationCommands.Cut, OnExecutedCut, OnCanExecuteCut);

      private static void CutCommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
      {
         FrameworkElement control = sender as FrameworkElement;
         if (e.NewValue != null)
         {
            // Add a command binding for Cut
            control.CommandBindings.Add(cut_binding);
         }
         else
         {
            // Remove command binding for Cut
            control.CommandBindings.Remove(cut_binding);
         }
      }

      /// <summary>
      /// If the sender has no CutCommand, CanExecute keeps its default of false, so Cut stays
      /// disabled for that element; the command is asked with a null parameter.
      /// </summary>
      private static void OnCanExecuteCut(object sender, CanExecuteRoutedEventArgs args)
      {
         FrameworkElement control = sender as FrameworkElement;
         if (control == null)
         {
            return;
         }

         ICommand command = GetCutCommand(control);
         if (command == null)
         {
            return;
         }

         var can_execute = command.CanExecute(null);
         args.CanExecute = can_execute;
      }

      /// <summary>
      /// Runs the element's Cut command with a null parameter; the routed command only gets here
      /// when the CanExecute check above allowed it.
      /// </summary>
      private static void OnExecutedCut(object sender, ExecutedRoutedEventArgs args)
      {
         FrameworkElement control = sender as FrameworkElement;
         if (control == null)
         {
            return;
         }

         ICommand command = GetCutCommand(control);
         if (command == null)
         {
            return;
         }

         command.Execute(null);
      }

      #endregion Cut

      #region Copy

      /// <summary>
      /// Same pattern as Cut, bound to ApplicationCommands.Copy.
      /// </summary>
      public static readonly DependencyProperty CopyCommandProperty = DependencyProperty.RegisterAttached("CopyCommand", typeof(ICommand), typeof(GridControlSharedAttachedProperty), new FrameworkPropertyMetadata(CopyCommandChanged));

      public static void SetCopyCommand(FrameworkElement element, ICommand value)
      {
         element.SetValue(CopyCommandProperty, value);
      }

      public static ICommand GetCopyCommand(FrameworkElement element)
      {
         return (ICommand)element.GetValue(CopyCommandProperty);
      }

      private static CommandBinding copy_binding = new CommandBinding(
                                                      ApplicationCommands.Copy, OnExecutedCopy, OnCanExecuteCopy);

      private static void CopyCommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
      {
         FrameworkElement control = sender as FrameworkElement;
         if (e.NewValue != null)
         {
            // Add a command binding for Copy
            control.CommandBindings.Add(copy_binding);
         }
         else
         {
            // Remove command binding for Copy
            control.CommandBindings.Remove(copy_binding);
         }
      }

      /// <summary>
      /// As with Cut, an element without a CopyCommand leaves Copy disabled.
      /// </summary>
      private static void OnCanExecuteCopy(object sender, CanExecuteRoutedEventArgs args)
      {
         FrameworkElement control = sender as FrameworkElement;
         if (control == null)
         {
            return;
         }

         ICommand command = GetCopyCommand(control);
         if (command == null)
         {
            return;
         }

         var can_execute = command.CanExecute(null);
         args.CanExecute = can_execute;
      }

      private static void OnExecutedCopy(object sender, ExecutedRoutedEventArgs args)
      {
         FrameworkElement control = sender as FrameworkElement;
         if (control == null)
         {
            return;
         }

         ICommand command = GetCopyCommand(control);
         if (command == null)
         {
            return;
         }

         command.Execute(null);
      }

      #endregion Copy

      #region Paste

      /// <summary>
      /// Same pattern as Cut, bound to ApplicationCommands.Paste.
      /// </summary>
      public static readonly DependencyProperty PasteCommandProperty = DependencyProperty.RegisterAttached("PasteCommand", typeof(ICommand), typeof(GridControlSharedAttachedProperty), new FrameworkPropertyMetadata(PasteCommandChanged));

      public static void SetPasteCommand(FrameworkElement element, ICommand value)
      {
         element.SetValue(PasteCommandProperty, value);
      }

      public static ICommand GetPasteCommand(FrameworkElement element)
      {
         return (ICommand)element.GetValue(PasteCommandProperty);
      }

      private static CommandBinding paste_binding = new CommandBinding(
                                                       ApplicationCommands.Paste, OnExecutedPaste, OnCanExecutePaste);

      private static void PasteCommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
      {
         FrameworkElement control = sender as FrameworkElement;
         if (e.NewValue != null)
         {
            // Add a command binding for Paste
            control.CommandBindings.Add(paste_binding);
         }
         else
         {
            // Remove command binding for Paste
            control.CommandBindings.Remove(paste_binding);
         }
      }

      /// <summary>
      /// As with Cut, an element without a PasteCommand leaves Paste disabled.
      /// </summary>
      private static void OnCanExecutePaste(object sender, CanExecuteRoutedEventArgs args)
      {
         FrameworkElement control = sender as FrameworkElement;
         if (control == null)
         {
            return;
         }

         ICommand command = GetPasteCommand(control);
         if (command == null)
         {
            return;
         }

         var can_execute = command.CanExecute(null);
         args.CanExecute = can_execute;
      }

      private static void OnExecutedPaste(object sender, ExecutedRoutedEventArgs args)
      {
         FrameworkElement control = sender as FrameworkElement;
         if (control == null)
         {
            return;
         }

         ICommand command = GetPasteCommand(control);
         if (command == null)
         {
            return;
         }

         command.Execute(null);
      }

      #endregion Paste

      #region Delete

      /// <summary>
      /// Delete is wired to the element's PreviewKeyDown event rather than to a command binding, so
      /// the key is caught before the element handles it.
      /// </summary>
      public static readonly DependencyProperty DeleteCommandProperty = DependencyProperty.RegisterAttached("DeleteCommand", typeof(ICommand), typeof(GridControlSharedAttachedProperty), new FrameworkPropertyMetadata(DeleteCommandChanged));

      public static void SetDeleteCommand(FrameworkElement element, ICommand value)
      {
         element.SetValue(DeleteCommandProperty, value);
      }

      public static ICommand GetDeleteCommand(FrameworkElement element)
      {
         return (ICommand)element.GetValue(DeleteCommandProperty);
      }

      private static void DeleteCommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
      {
         FrameworkElement control = sender as FrameworkElement;
         if (e.NewValue != null)
         {
            control.PreviewKeyDown += control_PreviewKeyDown;
         }
         else
         {
            control.PreviewKeyDown -= control_PreviewKeyDown;
         }
      }

      /// <summary>
      /// Ignores every key while a grid cell is in edit mode, so Delete then reaches the cell
      /// editor. Otherwise Delete is marked handled whether or not the command could run; it stays
      /// unhandled only when the element has no DeleteCommand.
      /// </summary>
      private static void control_PreviewKeyDown(object sender, KeyEventArgs e)
      {
         FrameworkElement control = sender as FrameworkElement;

         if (IsControlInEdit(control))
         {
            return;
         }

         if (e.Key == Key.Delete)
         {
            ICommand command = GetDeleteCommand(control);
            if (command == null)
            {
               return;
            }

            if (command.CanExecute(null))
            {
               command.Execute(null);
            }
            e.Handled = true;
         }
      }

      /// <summary>
      /// Checks both grid kinds this helper may be attached to, guarding each step of the property
      /// chain against null; any other element type is treated as not editing.
      /// </summary>
      private static bool IsControlInEdit(FrameworkElement control)
      {
         GridTreeControl treeControl = control as GridTreeControl;
         GridDataControl dataControl = control as GridDataControl;
         if (treeControl != null &&
               treeControl.InternalGrid != null &&
               treeControl.InternalGrid.CurrentCell != null &&
               treeControl.InternalGrid.CurrentCell.IsEditing)
         {
            // In cell edit mode
            return true;
         }
         if (dataControl != null &&
               dataControl.Model != null &&
               dataControl.Model.Grid != null &&
               dataControl.Model.Grid.CurrentCell != null &&
               dataControl.Model.Grid.CurrentCell.IsEditing)
         {
            // In cell edit mode
            return true;
         }

         return false;
      }

      #endregion Delete
   }

   /// <summary>
   /// Informs that status of entity manager view isn't sync'd with its viewmodel,
   /// especially the UpdateSourceTrigger issue for Binding.
   /// </summary>
   public class StatusExchanger
   {
      /// <summary>
      /// Plain flags with no change notification: setting one raises no event and does not touch
      /// the other.
      /// </summary>
      private bool m_is_view_in_editing;
      public bool IsViewInEditing
      {
         get
         {
            return m_is_view_in_editing;
         }
         set
         {
            m_is_view_in_editing = value;
         }
      }

      private bool m_is_viewmodel_in_editing;
      public bool IsViewModelInEditing
      {
         get
         {
            return m_is_viewmodel_in_editing;
         }
         set
         {
            m_is_viewmodel_in_editing = value;
         }
      }
   }
}
