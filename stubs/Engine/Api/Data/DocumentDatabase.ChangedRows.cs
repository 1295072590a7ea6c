// Host API stand-in: Autodesk.Pelvotor.Api.Data.DocumentDatabase (partial): the rows a committed transaction
// wrote (SQLite's update hook), handed to the Changed watchers as the event's Changes. A change that wrote
// rows is told as a Setup change, the action under which the takeoff's watchers read rows.
using System.Collections.Generic;
using Mono.Data.Sqlite;

namespace Autodesk.Pelvotor.Api.Data
{
    public partial class DocumentDatabase
    {
        private readonly List<DatabaseChange> m_changed_rows = new List<DatabaseChange>();

        public DocumentDatabase()
        {
            Created += (s, e) => m_connection.Update += OnRowWritten;
            TransactionBeginning += (s, e) => m_changed_rows.Clear();
        }

        private void OnRowWritten(object sender, UpdateEventArgs e)
        {
            if (LiveTransaction == null)
                return;
            var type = e.Event == UpdateEventType.Insert ? DatabaseChangeTypes.InsertedRow
                : e.Event == UpdateEventType.Delete ? DatabaseChangeTypes.DeletedRow : DatabaseChangeTypes.UpdatedRow;
            m_changed_rows.Add(new DatabaseChange(e.Table, e.RowId, type));
        }

        private DatabaseChangedEventArgs NewChangedEventArgs(DatabaseChangedAction action, ICollection<string> tables)
        {
            var args = new DatabaseChangedEventArgs(m_changed_rows.Count > 0 ? DatabaseChangedAction.Setup : action, tables);
            foreach (var row in m_changed_rows)
                args.Changes.Add(row);
            m_changed_rows.Clear();
            return args;
        }
    }
}
