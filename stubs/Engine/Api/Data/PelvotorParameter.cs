// Host API stand-in: Autodesk.Pelvotor.Api.Data.PelvotorParameter, a named SQL parameter, handed on to
// Mono.Data.Sqlite.
using System.Data;
using Mono.Data.Sqlite;

namespace Autodesk.Pelvotor.Api.Data
{
    public class PelvotorParameter
    {
        internal PelvotorParameter(SqliteParameter inner)
        {
            Inner = inner;
        }

        internal SqliteParameter Inner { get; private set; }

        public string ParameterName
        {
            get { return Inner.ParameterName; }
            set { Inner.ParameterName = value; }
        }

        public object Value
        {
            get { return Inner.Value; }
            set { Inner.Value = value; }
        }

        public DbType DbType
        {
            get { return Inner.DbType; }
            set { Inner.DbType = value; }
        }

        public override string ToString()
        {
            return ParameterName;
        }
    }
}
