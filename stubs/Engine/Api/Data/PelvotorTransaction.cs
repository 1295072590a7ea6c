// Host API stand-in: Autodesk.Pelvotor.Api.Data.PelvotorTransaction, a transaction on the document's
// database (Mono.Data.Sqlite). Disposed without Commit it rolls back. Committing tells the database's
// Changed watchers.
using System;
using Mono.Data.Sqlite;

namespace Autodesk.Pelvotor.Api.Data
{
    public class PelvotorTransaction : IDisposable
    {
        private readonly DocumentDatabase m_database;
        private SqliteTransaction m_inner;

        internal PelvotorTransaction(DocumentDatabase database, SqliteTransaction inner, DatabaseChangedAction action)
        {
            m_database = database;
            m_inner = inner;
            Action = action;
            Connection = database.Value;
        }

        public DatabaseChangedAction Action { get; private set; }

        public PelvotorConnection Connection { get; private set; }

        public void Commit()
        {
            if (m_inner == null)
                return;
            m_inner.Commit();
            m_inner = null;
            m_database.EndTransaction(true, Action);
        }

        public void Rollback()
        {
            if (m_inner == null)
                return;
            m_inner.Rollback();
            m_inner = null;
            m_database.EndTransaction(false, Action);
        }

        public void Dispose()
        {
            Rollback();
        }
    }
}
