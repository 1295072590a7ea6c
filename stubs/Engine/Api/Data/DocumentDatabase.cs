// Host API stand-in: Autodesk.Pelvotor.Api.Data.DocumentDatabase, the document's database (Document.Database):
// an in-memory SQLite database (Mono.Data.Sqlite) the document keeps open, its transactions and the events
// that tell of them.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Autodesk.Pelvotor.Api.Data
{
    public partial class DocumentDatabase
    {
        private SqliteConnection m_connection;
        private readonly HashSet<string> m_changed_tables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        internal SqliteTransaction LiveTransaction { get; private set; }

        /// <summary>A connection to the document's database (the same database each time).</summary>
        public PelvotorConnection Value
        {
            get
            {
                if (m_connection == null)
                {
                    Interop.LcTkUtility.RegisterFunctions();
                    m_connection = new SqliteConnection("Data Source=:memory:");
                    m_connection.Open();
                    Created?.Invoke(this, EventArgs.Empty);
                }
                return new PelvotorConnection(m_connection, this);
            }
        }

        internal bool IsOpen { get { return m_connection != null; } }

        /// <summary>Raised once when the database is first opened (the takeoff tables are made then).</summary>
        internal event EventHandler Created;

        public bool ExistLiveTransaction
        {
            get { return LiveTransaction != null; }
        }

        public PelvotorTransaction BeginTransaction(DatabaseChangedAction action)
        {
            var connection = Value;
            if (LiveTransaction != null)
                throw new DatabaseException("A transaction is already open on the document's database.", 1);
            TransactionBeginning?.Invoke(this, EventArgs.Empty);
            LiveTransaction = connection.Inner.BeginTransaction();
            m_changed_tables.Clear();
            return new PelvotorTransaction(this, LiveTransaction, action);
        }

        internal void NoteChange(string sql)
        {
            if (string.IsNullOrEmpty(sql))
                return;
            foreach (Match m in Regex.Matches(sql, @"\b(?:INSERT\s+INTO|UPDATE|DELETE\s+FROM)\s+[\[""]?(\w+)", RegexOptions.IgnoreCase))
                m_changed_tables.Add(m.Groups[1].Value);
        }

        internal void EndTransaction(bool committed, DatabaseChangedAction action)
        {
            LiveTransaction = null;
            var tables = new List<string>(m_changed_tables);
            m_changed_tables.Clear();
            if (committed)
                Changed?.Invoke(this, NewChangedEventArgs(action, tables));
        }

        public event EventHandler TransactionBeginning;

        public event EventHandler<DatabaseChangedEventArgs> Changed;
    }
}
