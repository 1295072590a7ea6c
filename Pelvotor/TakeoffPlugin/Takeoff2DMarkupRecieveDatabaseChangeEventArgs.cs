/*
 * Reports a database change as the kind of action plus whether any markup was affected. Both
 * values are fixed at construction, so every handler sees the same values.
 */
using System;
using Autodesk.Pelvotor.Api.Data;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    public class Takeoff2DMarkupRecieveDatabaseChangeEventArgs: EventArgs
    {
        public Takeoff2DMarkupRecieveDatabaseChangeEventArgs(DatabaseActionType actionType, bool markupAffected)
        {
            ActionType = actionType;
            MarkupAffected = markupAffected;
        }
    
        public DatabaseActionType ActionType { get; private set; }
        public bool MarkupAffected { get; private set; }
    }
}
