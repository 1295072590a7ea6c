/*
 * Code-behind for the saved-measurements list, which shares a MeasurePanelVM with the measure
 * panel. It deletes single items or clears the whole list after a confirmation that holding Shift
 * skips, expands or collapses every item, lets items be renamed inline so that starting one edit
 * ends any other, and exports every saved item to a UTF-8 CSV file with lengths, angles and areas
 * converted to the current display units. The NewItem command, run after a save, scrolls to the
 * bottom and puts the last item into edit mode. While loaded, every change to the saved list calls
 * MeasurementsChanged, and the list is cleared when the main document becomes clear.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Roamer;

using Microsoft.Win32;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
    public partial class MeasurePanelSavedItems : UserControl
    {
        private MeasurePanelVM m_data;
        /// <summary>
        /// Bound to HighlightNewItem in the constructor; MeasurePanelItemsHolder registers it under
        /// "MeasurePanel.SavedItem".
        /// </summary>
        public static RoutedCommand NewItem = new RoutedCommand("NewItem", typeof(MeasurePanelSavedItems));

        public MeasurePanelSavedItems()
        {
            DataContextChanged += (s, e) =>
            {
                m_data = DataContext as MeasurePanelVM;
            };
            InitializeComponent();
            CommandBindings.Add(new CommandBinding(MeasurePanelSavedItems.NewItem, HighlightNewItem));
        }
        void HighlightNewItem(Object sender, RoutedEventArgs e)
        {
            // PART_Scroller is looked up in the list's template; if the template has none,
            // scrolling is skipped but the edit still starts.
            ScrollViewer scroller = this.u_items_list.Template.FindName("PART_Scroller", this.u_items_list) as ScrollViewer;
            if (scroller != null) scroller.ScrollToBottom();
            // Background priority runs this after pending higher-priority dispatcher work such as
            // layout, after which the last entry goes into edit mode; Last() throws if the list is
            // empty.
            this.Dispatcher.BeginInvoke((Action)(() => {
                EditMeasurement(m_data.SavedMeasurementVMs.Last());
            }), System.Windows.Threading.DispatcherPriority.Background, null);
        }

        void DeleteSavedMeasurementButton_Click(object sender, RoutedEventArgs e)
        {
            Button del = sender as Button;
            if (del == null) return;
            SavedMeasurementVM vm = del.DataContext as SavedMeasurementVM;
            if (vm == null) return;

            // holding shift skips the confirmation
            if (!Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
            {
                String message = LcUResource.FindString("RoamerGUI_Measure_Delete_One_Are_You_Sure", "Are you sure you want to delete \"{0}\"?");
                String title = LcUResource.FindString("RoamerGUI_Measure_Delete_Measurement", "Delete Measurement*");

                // The item's name fills {0} in the message; Cancel returns without deleting.
                var res = NWMessageBox.Show(String.Format(message, vm.Name), title, DialogButtons.OKCancel);
                if (res == NWDialogResult.Cancel) return;
            }

            m_data.SavedMeasurementVMs.Remove(vm);
            m_data.MeasurementsChanged();
        }

        void ExpandAllSaved_Click(object sender, RoutedEventArgs e)
        {
            foreach (var smvm in m_data.SavedMeasurementVMs)
            {
                smvm.Expanded = true;
            }
        }
        void CollapseAllSaved_Click(object sender, RoutedEventArgs e)
        {
            foreach (var smvm in m_data.SavedMeasurementVMs)
            {
                smvm.Expanded = false;
            }
        }

        void EditSavedMeasurementName_Click(object sender, RoutedEventArgs e)
        {
            Button ed = sender as Button;
            SavedMeasurementVM vm = ed?.DataContext as SavedMeasurementVM;
            if (vm == null) return;
            EditMeasurement(vm);
        }
        /// <summary>
        /// Only dc ends up editing and every other item stops; if dc is not in the list, every item
        /// stops editing.
        /// </summary>
        void EditMeasurement(SavedMeasurementVM dc)
        {
            foreach (var smvm in m_data.SavedMeasurementVMs)
            {
                if (smvm != dc)
                {
                    smvm.IsEditing = false;
                }
                else
                {
                    dc.IsEditing = true;
                }
            }
        }

        /// <summary>
        /// Leaving the box, or pressing Return or Escape in TextBox_KeyUp, ends editing for that
        /// item.
        /// </summary>
        void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            SavedMeasurementVM vm = tb?.DataContext as SavedMeasurementVM;
            if (vm != null)
            {
                vm.IsEditing = false;
            }
        }
        void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            TextBox tb = sender as TextBox;
            SavedMeasurementVM vm = tb?.DataContext as SavedMeasurementVM;
            if (vm == null) return;

            if (e.Key == Key.Return || e.Key == Key.Escape)
            {
                vm.IsEditing = false;
            }
        }
        void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            tb?.SelectAll();
        }
        /// <summary>
        /// The first click on an unfocused box is consumed and replaced by Focus, so
        /// TextBox_GotKeyboardFocus selects all the text instead of the click placing the caret.
        /// </summary>
        void TextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null && !tb.IsKeyboardFocusWithin)
            {
                e.Handled = true;
                tb.Focus();
            }
        }
        /// <summary>
        /// Returns the converters used by the CSV export: lengths from document units to linear
        /// display units, angles from radians to angular display units, and areas like lengths but
        /// with an extra argument of 2. The lambdas read the units each time they run, not when
        /// they are created.
        /// </summary>
        public static Tuple<Func<double, double>, Func<double, double>, Func<double, double>> GetConversionFns()
        {
            Func<double, double> X = delegate (double x)
            {
                return LcOaUnit.Convert(x, Autodesk.Pelvotor.Api.Application.ActiveDocument.Units, UnitWatcher.LinearDisplayUnits);
            };
            Func<double, double> Ang = delegate (double x)
            {
                return LcOaUnit.Convert(x, LcOaUnitAngular.eRADIANS, UnitWatcher.AngularDisplayUnits);
            };
            Func<double, double> Area = delegate (double x)
            {
                return LcOaUnit.Convert(x, Autodesk.Pelvotor.Api.Application.ActiveDocument.Units, UnitWatcher.LinearDisplayUnits, 2);
            };
            return new Tuple<Func<double, double>, Func<double, double>, Func<double, double>>(X, Ang, Area);
        }

        void ExportAllSaved_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = ".csv";
            // The default file name is the main document's title without its extension.
            dlg.FileName = System.IO.Path.GetFileNameWithoutExtension(Autodesk.Pelvotor.Api.Application.MainDocument.Title); // Default file name
            dlg.Filter = "CSV (*.csv)|*.csv"; // Filter files by extension
            dlg.AddExtension = true;

            // Show save file dialog box
            Nullable<bool> result = dlg.ShowDialog();

            // Process save file dialog box results
            if (result == true)
            {
                var filename = dlg.FileName;
                // Rows are built before the file is opened, so the units in effect when the dialog
                // closed are the ones used.
                var conversions = GetConversionFns();
                var rows = CSVUtils.MakeCSV(m_data.SavedMeasurementVMs.ToList(),
                    conversions.Item1,
                    conversions.Item2,
                    conversions.Item3
                    );
                try
                {
                    var writer = new LcUCsvWriter();
                    // If opening fails, a message is shown and nothing is written; an exception
                    // thrown while writing is shown by the catch below.
                    if (!writer.OpenFile(filename, LcUCsvWriterEEncoding.LcuCsvEncodingUTF8))
                    {
                        MessageBox.Show(String.Format(LcUResource.FindString("RoamerGUI_Measure_CSV_Unable_To_Open", "Unable to open {0}*"), filename));
                        return;
                    }

                    // Writes each row's fields in order, then forces a line break, so each row
                    // becomes one CSV line.
                    rows.ForEach(row => { row.ForEach(writer.WriteField); writer.ForceNewLine(); });
                    writer.CloseFile();

                } catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
        void ClearAllSaved_Click(object sender, RoutedEventArgs e)
        {
            // holding shift skips the confirmation
            if (!Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
            {
                String message = LcUResource.FindString("RoamerGUI_Measure_Delete_All_Are_You_Sure", "Are you sure you want to delete all measurements?*");
                String title = LcUResource.FindString("RoamerGUI_Measure_Delete_Measurements", "Delete Measurements*");

                var res = NWMessageBox.Show(message, title, DialogButtons.OKCancel);
                if (res == NWDialogResult.Cancel) return;
            }

            // Clear raises the list's change event, which calls MeasurementsChanged while the
            // control is loaded.
            m_data.SavedMeasurementVMs.Clear();
        }

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            UnitWatcher.UnitsChanged += m_data.OnUnitsChanged;
            Autodesk.Pelvotor.Api.Application.ActiveDocument.Models.CollectionChanged += Application_ActiveDocumentChanged;
            // Paired with the removals in UserControl_Unloaded; m_data must already be set by the
            // DataContext handler.
            m_data.SavedMeasurementVMs.CollectionChanged += SavedMeasurementVMs_CollectionChanged;
        }

        private void SavedMeasurementVMs_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            m_data.MeasurementsChanged();
        }

        private void Application_ActiveDocumentChanged(object sender, EventArgs e)
        {
            // Clears the saved list only when the main document has become clear, not on every
            // change to the model collection.
            if (Api.Application.MainDocument.IsClear)
                m_data.SavedMeasurementVMs.Clear();
        }

        void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            UnitWatcher.UnitsChanged -= m_data.OnUnitsChanged;
            Autodesk.Pelvotor.Api.Application.ActiveDocument.Models.CollectionChanged -= Application_ActiveDocumentChanged;
            m_data.SavedMeasurementVMs.CollectionChanged -= SavedMeasurementVMs_CollectionChanged;
        }
    }
}
