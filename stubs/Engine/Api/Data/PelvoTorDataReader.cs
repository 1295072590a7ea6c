// Host API stand-in: Autodesk.Pelvotor.Api.Data.PelvoTorDataReader, the rows a query gives, handed on to
// Mono.Data.Sqlite's reader.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace Autodesk.Pelvotor.Api.Data
{
    public class PelvoTorDataReader : DbDataReader
    {
        private readonly SqliteDataReader m_inner;

        internal PelvoTorDataReader(SqliteDataReader inner)
        {
            m_inner = inner;
        }

        public override object this[int ordinal] { get { return Real(m_inner[ordinal]); } }
        public override object this[string name] { get { return Real(m_inner[name]); } }

        // SQLite keeps a REAL as an 8-byte double; Mono.Data.Sqlite hands a column declared REAL back as a float.
        private static object Real(object value) { return value is float ? (object)(double)(float)value : value; }
        public override int Depth { get { return m_inner.Depth; } }
        public override int FieldCount { get { return m_inner.FieldCount; } }
        public override bool HasRows { get { return m_inner.HasRows; } }
        public override bool IsClosed { get { return m_inner.IsClosed; } }
        public override int RecordsAffected { get { return m_inner.RecordsAffected; } }
        public override bool GetBoolean(int ordinal) { return m_inner.GetBoolean(ordinal); }
        public override byte GetByte(int ordinal) { return m_inner.GetByte(ordinal); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return m_inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return m_inner.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return m_inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override string GetDataTypeName(int ordinal) { return m_inner.GetDataTypeName(ordinal); }
        public override DateTime GetDateTime(int ordinal) { return m_inner.GetDateTime(ordinal); }
        public override decimal GetDecimal(int ordinal) { return m_inner.GetDecimal(ordinal); }
        public override double GetDouble(int ordinal) { return m_inner.GetDouble(ordinal); }
        public override IEnumerator GetEnumerator() { return ((IEnumerable)m_inner).GetEnumerator(); }
        public override Type GetFieldType(int ordinal) { return m_inner.GetFieldType(ordinal); }
        public override float GetFloat(int ordinal) { return m_inner.GetFloat(ordinal); }
        public override Guid GetGuid(int ordinal) { return m_inner.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return m_inner.GetInt16(ordinal); }
        public override int GetInt32(int ordinal) { return m_inner.GetInt32(ordinal); }
        public override long GetInt64(int ordinal) { return m_inner.GetInt64(ordinal); }
        public override string GetName(int ordinal) { return m_inner.GetName(ordinal); }
        public override int GetOrdinal(string name) { return m_inner.GetOrdinal(name); }
        public override DataTable GetSchemaTable() { return m_inner.GetSchemaTable(); }
        public override string GetString(int ordinal) { return m_inner.GetString(ordinal); }
        public override object GetValue(int ordinal) { return Real(m_inner.GetValue(ordinal)); }
        public override int GetValues(object[] values) { return m_inner.GetValues(values); }
        public override bool IsDBNull(int ordinal) { return m_inner.IsDBNull(ordinal); }
        public override bool NextResult() { return m_inner.NextResult(); }
        public override bool Read() { return m_inner.Read(); }
        public override void Close() { m_inner.Close(); }
    }
}
