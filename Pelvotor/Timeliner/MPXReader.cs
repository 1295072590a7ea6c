using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;

namespace Autodesk.Pelvotor.Timeliner
{
    internal enum MPXReaderStatus
    {
        OK,
        FileNotFound,
        OpenError,
        ReadError,
        NotMpxError,
    }

    internal enum MPXRecordId : int
    {
        Undefined = 0,
        DateFormat = 12,
        TextTaskDefinitions = 60,
        NumericTaskDefinitions = 61,
        Task = 70,
        Notes = 71,
    }

    internal enum MPXFieldId : int
    {
        Undefined = 0,
        Name = 1,
        Start = 50,
        Finish = 51,
        EarlyStart = 52,
        EarlyFinish = 53,
        LateStart = 54,
        LateFinish = 55,
        ActualStart = 58,
        ActualFinish = 59,
        Milestone = 81,
        Id = 90,
        UniqueId = 98,
    }

    internal class MPXTask
    {
        public string[] Fields { get; set; }
        public string Comments { get; set; }
    }

    internal class MPXReader
    {
        private MPXReaderStatus m_status;
        private bool m_has_milestone = false;

        private string[] m_field_names = new string[] { };
        private int[] m_field_ids = new int[] { };

        private List<MPXTask> m_tasks = new List<MPXTask>();
        private int m_task_index = -1;

        /// <summary>
        /// Defaults used when no date format record (12) is present: day/month order, 24-hour
        /// clock, "/" and ":" separators.
        /// </summary>
        private int m_date_order = 1;
        private int m_time_format = 1;
        private String m_date_separator = "/";
        private String m_time_separator = ":";
        private String m_am_text = "AM";
        private String m_pm_text = "PM";

        public MPXReader(string fileName, bool schemaOnly)
        {
            m_status = Open(fileName, schemaOnly);
        }

