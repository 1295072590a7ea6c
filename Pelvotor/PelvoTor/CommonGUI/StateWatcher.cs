/*
 * Turns the state-watcher callbacks into a single .NET event. NotifyElement and Notify both raise
 * OnNotify, passing this watcher as the sender. Notify covers parts of the state rather than one
 * element, so it passes a null element. GlobalState returns the application's first edit document
 * as the state.
 */
using PelvoTor.clr;

namespace PelvoTor.CommonGUI
{

public class StateWatcher : LcOpSwigStateWatcher
{
    public delegate void NotifyEvent(
        LcOpElementClass el_data,
        LcOpPluginEnum.Part undo_flags,
        LcOpState.Access access,
        StateWatcher from
        );

    public event NotifyEvent OnNotify;

    public StateWatcher()
    {
    }

    public override void NotifyElement( LcOpElementClass elData, LcOpPluginEnum.Part undoFlags, LcOpState.Access access )
    {
        if( OnNotify!=null )
            OnNotify( elData, undoFlags, access, this );
    }
    public override void Notify( LcOpPluginEnum.Part parts, LcOpState.Access access)
    {
        if( OnNotify!=null )
            OnNotify( null, parts, access, this );
    }

    static public LcOpState GlobalState
    {
        get
        {
            LcOwApplication app = LcOwApplication.Application();
            // Index 0 is taken directly, so this expects at least one edit document to be open.
            LcOwDocument doc = app.EditDocuments().ItemAt(0);
            return doc;
        }
    }
}

}
