// Host API stand-in: Autodesk.Pelvotor.Api.Data.DatabaseChangedEventArgs (partial): the action (None for a
// plain edit, as the stand-in's transactions are) and the rows the change wrote (the stand-in tells of the
// tables only, so none).
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Data
{
    public partial class DatabaseChangedEventArgs
    {
        public DatabaseActionType ActionType { get; set; }

        public IList<DatabaseChange> Changes { get; } = new List<DatabaseChange>();
    }
}
