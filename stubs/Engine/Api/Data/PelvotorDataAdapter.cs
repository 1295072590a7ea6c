// Host API stand-in: Autodesk.Pelvotor.Api.Data.PelvotorDataAdapter, fills DataTables from a query on the
// document's database, handed on to Mono.Data.Sqlite's adapter.
using System.Data;
using Mono.Data.Sqlite;

namespace Autodesk.Pelvotor.Api.Data
{
    public class PelvotorDataAdapter : System.IDisposable
    {
        public PelvotorDataAdapter(PelvotorCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public PelvotorCommand SelectCommand { get; set; }

        public int Fill(DataTable table)
        {
            using (var adapter = new SqliteDataAdapter(SelectCommand.Inner))
                return adapter.Fill(table);
        }

        public int Fill(DataSet dataSet)
        {
            using (var adapter = new SqliteDataAdapter(SelectCommand.Inner))
                return adapter.Fill(dataSet);
        }

        public void Dispose()
        {
        }
    }
}
