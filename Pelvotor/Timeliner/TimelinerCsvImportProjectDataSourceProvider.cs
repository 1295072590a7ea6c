/*
 * Imports timeline tasks from a CSV file chosen by the user. CreateDataSource and UpdateDataSource
 * record the file path in the data source and fill AvailableFields from the file's first record,
 * with each column's position as its field id. ValidateSettings checks the line count and the
 * required mappings before import. ImportTasksCore then reopens the file, optionally skips the
 * header, and turns every later record into a child task of one root task, using the mapped column
 * positions. The string, date and cost helpers read those columns, and NumberOfCsvRows counts text
 * lines for validation and progress.
 */
using System;
using System.IO;
using System.Globalization;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Timeliner;

namespace Autodesk.Pelvotor.Timeliner
{
    /// <summary>
    /// The attributes register the class as a Timeliner data source provider plugin with a display
    /// name and string resource, and AddInLocation.None gives it no add-in location.
    /// </summary>
    [Plugin("TimelinerDataSource_CsvImport_NET", "Pelvotor",
        DisplayName = "Csv Import (non-localized)")]
    [Autodesk.Pelvotor.Internal.ApiImplementation.PluginLicenseAttribute("PLUGIN_LICENSE_KEY_PLACEHOLDER")]
    [Interface("TimelinerDataSourceProvider", "Pelvotor", DisplayName = "Csv Import (non-localized)")]
    [AddInPlugin(AddInLocation.None)]
    [Strings("Timeliner.CsvImport.name")]
    public sealed class TimelinerCsvImportProjectDataSourceProvider : TimelinerDataSourceProvider
    {
        /// <summary>
        /// Cultures tried in order when parsing cost cells; the leading null makes double.TryParse
        /// use the current culture first.
        /// </summary>
        private CultureInfo[] m_cost_cultures;
        /// <summary>
        /// Set to true in the constructor and never changed, so IsAvailable always reports true.
        /// </summary>
        private bool m_is_available;

        /// <summary>
        /// Values of the file's first record, kept from the last BuildAvailableFields call and
        /// turned into the field list there.
        /// </summary>
        private string[] m_field_names;

        public TimelinerCsvImportProjectDataSourceProvider()
        {
            m_is_available = true;

            m_cost_cultures = new CultureInfo[]{  // General, en-US, en-GB, fr-FR, de-DE, zh-CN
                    null, CultureInfo.CreateSpecificCulture("en-US"), CultureInfo.CreateSpecificCulture("en-GB"), CultureInfo.CreateSpecificCulture("fr-FR"), CultureInfo.CreateSpecificCulture("de-DE"), CultureInfo.CreateSpecificCulture("zh-CN") };
        }
        /// <summary>
        /// The provider holds no disposable resources; each CSV reader and stream is disposed by a
        /// using block in the method that opens it.
        /// </summary>
        protected override void DisposeManagedResources()
        {
        }

        protected override void DisposeUnmanagedResources()
        {
        }

        /// <summary>
        /// Returns null when the user cancels the file dialog; otherwise it returns a new data
        /// source bound to the chosen path and this provider's Id, with its fields read from the
        /// file.
        /// </summary>
        public override TimelinerDataSource CreateDataSource(string displayName)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Title = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("CSV_OPEN_FILE_DIALOG_TITLE");
            dialog.CheckFileExists = true;
            dialog.Multiselect = false;
            dialog.Filter = GetStringSafe("CSV_OPEN_FILE_FILTER");

            bool? dialog_top = dialog.ShowDialog();
            // ShowDialog returns a nullable bool, so only an explicit true counts as confirmation;
            // false and null both mean cancel.
            if (dialog_top.HasValue && dialog_top == true)  // OK?
            {
                var source = new TimelinerDataSource(displayName);

                // configure it as a CSV import data source
                source.ProjectIdentifier = dialog.FileName;
                source.DataSourceProviderId = Id;
                source.DataSourceProviderName = GetStringSafe("DisplayName");

                // set up the available fields
                BuildAvailableFields(source);

                return source;
            }
            else
            {
                return null;
            }
        }

        // update the data source for the new version but don't import (i.e. no UI)
        public override void UpdateDataSource(TimelinerDataSource dataSource)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Title = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("CSV_OPEN_FILE_DIALOG_TITLE");
            dialog.CheckFileExists = true;
            dialog.Multiselect = false;
            dialog.Filter = GetStringSafe("CSV_OPEN_FILE_FILTER");

