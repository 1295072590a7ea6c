// Engine stand-in: Autodesk.Pelvotor.Api.Timeliner.TimelinerDataSource, a link from the document's
// TimeLiner to an outside schedule (a file or project of a provider): the provider, the project, the
// fields the source offers and which of them map to which task field, and the CSV importer's settings.
using System.Collections.ObjectModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{
    public class TimelinerDataSource : SavedItem
    {
        internal sealed class Data
        {
            public string ProjectIdentifier;
            public string ProviderId;
            public string ProviderName;
            public Collection<TimelinerDataSourceField> AvailableFields = new Collection<TimelinerDataSourceField>();
            public TimelinerDataSourceField SynchronizationId = TimelinerDataSourceField.Undefined;
            public TimelinerDataSourceField TaskType = TimelinerDataSourceField.Undefined;
            public TimelinerDataSourceField PlannedStart = TimelinerDataSourceField.Undefined;
            public TimelinerDataSourceField PlannedEnd = TimelinerDataSourceField.Undefined;
            public TimelinerDataSourceField ActualStart = TimelinerDataSourceField.Undefined;
            public TimelinerDataSourceField ActualEnd = TimelinerDataSourceField.Undefined;
            public TimelinerDataSourceField MaterialCost = TimelinerDataSourceField.Undefined;
            public TimelinerDataSourceField LaborCost = TimelinerDataSourceField.Undefined;
            public TimelinerDataSourceField EquipmentCost = TimelinerDataSourceField.Undefined;
            public TimelinerDataSourceField SubcontractorCost = TimelinerDataSourceField.Undefined;
            public TimelinerDataSourceField[] User = new TimelinerDataSourceField[10];
            public string CsvInternalTaskName;
            public string CsvInternalDisplayId;
            public bool CsvUseRow1AsHeader;
            public bool CsvUseUserDateTimeFormat;
            public string CsvUserDateTimeFormat;
            public int CsvNumberOfRows;

            public Data()
            {
                for (int i = 0; i < User.Length; i++)
                    User[i] = TimelinerDataSourceField.Undefined;
            }

            public Data Copy()
            {
                var copy = (Data)MemberwiseClone();
                copy.AvailableFields = new Collection<TimelinerDataSourceField>();
                foreach (var field in AvailableFields)
                    copy.AvailableFields.Add(field);
                copy.User = (TimelinerDataSourceField[])User.Clone();
                return copy;
            }
        }

        protected TimelinerDataSource(ref NativeHandleInit init) : base(ref init) { }

        private TimelinerDataSource(NativeHandleInit init) : base(ref init) { }

        public TimelinerDataSource(string displayName) : this(NewBlock(typeof(TimelinerDataSource)))
        {
            DisplayName = displayName;
        }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new TimelinerDataSource(ref reserved);
        }

        internal Data Values { get { return TimelinerStates.Of<Data>(m_handle); } }

        /// <summary>What the provider opens: a file path, a project id.</summary>
        public string ProjectIdentifier { get { return Values.ProjectIdentifier; } set { Values.ProjectIdentifier = value; } }
        public string DataSourceProviderId { get { return Values.ProviderId; } set { Values.ProviderId = value; } }
        public string DataSourceProviderName { get { return Values.ProviderName; } set { Values.ProviderName = value; } }

        /// <summary>The fields the source offers, for the user to map.</summary>
        public Collection<TimelinerDataSourceField> AvailableFields { get { return Values.AvailableFields; } }

        public TimelinerDataSourceField TaskSynchronizationIdField { get { return Values.SynchronizationId; } set { Values.SynchronizationId = value ?? TimelinerDataSourceField.Undefined; } }
        public TimelinerDataSourceField TaskTypeField { get { return Values.TaskType; } set { Values.TaskType = value ?? TimelinerDataSourceField.Undefined; } }
        public TimelinerDataSourceField TaskPlannedStartField { get { return Values.PlannedStart; } set { Values.PlannedStart = value ?? TimelinerDataSourceField.Undefined; } }
        public TimelinerDataSourceField TaskPlannedEndField { get { return Values.PlannedEnd; } set { Values.PlannedEnd = value ?? TimelinerDataSourceField.Undefined; } }
        public TimelinerDataSourceField TaskActualStartField { get { return Values.ActualStart; } set { Values.ActualStart = value ?? TimelinerDataSourceField.Undefined; } }
        public TimelinerDataSourceField TaskActualEndField { get { return Values.ActualEnd; } set { Values.ActualEnd = value ?? TimelinerDataSourceField.Undefined; } }
        public TimelinerDataSourceField TaskMaterialCostField { get { return Values.MaterialCost; } set { Values.MaterialCost = value ?? TimelinerDataSourceField.Undefined; } }
        public TimelinerDataSourceField TaskLaborCostField { get { return Values.LaborCost; } set { Values.LaborCost = value ?? TimelinerDataSourceField.Undefined; } }
        public TimelinerDataSourceField TaskEquipmentCostField { get { return Values.EquipmentCost; } set { Values.EquipmentCost = value ?? TimelinerDataSourceField.Undefined; } }
        public TimelinerDataSourceField TaskSubcontractorCostField { get { return Values.SubcontractorCost; } set { Values.SubcontractorCost = value ?? TimelinerDataSourceField.Undefined; } }

        /// <summary>The field mapped to user field 0 to 9 (User1 to User10).</summary>
        public TimelinerDataSourceField GetUserFieldByIndex(int index)
        {
            return Values.User[index];
        }

        public void SetUserFieldByIndex(int index, TimelinerDataSourceField field)
        {
            Values.User[index] = field ?? TimelinerDataSourceField.Undefined;
        }

        /// <summary>CSV import: the index (in AvailableFields, as text) of the column holding the task name.</summary>
        public string CsvInternalTaskName { get { return Values.CsvInternalTaskName; } set { Values.CsvInternalTaskName = value; } }
        /// <summary>CSV import: the index (in AvailableFields, as text) of the column holding the display id.</summary>
        public string CsvInternalDisplayId { get { return Values.CsvInternalDisplayId; } set { Values.CsvInternalDisplayId = value; } }
        public bool CsvUseRow1AsHeader { get { return Values.CsvUseRow1AsHeader; } set { Values.CsvUseRow1AsHeader = value; } }
        public bool CsvUseUserDateTimeFormat { get { return Values.CsvUseUserDateTimeFormat; } set { Values.CsvUseUserDateTimeFormat = value; } }
        public string CsvUserDateTimeFormat { get { return Values.CsvUserDateTimeFormat; } set { Values.CsvUserDateTimeFormat = value; } }
        public int CsvNumberOfRows { get { return Values.CsvNumberOfRows; } set { Values.CsvNumberOfRows = value; } }

        public new TimelinerDataSource CreateCopy()
        {
            var copy = (TimelinerDataSource)base.CreateCopy();
            TimelinerStates.Set(copy.m_handle, Values.Copy());
            return copy;
        }
    }
}
