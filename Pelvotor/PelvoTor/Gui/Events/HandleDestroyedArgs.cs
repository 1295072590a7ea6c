/*
 * Event arguments with no data; only the event itself carries meaning.
 */
namespace PelvoTor.Gui.Events
{
    using System;

    public class HandleDestroyedArgs : EventArgs
    {
        public HandleDestroyedArgs()
        {
        }
    }
}