            // The dialog only appears when a non-empty stored path no longer exists on disk; if
            // the user cancels, the old path is kept.
            if (!string.IsNullOrEmpty(dataSource.ProjectIdentifier) && !File.Exists(dataSource.ProjectIdentifier))  // did they move/remove the file
            {
                bool? dialog_top = dialog.ShowDialog();
                if (dialog_top.HasValue && dialog_top == true)  // OK?
                {
                    // configure it as a CSV import data source
                    dataSource.ProjectIdentifier = dialog.FileName;
                }
            }

            // Fields are rebuilt only when none are present, so an existing column mapping
            // survives the update.
            if (dataSource.AvailableFields.Count == 0)
            {
                BuildAvailableFields(dataSource);
            }
        }

        /// <summary>
        /// Reads fields until the reader stops returning OK, giving one record; eof is set whenever
        /// no field was read, so the caller treats the first empty result as the end of the file.
        /// </summary>
        private string[] ReadLine(Autodesk.Pelvotor.Api.Interop.LcUCsvReader reader, out bool eof)
        {
            List<string> row_values = new List<string>();

            string value;
            while (reader.ReadNextField(out value) == Autodesk.Pelvotor.Api.Interop.LcUCsvReaderEResult.OK)
            {
                row_values.Add(value);
            }

            eof = (row_values.Count == 0);
            return row_values.ToArray();
        }

        // Import the to-be-synchronized data
        protected override TimelinerImportTasksResult ImportTasksCore(TimelinerDataSource dataSource)
        {
            // Counts every record read, header included, so the InvalidDataException handler can
            // report where reading failed.
            int row_number = 0;

            try
            {
                Progress progress = Autodesk.Pelvotor.Api.Application.BeginProgress();

                // Rebuilds the field list from the file's current first record before any column
                // index is used.
                BuildAvailableFields(dataSource);

                // result
                var result = new TimelinerImportTasksResult();

                result.TaskTypeWasSet = false;  // meaning it takes the importer's default (based on importer's partial CanChangeTaskType enum value)

                // create the root "grouping" task
                var root_task = new TimelinerTask();
                // The root task gets the fixed root identifier, and each CSV row becomes one of
                // its direct children.
                root_task.SynchronizationId = TimelinerTask.DataSourceRootTaskIdentifier;

                using (var reader = new Autodesk.Pelvotor.Api.Interop.LcUCsvReader())
                {
                    // A file that cannot be opened is reported as a read failure rather than as an
                    // empty import.
                    if (!reader.OpenFile(dataSource.ProjectIdentifier))
                    {
                        throw new TimelinerDataSourceProviderException(TimelinerDataSourceProviderExceptionStatus.FileReadOrDecompress);
                    }

                    bool eof = true;
                    string[] row_values = null;

                    int name_index;
                    // The name mapping holds a field id, and BuildAvailableFields makes each id
                    // the column's position, so it doubles as the index into AvailableFields; for
                    // example "2" selects the third column. A non-numeric value aborts the import.
                    if (!int.TryParse(dataSource.CsvInternalTaskName, out name_index))
                    {
                        throw new TimelinerDataSourceProviderException(TimelinerDataSourceProviderExceptionStatus.FileReadOrDecompress);
                    }

                    bool displayid_index_valid;
                    int displayid_index;
                    displayid_index_valid = int.TryParse(dataSource.CsvInternalDisplayId, out displayid_index);
                    
                    // The header record is read and discarded; a file whose first record yields no
                    // fields fails as unreadable.
                    if (dataSource.CsvUseRow1AsHeader)
                    {
                        row_number++;
                        row_values = ReadLine(reader, out eof);
                        if (row_values == null || eof)
                        {
                            throw new TimelinerDataSourceProviderException(TimelinerDataSourceProviderExceptionStatus.FileReadOrDecompress);
                        }
                    }

                    // give it the same user-visible name as the data source
                    root_task.DisplayName = dataSource.DisplayName;

                    bool use_user_datetime_format = dataSource.CsvUseUserDateTimeFormat;
                    string user_datetime_format = null;
                    // With no user format, dates are parsed by Convert.ToDateTime using the
                    // current culture instead of ParseExact.
                    if (use_user_datetime_format)
                    {
                        user_datetime_format = dataSource.CsvUserDateTimeFormat;
                    }

                    // This counts text lines, header included, and is only the divisor for the
                    // progress fraction.
                    int number_of_rows = NumberOfCsvRows(dataSource);
                    int rows_read = 0;
                    var error_keys = new List<string>();

                    while (true)
                    {
                        row_number++;
                        row_values = ReadLine(reader, out eof);
                        // When the input ends, the warning holds a prefix line followed by one
                        // localized field name per date field that failed at least once; for
                        // example, planned start failing in two rows and actual end in one gives
                        // the prefix plus two lines.
                        if (eof)
                        {
                            if (error_keys.Count > 0)
                            {
                                result.ImportWarning = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("lcodptimeliner_CSV_INVALID_DATETIME_PREFIX") + "\n";
                                for (short error_cnt = 0; error_cnt < error_keys.Count; error_cnt++)
                                {
                                    result.ImportWarning = result.ImportWarning + Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe(error_keys[error_cnt]) + "\n";
                                }
                            }
                            break;
                        }

                        var task = new TimelinerTask();
                        task.DisplayName = StringValueOfTaskField(row_values, dataSource.AvailableFields[name_index]);
                        var display_id = dataSource.AvailableFields[displayid_index];
                        // When CsvInternalDisplayId is not numeric, the field becomes Undefined
                        // and the task's DisplayId ends up null.
                        if (!displayid_index_valid)
                        {
                            display_id = TimelinerDataSourceField.Undefined;
                        }
                        task.DisplayId = StringValueOfTaskField(row_values, display_id);
                        task.SimulationTaskTypeName = StringValueOfTaskField(row_values, dataSource.TaskTypeField);
                        task.SynchronizationId = StringValueOfTaskField(row_values, dataSource.TaskSynchronizationIdField);

                        // A date that fails to parse leaves that task date unset and does not stop
                        // the import; each field's key is recorded once, however many rows fail.
                        try
                        {
                            task.PlannedStartDate = DateTimeValueOfTaskField(row_values, dataSource.TaskPlannedStartField, user_datetime_format);
                        }
                        catch (System.FormatException)
                        {
                            if (!error_keys.Contains("lcodptimeliner_FIELDSEL_PLANNEDSTARTDATE"))
                            {
                                error_keys.Add("lcodptimeliner_FIELDSEL_PLANNEDSTARTDATE");
                            }
                        }
                        try
                        {
                            task.PlannedEndDate = DateTimeValueOfTaskField(row_values, dataSource.TaskPlannedEndField, user_datetime_format);
                        }
                        catch (System.FormatException)
                        {
                            if (!error_keys.Contains("lcodptimeliner_FIELDSEL_PLANNEDENDDATE"))
                            {
                                error_keys.Add("lcodptimeliner_FIELDSEL_PLANNEDENDDATE");
                            }
                        }
                        try
                        {
                            task.ActualStartDate = DateTimeValueOfTaskField(row_values, dataSource.TaskActualStartField, user_datetime_format);
                        }
                        catch (System.FormatException)
                        {
                            if (!error_keys.Contains("lcodptimeliner_FIELDSEL_ACTUALSTARTDATE"))
                            {
                                error_keys.Add("lcodptimeliner_FIELDSEL_ACTUALSTARTDATE");
                            }
                        }
                        try
                        {
                            task.ActualEndDate = DateTimeValueOfTaskField(row_values, dataSource.TaskActualEndField, user_datetime_format);
                        }
                        catch (System.FormatException)
                        {
                            if (!error_keys.Contains("lcodptimeliner_FIELDSEL_ACTUALENDDATE"))
                            {
                                error_keys.Add("lcodptimeliner_FIELDSEL_ACTUALENDDATE");
                            }
                        }

                        // Costs that no listed culture can parse become null silently, with no
                        // warning.
                        task.MaterialCost = DoubleValueOfTaskField(row_values, dataSource.TaskMaterialCostField);
                        task.LaborCost = DoubleValueOfTaskField(row_values, dataSource.TaskLaborCostField);
                        task.EquipmentCost = DoubleValueOfTaskField(row_values, dataSource.TaskEquipmentCostField);
                        task.SubcontractorCost = DoubleValueOfTaskField(row_values, dataSource.TaskSubcontractorCostField);

                        // Each of the ten user field slots is copied only when the data source
                        // maps a column to it.
                        for (int user_fld_i = 0; user_fld_i < 10; user_fld_i++)
                        {
                            TimelinerDataSourceField udef_field = dataSource.GetUserFieldByIndex(user_fld_i);
                            if (!udef_field.IsUndefined)
                            {
                                string udef_value = StringValueOfTaskField(row_values, udef_field);
                                task.SetUserFieldByIndex(user_fld_i, udef_value);
                            }
                        }

                        // add the task to the import set
                        root_task.Children.Add(task);

                        rows_read++;
                        // Cancellation is checked after each row is added; the partial result is
                        // then discarded below.
                        if (progress.IsCanceled)
                        {
                            break;
                        }
                        // The multiply by 100 and divide by 100 cancel out, so this is rows_read /
                        // number_of_rows; for example, 25 rows read out of 100 counted lines gives
                        // 0.25.
                        double progress_value = (100.0 * (((double)(rows_read)) / number_of_rows)) / 100.0;
                        progress.Update(progress_value);
                    }
                };

                // Cancellation is reported by throwing ErrorUserCancelled, so the caller gets no
                // partial task tree.
                if (progress.IsCanceled)
                {
                    root_task = null;
                    result.RootTask = null;
                    throw new TimelinerDataSourceProviderException(TimelinerDataSourceProviderExceptionStatus.ErrorUserCancelled);
                }

                // include the task root
                result.RootTask = root_task;
                // TaskTypeWasSet is true exactly when a task type column is mapped, letting the
                // importer's default apply otherwise.
                result.TaskTypeWasSet = dataSource.TaskTypeField.IsUndefined ? false : true;
                return result;
            }
            catch (System.IO.InvalidDataException ide)
            {
                string ide_str = string.Format("CSV Data Source error reading '{0}' at line {1}: {2}\n", dataSource.ProjectIdentifier, row_number, ide.Message);

                // Log it so it's available for INTERNAL usage (Not for developers)
                PelvoTor.clr.LcUError.LogWideString(ide_str);

                throw new TimelinerDataSourceProviderException(TimelinerDataSourceProviderExceptionStatus.FileReadOrDecompress, ide_str);
            }
            finally
            {
                // EndProgress runs on every exit, including cancel and error, matching the
                // BeginProgress at the top of the try.
                Autodesk.Pelvotor.Api.Application.EndProgress();
            }

        }

        // allow the provider to validate that the settings are valid
        public override TimelinerValidateSettingsResult ValidateSettings(TimelinerDataSource dataSource)
        {
            // Checks run in order: line count first, then name mapping, then synchronization id;
            // only the first failure is reported.
            var result = new TimelinerValidateSettingsResult(true);  // default is valid

            // The file needs at least one data line, e.g. with a header it
            // needs 2 or more lines, else it is treated as empty.
            int first_line = dataSource.CsvUseRow1AsHeader ? 2 : 1;
            // NumberOfCsvRows returns 0 for a missing or unreadable file, so such a file is
            // reported as empty here.
            if (NumberOfCsvRows(dataSource) < first_line)
            {
                result.DisplayCaption = GetStringSafe("CSV_VALIDATION_CAPTION");
                result.DisplayMessage = GetStringSafe("CSV_EMPTYFILE");
                result.DisplayDetails = null;
                result.Success = false;
                return result;
            }

            // ensure the "name" field is set
            if (string.IsNullOrEmpty(dataSource.CsvInternalTaskName))
            {
                result.DisplayCaption = GetStringSafe("CSV_VALIDATION_CAPTION");
                result.DisplayMessage = GetStringSafe("CSV_NAME_MUSTBE_MAPPED");
                result.Success = false;
            }
            else if (dataSource.TaskSynchronizationIdField.IsUndefined)
            {
                result.DisplayCaption = GetStringSafe("CSV_VALIDATION_CAPTION");
                result.DisplayMessage = GetStringSafe("CSV_SYNCHRONIZATION_ID_MUSTBE_MAPPED");
                result.Success = false;
            }

            return result;
        }

        public override bool IsAvailable
        {
            get
            {
                return m_is_available;
            }
        }

        #region "private helpers"

        // Build the list of available fields
        private void BuildAvailableFields(TimelinerDataSource dataSource)
        {
            // Returns early, leaving the existing fields and CsvNumberOfRows unchanged, when the
            // file has no lines or cannot be opened.
            using (var reader = new Autodesk.Pelvotor.Api.Interop.LcUCsvReader())
            {
                // count the number of rows (potentially 1 extra if contains a heading)
                int rows = NumberOfCsvRows(dataSource);
                if (rows == 0 || !reader.OpenFile(dataSource.ProjectIdentifier))
                {
                    return;
                }
                dataSource.CsvNumberOfRows = rows;

                bool eof;
                // Only the first record is read, whether or not CsvUseRow1AsHeader is set; without
                // a header, the first data row's values become the field labels.
                m_field_names = ReadLine(reader, out eof);
            }

            // Fields are replaced, not merged; each id is the column position as text, so the
            // fourth column gets id "3".
            dataSource.AvailableFields.Clear();
            for (int i = 0; i < m_field_names.Length; i++)
            {
                dataSource.AvailableFields.Add(new TimelinerDataSourceField(i.ToString(), m_field_names[i]));
            }
        }

        private string StringValueOfTaskField(string[] fieldValues, TimelinerDataSourceField field)
        {
            // Undefined fields and non-numeric ids yield null, which the callers treat as "no
            // value".
            if (field.IsUndefined)
            {
                return null;
            }

            // field ids of CSV files are 0..n
            int index;
            if (!int.TryParse(field.Id, out index))
            {
                return null;
            }

            // A row with fewer fields than the mapped column throws, so ImportTasksCore aborts and
            // reports the row count.
            if (index >= fieldValues.Length)
            {
                throw new System.IO.InvalidDataException(
                    string.Format("Failed to read field at index {0}, row only has {1} fields. Is this row corrupt and/or badly quoted?", index, fieldValues.Length));
            }

            return fieldValues[index];
        }

        private DateTime? DateTimeValueOfTaskField(string[] fieldValues,
                                                   TimelinerDataSourceField field,
                                                   string dateFormat)
        {
            // A null from the lookup means the field is unmapped, and the date stays null; an
            // empty cell in a mapped column reaches the parser and raises FormatException, which
            // the caller records as a warning.
            string value = StringValueOfTaskField(fieldValues, field);
            if (null == value)
            {
                return null;
            }
            DateTime result;
            if (!string.IsNullOrEmpty(dateFormat))
            {
                // The user's format is applied with the invariant culture, so month and day names
                // in it must be in the invariant (English) form.
                CultureInfo info = CultureInfo.InvariantCulture;
                result = DateTime.ParseExact(value, dateFormat, info);
            }
            else
            {
                result = Convert.ToDateTime(value);
            }
            return result;
        }


        private double? DoubleValueOfTaskField(string[] fieldValues, TimelinerDataSourceField field)
        {
            if (field.IsUndefined)
            {
                return null;
            }

            string value = StringValueOfTaskField(fieldValues, field);
            if (null == value)
            {
                return null;
            }

            // do a 'currency' based number parsing, using multiple globalization rules
            double resultCost = 0;
            // The first culture that accepts the value under currency number rules wins; if none
            // does, the result is null, not zero.
            foreach (var culture in m_cost_cultures)
            {
                if (double.TryParse(value, System.Globalization.NumberStyles.Currency, culture, out resultCost))
                {
                    return resultCost;
                }
            }

            return null;
        }

        /// <summary>
        /// Counts text lines, not CSV records, by reading the file to its end. The file is opened
        /// with FileShare.ReadWrite so it can be read while another process has it open for
        /// writing.
        /// </summary>
        private int NumberOfCsvRows(TimelinerDataSource dataSource)
        {
            try
            {
                using (System.IO.StreamReader fileStream = new System.IO.StreamReader(new System.IO.FileStream(dataSource.ProjectIdentifier, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    int rows = 0;
                    while (!fileStream.EndOfStream)
                    {
                        string line = fileStream.ReadLine();
                        if (null != line)
                        {
                            ++rows;
                        }
                    }

                    return rows;
                }
            }
            catch (System.IO.FileNotFoundException)
            {
                return 0;
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                return 0;
            }
            catch (System.IO.IOException)
            {
                return 0;
            }
        }

        #endregion  // private helpers
    }
}