        /// <summary>
        /// Field positions count from 1 because position 0 holds the record type. Position 3 is not
        /// read, and blank separators or AM/PM texts keep their defaults.
        /// </summary>
        public void SetDateFormat(string[] record)
        {
            for (int i = 1; i < record.Length; i++)
            {
                switch (i)
                {
                    case 1:
                        if (!int.TryParse(record[i], out m_date_order))
                        {
                            m_date_order = 1; // d/m/yy
                        }
                        break;
                    case 2:
                        if (!int.TryParse(record[i], out m_time_format))
                        {
                            m_time_format = 1; // 24 hour
                        }
                        break;
                    case 4:
                        if (record[i].Trim().Length > 0)
                        {
                            m_date_separator = record[i];
                        }
                        break;
                    case 5:
                        if (record[i].Trim().Length > 0)
                        {
                            m_time_separator = record[i];
                        }
                        break;
                    case 6:
                        if (record[i].Trim().Length > 0)
                        {
                            m_am_text = record[i];
                        }
                        break;
                    case 7:
                        if (record[i].Trim().Length > 0)
                        {
                            m_pm_text = record[i];
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        public void SetTextMap(string[] record)
        {
            if (record.Length > 1)
            {
                m_field_names = new string[record.Length - 1];
                System.Array.Copy(record, 1, m_field_names, 0, m_field_names.Length);
            }
        }

        public void SetNumericMap(string[] record)
        {
            if (record.Length > 1)
            {
                m_field_ids = new int[record.Length - 1];
                // Position 0 is converted together with the rest and then dropped by the copy. A
                // non-numeric entry makes Convert throw.
                System.Array.Copy(record.ToList().ConvertAll(o => Convert.ToInt32(o)).ToArray(), 1, m_field_ids, 0, m_field_ids.Length);
                m_has_milestone = m_field_ids.Contains((int)MPXFieldId.Milestone);
            }
        }

        public string[] FieldNames
        {
            get { return m_field_names; }
        }

        public int[] FieldIds
        {
            get { return m_field_ids; }
        }

        private MPXReaderStatus Open(string fileName, bool schemaOnly)
        {
            MPXReaderStatus retCode = MPXReaderStatus.OK;
            string[] record;
            bool eof = false;

            using (LcUCsvReader reader = new LcUCsvReader())
            {
                if (reader.OpenFile(fileName))
                {
                    record = ReadLine(reader, out eof);
                    // The first record must begin with "mpx" (case is ignored). An empty file
                    // gives NotMpxError.
                    if (eof || !record[0].ToLower().StartsWith("mpx"))
                    {
                        retCode = MPXReaderStatus.NotMpxError;
                    }
                    else
                    {
                        // The fourth field of the header names the code page. Only "ANSI" switches
                        // to 1252, and any other value leaves the reader's default.
                        if (record.Length >= 4 && record[3] == "ANSI")
                        {
                            reader.SetCodepage(1252);
                        }

                        while (!eof)
                        {
                            record = ReadLine(reader, out eof);
                            // A record read together with the end of file is dropped, as are
                            // records with only a type and no data.
                            if (record.Length > 1 && !eof)
                            {
                                MPXRecordId recId = MPXRecordId.Undefined;
                                // Unknown or non-numeric record types parse to Undefined and are
                                // ignored.
                                Enum.TryParse(record[0], out recId);
                                switch (recId)
                                {
                                    case MPXRecordId.DateFormat:
                                        SetDateFormat(record);
                                        break;
                                    case MPXRecordId.TextTaskDefinitions:
                                        SetTextMap(record);
                                        break;
                                    case MPXRecordId.NumericTaskDefinitions:
                                        SetNumericMap(record);
                                        break;
                                    case MPXRecordId.Task:
                                        if (schemaOnly)
                                        {
                                            // Setting eof stops the loop at the first task, after
                                            // all definition records before it have been read.
                                            eof = true;
                                        }
                                        else
                                        {
                                            AddTask(record);
                                        }
                                        break;
                                    case MPXRecordId.Notes:
                                        SetComments(record);
                                        break;
                                }
                            }
                        }
                    }

                    reader.CloseFile();
                }
                else
                {
                    retCode = MPXReaderStatus.OpenError;
                }
            }

            return retCode;
        }

        /// <summary>
        /// Fields are collected until the reader returns something other than OK. Only EOF is
        /// reported; any other result just ends the record.
        /// </summary>
        string[] ReadLine(LcUCsvReader reader, out bool eof)
        {
            var fields = new List<string>();
            String value;
            LcUCsvReaderEResult result;
            do
            {
                result = reader.ReadNextField(out value);
                if (result == LcUCsvReaderEResult.OK)
                {
                    fields.Add(value);
                }
            } while (result == LcUCsvReaderEResult.OK);

            eof = LcUCsvReaderEResult.EOF == result;
            return fields.ToArray();
        }

        /// <summary>
        /// The record type is removed, so a task's field positions match the positions in
        /// m_field_ids and m_field_names.
        /// </summary>
        private void AddTask(string[] record)
        {
            if (record.Length > 1)
            {
                string[] fields = new string[record.Length - 1];
                Array.Copy(record, 1, fields, 0, fields.Length);
                m_tasks.Add(new MPXTask { Fields = fields });
            }
        }

        private void SetComments(string[] record)
        {
            // A notes record attaches to the most recent task. The 0x7F character in the file
            // stands for a line break.
            m_tasks.Last().Comments = record[1].Replace('\u007F', '\n');
        }

        public void SetFieldNamesFromPlugin(Plugin plugin)
        {
            // This replaces any existing names, so there is one name per numeric ID, for example
            // ID 1 looks up "MPX_FIELD_001".
            m_field_names = new string[m_field_ids.Length];
            for (int i = 0; i < m_field_ids.Length; i++)
            {
                m_field_names[i] = plugin.GetStringSafe(
                  String.Format("MPX_FIELD_{0:000}", m_field_ids[i]));
            }
        }

        public bool MoveFirst()
        {
            m_task_index = 0;
            return m_tasks.Count > 0;
        }

        /// <summary>
        /// The index can move one step past the last task, which is the position EOF checks for.
        /// </summary>
        public bool MoveNext()
        {
            if (m_task_index < m_tasks.Count)
            {
                m_task_index++;
                return true;
            }
            return false;
        }

        public bool EOF
        {
            get { return m_task_index >= m_tasks.Count; }
        }

        public int TaskCount
        {
            get { return m_tasks.Count; }
        }

        public string GetString(int index)
        {
            return m_tasks[m_task_index].Fields[index];
        }

        public DateTime? GetDateTime(int index, DateTime defaultTime)
        {
            return DateParse(m_tasks[m_task_index].Fields[index], defaultTime);
        }

        public double? GetDouble(int index)
        {
            double val;
            if (double.TryParse(m_tasks[m_task_index].Fields[index], out val))
            {
                return val;
            }
            return null;
        }

        public string GetComments()
        {
            return m_tasks[m_task_index].Comments;
        }

        private DateTime? DateParse(string value, DateTime defaultTime)
        {
            DateTime? dt = null;

            // Leading text before the first digit is skipped, and a value with no digits gives
            // null.
            int dateChar = value.IndexOfAny("0123456789".ToCharArray());
            if (dateChar >= 0)
            {
                String[] seps = new String[] { m_date_separator, m_time_separator,
        m_am_text, m_pm_text, " " };
                String[] parts = value.Substring(dateChar).Split(
                  seps, StringSplitOptions.RemoveEmptyEntries);
                int m = 0;
                int d = 0;
                int y = 0;
                int numParts = parts.Length;
                /* If there are less than 3 parts to the date then
                we don't have a complete date so do not attempt to
                parse it, instead just return a null DateTime. */
                if (numParts >= 3)
                {
                    switch (m_date_order)
                    {
                        case 0: // m/d/yyyy
                            Int32.TryParse(parts[0], out m);
                            Int32.TryParse(parts[1], out d);
                            Int32.TryParse(parts[2], out y);
                            break;
                        case 1: // d/m/yyyy
                            Int32.TryParse(parts[0], out d);
                            Int32.TryParse(parts[1], out m);
                            Int32.TryParse(parts[2], out y);
                            break;
                        case 2: // yyyy/m/d
                            Int32.TryParse(parts[0], out y);
                            Int32.TryParse(parts[1], out m);
                            Int32.TryParse(parts[2], out d);
                            break;
                    }

                    // Two-digit years are widened with a window at 40, so 39 becomes 2039 and 40
                    // becomes 1940. Four-digit years pass through unchanged.
                    if (y < 40)
                    {
                        y += 2000; // year 00-39 is 2000-2039
                    }
                    else if (y < 100)
                    {
                        y += 1900; // year 40-99 is 1940-1999
                    }

                    /* If there are less than 4 parts to the date then we don't have
                    a time so use the defaults for hours, minutes & seconds */
                    int h = defaultTime.Hour;
                    int n = defaultTime.Minute;
                    int s = defaultTime.Second;
                    if (numParts > 3)
                    {
                        Int32.TryParse(parts[3], out h);
                        // This applies only with the 12-hour format. For example "5:30 PM" gives
                        // 17:30. 12 PM stays 12, and 12 AM is not moved back to 0.
                        if (m_time_format == 0 && h < 12 && value.Contains(m_pm_text)) // 12 hour clock
                        {
                            h += 12;
                        }
                    }
                    if (numParts > 4)
                    {
                        Int32.TryParse(parts[4], out n);
                    }
                    if (numParts > 5)
                    {
                        Int32.TryParse(parts[5], out s);
                    }

                    // Parts that fail to parse stay 0. A month or day of 0, or a value out of
                    // range, makes this constructor throw.
                    dt = new DateTime(y, m, d, h, n, s);
                }
            }
            return dt;
        }

        public bool IsFieldPresent(MPXFieldId fieldId)
        {
            return m_field_ids.Contains((int)fieldId);
        }

        public bool IsFieldPresent(String fieldName)
        {
            return m_field_names.Contains(fieldName);
        }

        public int? GetFieldIdFromName(String name)
        {
            int? id = null;
            for (int i = 0; i < m_field_names.Length; i++)
            {
                if (m_field_names[i] == name)
                {
                    id = m_field_ids[i];
                    break;
                }
            }
            return id;
        }

        public int IndexOf(String fieldName)
        {
            int index = -1;
            for (int i = 0; i < m_field_names.Length; i++)
            {
                if (m_field_names[i] == fieldName)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// The loop is bounded by the name count, but it indexes the ID array, so both arrays must
        /// be the same length.
        /// </summary>
        public int IndexOf(MPXFieldId fieldId)
        {
            int index = -1;
            for (int i = 0; i < m_field_names.Length; i++)
            {
                if (m_field_ids[i] == (int)fieldId)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        public MPXReaderStatus Status
        {
            get { return m_status; }
        }

        public bool HasFieldNames
        {
            get { return m_field_names.Length > 0; }
        }

        public bool HasMilestone
        {
            get { return m_has_milestone; }
        }
    }
}
