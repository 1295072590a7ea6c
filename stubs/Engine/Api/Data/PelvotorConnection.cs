// Host API stand-in: Autodesk.Pelvotor.Api.Data.PelvotorConnection, a connection to the document's database
// (SQLite dialect). It hands on to Mono.Data.Sqlite; every wrapper of one document shares one open
// SQLite connection, so disposing a wrapper (the callers' `using`) leaves the database open.
using Mono.Data.Sqlite;

namespace Autodesk.Pelvotor.Api.Data
{
    public class PelvotorConnection : System.IDisposable
    {
        internal PelvotorConnection(SqliteConnection inner, DocumentDatabase database)
        {
            Inner = inner;
            Database = database;
        }

        internal SqliteConnection Inner { get; private set; }
        internal DocumentDatabase Database { get; private set; }

        public PelvotorCommand CreateCommand()
        {
            return new PelvotorCommand(null, this);
        }

        /// <summary>The connection itself, as the engine's table utilities take it.</summary>
        public PelvotorConnection InternalGetConnection()
        {
            return this;
        }

        public void Dispose()
        {
        }
    }
}
