using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Utilities;
using Autodesk.Pelvotor.Timeliner.VM;
using Autodesk.Pelvotor.Timeliner.VM.Gantt;
using ILOG.Views.Windows.Forms;
using System;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    using LcUCIP = PelvoTor.clr.LcUCIP;

    // An editing control which displays an editable Calendar.  Inherits ColumnCellEditor<DateTime>
    class DateEditor : ColumnCellEditor<DateTime>
    {
        private DateTimePicker m_picker;
        private bool m_value_na;
        private GanttVM m_vm;

        public DateEditor(GanttVM vm)
        {
            m_vm = vm;
            MakeDatePicker();
        }

        private void MakeDatePicker()
        {
            m_picker = new DateTimePicker();
            m_picker.Format = DateTimePickerFormat.Custom;
            // Wrapped in AbortOnException so an exception in the key handler does not escape into
            // the control's message loop.
            m_picker.KeyDown += (s, args) => AbortOnException.CallAction(m_picker_KeyDown, s, args);
            m_picker.Value = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Utc);

            EditingStopped -= OnDateEdited;
            EditingStopped += OnDateEdited;
        }

        /// Update all activity bars to account for the change in the edit DateTimePicker.
        private void OnDateEdited(object sender, EventArgs e)
        {
            m_vm.RefreshActivityBarStyles();
        }

        /// Used when the edit is started by a user.  Whether to cancel the edit or actually start,
        /// and what control to apply to the cell.
        /// <see cref="ColumnCellEditor{DateTime}.WrappedGetEditorControl"/>
        protected override Control WrappedGetEditorControl(TreeTable table, DateTime value, bool isSelected, int row, int column)
        {
            // A new picker is made for every edit, so no custom format or ShowUpDown setting
            // carries over from an earlier edit. The EditingStopped handler stays registered
            // only once.
            MakeDatePicker();
            m_value_na = false;

            // Leave the picker's value alone for an invalid date,
            // because otherwise the DateTimePicker starts in a bad state.
            if (value != GanttChartModel.m_date_invalid_gantt)
            {
                TypedValue = value;
            }

            string use_format = table.Columns[column].Format;
            // A one-character format is a standard .NET date format specifier, which the picker's
            // custom format cannot use, so the edit format is used in its place.
            if (1 == use_format.Length)
                use_format = TimelinerFormatting.DateTimeEditFormat;

            m_picker.CustomFormat = use_format;

            // Use the up/down control when the format shows a time of day (fractions of a second, hours, minutes, seconds, am/pm or timezone)
            if (use_format.Contains("f") || use_format.Contains("F") || use_format.Contains("h") || use_format.Contains("H")
                || use_format.Contains("k") || use_format.Contains("m") || use_format.Contains("s") || use_format.Contains("t")
                || use_format.Contains("z"))
            {
                m_picker.ShowUpDown = true;
            }

            return m_picker;
        }

        // The picker's value, or the invalid date when the value has been cleared.
        protected override DateTime TypedValue
        {
            get
            {
                if (m_value_na)
                    return GanttChartModel.m_date_invalid_gantt;
                else
                    return m_picker.Value;
            }
            set
            {
                // Values equal to or outside the picker's limits are ignored, because the picker
                // rejects them. The picker then keeps its previous value.
                if (m_picker.Value != value
                  && value < DateTimePicker.MaximumDateTime
                  && value > DateTimePicker.MinimumDateTime)
                {
                    m_value_na = false;
                    m_picker.Value = value;

                    // An empty BeginAction/EndAction pair is recorded each time the value is set
                    // programmatically.
                    LcUCIP.BeginAction("timeliner_date_control_set");
                    LcUCIP.EndAction("timeliner_date_control_set");
                }
            }
        }

        protected override bool IsValid
        {
            get
            {
                DateTime backup;
                // A date is valid when the picker's text parses as a date in the current culture.
                return DateTime.TryParse(m_picker.Text, out backup);
            }
        }

        private void m_picker_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && e.Modifiers == 0)
            {
                // Delete without modifiers clears the date; the editor then reports the
                // invalid-date marker as its value.
                m_value_na = true;
                ValidateEditing();
            }

            if ((e.Control == true) && (e.KeyCode == Keys.C))
            {
                m_vm.CopyDateToClipboard(TypedValue);
            }

            if ((e.Control == true) && (e.KeyCode == Keys.V))
            {
                DateTime val;
                // Pasting the invalid-date marker is ignored, so Delete is the only way to clear a
                // date.
                if (m_vm.GetDateFromClipboard(out val) && val != GanttChartModel.m_date_invalid_gantt)
                {
                    TypedValue = val;
                }
            }
        }
    }
}
