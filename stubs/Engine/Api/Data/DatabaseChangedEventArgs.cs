// Host API stand-in: Autodesk.Pelvotor.Api.Data.DatabaseChangedEventArgs, a committed change to the
// document's database: its action and the tables it wrote.
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Data
{
    public partial class DatabaseChangedEventArgs : EventArgs
    {
        public DatabaseChangedEventArgs(DatabaseChangedAction action, ICollection<string> tables)
        {
            Action = action;
            Tables = tables;
        }

        public DatabaseChangedAction Action { get; private set; }

        public ICollection<string> Tables { get; private set; }
    }
}
