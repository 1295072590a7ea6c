// Engine stand-in: the ODBC connection builders of the DataTools read-link dialog
// (Autodesk.Pelvotor.Roamer.Interop.DataTools, partial). They open the ODBC driver's own connection
// dialog (or, for AutoPlant, ask for a project folder) in the engine; there is no ODBC here, so no new
// connection string comes back and the dialog keeps the one it has.
using System;

namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class DataTools
    {
        public string UpdateConnectionAutoPlant(string connection_string, Func<string, string> browse_folder)
        {
            return null;
        }

        public string UpdateConnectionNonAutoPlant(int driver_index)
        {
            return null;
        }
    }
}
