// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff (partial): whether the takeoff database
// is there and the events that tell of its loading. The stand-in's takeoff database is made when the
// document's database is first opened (Loaded and the database-loaded handlers run then, after the
// tables are made); the document stays open, so the unloading events are never raised.
using System;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public partial class DocumentTakeoff
    {
        public bool HasDatabaseInitialized
        {
            get { return Database.IsOpen; }
        }

        public event EventHandler Loaded
        {
            add { Database.Created += value; }
            remove { Database.Created -= value; }
        }

#pragma warning disable 67
        public event EventHandler Unloading;

        private event EventHandler DatabaseUnloading;
#pragma warning restore 67

        public void AddDatabaseloadedEvent(EventHandler handler) { Database.Created += handler; }

        public void RemoveDatabaseloadedEvent(EventHandler handler) { Database.Created -= handler; }

        public void AddDatabaseUnloadingEvent(EventHandler handler) { DatabaseUnloading += handler; }

        public void RemoveDatabaseUnloadingEvent(EventHandler handler) { DatabaseUnloading -= handler; }
    }
}
