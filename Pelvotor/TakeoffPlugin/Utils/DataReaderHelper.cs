/*
 * Turns a Pelvotor SQL query into lazy enumerables. Select returns an EnumerableDataReader that
 * stores only the connection and SQL, or a caller's command, and each GetEnumerator creates a
 * DataReaderEnumerator that runs the query at that moment. Each row is exposed as a DataReaderRef
 * that wraps the shared live reader, so its values follow the enumerator as it advances rather
 * than being copied. The generic Select adds GenericDataReaderEnumerator on top, which yields the
 * first column of each row cast to T and skips rows whose first column is not a T. Disposing the
 * enumerator, as foreach does, disposes the reader and any command it created.
 */
using Autodesk.Pelvotor.Api.Data;
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils {
    /// <summary>
    /// Wraps the PelvoTorDataReader, convert the data to be queried to a IEnumerable or even a generic enumerable if ask.
    /// </summary>
    public static class DataReaderHelper {

        /// <summary>
        /// Nothing runs here. The query is executed each time the result is enumerated, once per
        /// enumeration, on a fresh command.
        /// </summary>
        public static IEnumerable<DataReaderRef> Select(PelvotorConnection connection, string sql) {
            return new EnumerableDataReader(connection, sql);
        }

        /// <summary>
        /// The caller keeps ownership of cmd: enumeration executes it, but disposal leaves it
        /// alone. Enumerating twice executes it twice.
        /// </summary>
        public static IEnumerable<DataReaderRef> Select(PelvotorCommand cmd) {
            return new EnumerableDataReader(cmd);
        }

        /// <summary>
        /// Yields only first-column values that are a T. With T as int, rows whose first values are
        /// 3, null and 7 give 3 and 7, because a null or differently typed first column is skipped,
        /// not cast.
        /// </summary>
        public static IEnumerable<T> Select<T> (PelvotorConnection connection, string sql) {
            return new GenericEnumerableDataReader<T>(new EnumerableDataReader(connection, sql));
        }

        /// <summary>
        /// This is a plain foreach, so for the lazy queries above the enumerator is disposed,
        /// closing the reader, even when action throws.
        /// </summary>
        public static void ForEach<T> (this IEnumerable<T> list, Action<T> action) {
            foreach (T element in list) { action.Invoke(element); }
        }
    }

    /// <summary>
    /// A view of whatever row the wrapped reader is on, not a snapshot. Keep the values, not the
    /// reference, if they are needed after the next MoveNext.
    /// </summary>
    public class DataReaderRef {
        PelvoTorDataReader m_reader;

        public DataReaderRef(PelvoTorDataReader reader) {
            m_reader = reader;
        }
        public object this [string field] {
            get {
                // Reading after the reader reports IsClosed throws InvalidOperationException
                // instead of reaching the reader.
                CheckReaderNotClose();
                return m_reader[field];
            }
        }
        public object this [int index] {
            get {
                CheckReaderNotClose();
                return m_reader[index];
            }
        }
        public int FiledCount {
            get { CheckReaderNotClose(); return m_reader.FieldCount; }
        }
        /// <summary>
        /// Unlike the indexers and FiledCount, the name and ordinal lookups go straight to the
        /// reader without the closed check.
        /// </summary>
        public int FindIndexByName(string name) {
            return m_reader.GetOrdinal(name);
        }
        public string FindNameByIndex(int index) {
            return m_reader.GetName(index);
        }
        private void CheckReaderNotClose() {
            if (m_reader.IsClosed) throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// A lazy IEnumerable of DataReaderRef
    /// </summary>
    class EnumerableDataReader : IEnumerable<DataReaderRef> {
        private string m_sql;
        private PelvotorConnection m_connection;
        private PelvotorCommand m_command;
        /// <summary>
        /// True when the command is built from the connection and SQL, so the enumerator both
        /// creates and disposes it.
        /// </summary>
        private bool m_own_command;

        internal EnumerableDataReader(PelvotorConnection connection, string sql) {
            m_sql = sql;
            m_connection = connection;
            m_own_command = true;
        }

        internal EnumerableDataReader(PelvotorCommand cmd) {
            m_command = cmd;
            m_own_command = false;
        }

        public IEnumerator<DataReaderRef> GetEnumerator() {
            if (m_own_command)
            {
                return new DataReaderEnumerator(m_connection, m_sql);
            }
            else { return new DataReaderEnumerator(m_command); }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        class DataReaderEnumerator : IEnumerator<DataReaderRef> {
            private PelvotorCommand m_command;
            private bool m_own_command;
            private PelvoTorDataReader m_reader;

            /// <summary>
            /// Executes the SQL in the constructor, so query errors surface from GetEnumerator, at
            /// the start of a foreach, not from Select.
            /// </summary>
            public DataReaderEnumerator(PelvotorConnection connection, string sql) {
                m_command = connection.CreateCommand();
                m_own_command = true;
                m_command.CommandText = sql;
                m_reader = m_command.ExecuteReader();
            }

            public DataReaderEnumerator(PelvotorCommand cmd) {
                m_command = cmd;
                m_own_command = false;
                m_reader = cmd.ExecuteReader();
            }

            public DataReaderRef Current {
                get {
                    // A new wrapper on each access; all of them share m_reader.
                    return new DataReaderRef(m_reader);
                }
            }

            public void Dispose() {
                if (m_reader != null) { m_reader.Dispose(); }
                // A caller-supplied command is left for its owner to dispose; only the reader is
                // disposed here.
                if (m_own_command && m_command != null) { m_command.Dispose(); }
            }

            object System.Collections.IEnumerator.Current {
                get {
                    return Current;
                }
            }

            public bool MoveNext() {
                return (m_reader.Read()) ? true : false;
            }

            public void Reset() {
                if (m_reader != null) { m_reader.Dispose(); }
                // Reset restarts by re-executing the same command, so the query runs again against
                // current data.
                if (m_command != null) { m_reader = m_command.ExecuteReader(); }
            }
        }
    }

    class GenericEnumerableDataReader<T> : IEnumerable<T> {
        private EnumerableDataReader m_enumerableDataReader;

        public GenericEnumerableDataReader(EnumerableDataReader enumerableDataReader) {
            m_enumerableDataReader = enumerableDataReader;
        }

        public IEnumerator<T> GetEnumerator() {
            return new GenericDataReaderEnumerator<T>(m_enumerableDataReader);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

    }

    /// <summary>
    /// Wraps the row enumerator. m_current stays null until a matching row is found, and becomes
    /// null again once the rows run out.
    /// </summary>
    class GenericDataReaderEnumerator<T> : IEnumerator<T> {
        private IEnumerator<DataReaderRef> m_reader_enumerator;
        private DataReaderRef m_current = null;

        public GenericDataReaderEnumerator(EnumerableDataReader enumerableDataReader) {
            m_reader_enumerator = enumerableDataReader.GetEnumerator();
            m_current = null;
        }

        public T Current {
            get {
                // Before the first MoveNext, or after it returns false, Current throws.
                if (m_current == null) { throw new InvalidOperationException(); }
                return (T)m_current[0];
            }
        }

        public void Dispose() {
            // Disposal passes down to the row enumerator, which disposes the reader and any
            // command it owns.
            IDisposable enumerator = m_reader_enumerator as IDisposable;
            if (enumerator != null) enumerator.Dispose();
        }

        object System.Collections.IEnumerator.Current {
            get {
                return Current;
            }
        }

        /// <summary>
        /// Keeps reading rows until one's first column is a T, so one call can consume several
        /// rows. Returning false leaves m_current null.
        /// </summary>
        public bool MoveNext() {
            do
            {
                m_current = null;
                if (!m_reader_enumerator.MoveNext()) { return false; }
                else { m_current = m_reader_enumerator.Current; }
            } while (!(m_current[0] is T));
            return true;
        }

        public void Reset() {
            m_reader_enumerator.Reset();
        }
    }

}
