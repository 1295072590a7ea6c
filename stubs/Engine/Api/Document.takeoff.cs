// Engine stand-in: Autodesk.Pelvotor.Api.Document, the document's database (SQLite, Api.Data) that the
// takeoff keeps its tables in.
namespace Autodesk.Pelvotor.Api
{
    public partial class Document
    {
        private Data.DocumentDatabase m_database;

        public Data.DocumentDatabase Database
        {
            get { return m_database ?? (m_database = new Data.DocumentDatabase()); }
        }
    }
}
