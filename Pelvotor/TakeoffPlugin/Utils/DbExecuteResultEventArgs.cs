/*
 * Event data carrying a DatabaseExecuteResult in its settable result property.
 */
using Autodesk.Pelvotor.Api.Data;
using System;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
    public class DbExecuteResultEventArgs : EventArgs {
        public DatabaseExecuteResult result { get; set; }
    }
}
