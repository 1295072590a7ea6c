using System;
using System.Windows;

namespace Autodesk.Pelvotor.Gui.Common.WEM
{
    /// <summary>
    /// Weak event manager for one event of SourceOfEventType: a derived manager (ManagerType, one
    /// shared instance) says how to hook and unhook the event; listeners are held weakly, so a
    /// listener can be collected while its source lives on.
    /// </summary>
    public abstract class GenericWeakEventManager<ManagerType, SourceOfEventType, EventArgsType> :
        WeakEventManager, IGenericWeakEventManager<SourceOfEventType>
        where ManagerType : GenericWeakEventManager<ManagerType, SourceOfEventType, EventArgsType>
        where EventArgsType : EventArgs
    {
        public void ConnectSourceToListener(SourceOfEventType source, IWeakEventListener listener)
        {
            ProtectedAddListener(source, listener);
        }

        public void DisconnectSourceFromListener(SourceOfEventType source, IWeakEventListener listener)
        {
            ProtectedRemoveListener(source, listener);
        }

        /// <summary>Adds WeakEventHandler to the source's event.</summary>
        protected abstract void HookEventToWeakHandler(SourceOfEventType source);

        /// <summary>Removes WeakEventHandler from the source's event.</summary>
        protected abstract void UnhookEventFromWeakHandler(SourceOfEventType source);

        /// <summary>The handler hooked to the source's event: passes the event on to the listeners.</summary>
        protected void WeakEventHandler(object sender, EventArgsType e)
        {
            DeliverEvent(sender, e);
        }

        protected override void StartListening(object source)
        {
            HookEventToWeakHandler((SourceOfEventType)source);
        }

        protected override void StopListening(object source)
        {
            UnhookEventFromWeakHandler((SourceOfEventType)source);
        }
    }
}
