// Host API stand-in: Autodesk.Pelvotor.Api.Data.PelvotorCommand, an SQL command on the document's
// database, handed on to Mono.Data.Sqlite.
using System.Data;
using Mono.Data.Sqlite;

namespace Autodesk.Pelvotor.Api.Data
{
    public partial class PelvotorCommand : System.IDisposable
    {
        private readonly SqliteCommand m_inner;

        public PelvotorCommand(PelvotorConnection connection)
            : this(null, connection)
        {
        }

        public PelvotorCommand(string commandText, PelvotorConnection connection)
        {
            Connection = connection;
            m_inner = connection.Inner.CreateCommand();
            m_inner.Transaction = connection.Database.LiveTransaction;
            CommandText = commandText;
            Parameters = new PelvotorParameterCollection(m_inner);
        }

        public PelvotorConnection Connection { get; private set; }

        public string CommandText
        {
            get { return m_inner.CommandText; }
            set { m_inner.CommandText = value; }
        }

        public PelvotorParameterCollection Parameters { get; private set; }

        public PelvotorParameter CreateParameter()
        {
            return new PelvotorParameter(m_inner.CreateParameter());
        }

        private SqliteCommand Ready()
        {
            m_inner.Transaction = Connection.Database.LiveTransaction;
            return m_inner;
        }

        public PelvoTorDataReader ExecuteReader()
        {
            return new PelvoTorDataReader(Ready().ExecuteReader());
        }

        public int ExecuteNonQuery()
        {
            int rows = Ready().ExecuteNonQuery();
            Connection.Database.NoteChange(m_inner.CommandText);
            return rows;
        }

        public object ExecuteScalar()
        {
            return Ready().ExecuteScalar();
        }

        internal SqliteCommand Inner { get { return Ready(); } }

        public void Dispose()
        {
            m_inner.Dispose();
        }
    }

    public class PelvotorParameterCollection
    {
        private readonly SqliteCommand m_command;

        internal PelvotorParameterCollection(SqliteCommand command)
        {
            m_command = command;
        }

        public int Count { get { return m_command.Parameters.Count; } }

        public int Add(PelvotorParameter parameter)
        {
            return m_command.Parameters.Add(parameter.Inner);
        }

        public void Clear()
        {
            m_command.Parameters.Clear();
        }
    }
}
