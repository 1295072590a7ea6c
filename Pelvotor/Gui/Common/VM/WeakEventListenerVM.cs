/*
 * Gives view models a base that receives events through WPF weak event managers by implementing
 * IWeakEventListener. Every protected connect and disconnect call, and every delivered event, is
 * forwarded to one WeakEventListenerImpl made in the constructor and bound to this view model.
 * Connections come in three shapes: a source through a manager straight to a handler, or two
 * separate halves, a source to a manager and a manager type to a handler. Each shape has a
 * matching disconnect.
 */
using Autodesk.Pelvotor.Gui.Common.WEM;

namespace Autodesk.Pelvotor.Gui.Common.VM
{
    public abstract class WeakEventListenerVM : BaseVM, System.Windows.IWeakEventListener
    {
        protected WeakEventListenerVM() : base("WeakEventListenerVM")
        {
            // Created once and readonly, so every connection this view model makes goes through
            // the same object.
            m_weak_listener = new WeakEventListenerImpl(this);
        }

        protected void ConnectWeakEventSourceToHandler<SourceOfEventType, EventArgsType, WEMType>(SourceOfEventType
                source, WEMType manager, System.Action<object, EventArgsType> handler)
            where EventArgsType : System.EventArgs
            where WEMType : IGenericWeakEventManager<SourceOfEventType>
        {
            m_weak_listener.ImplConnectWeakEventSourceToHandler<SourceOfEventType, EventArgsType, WEMType>(source,
                manager, handler);
        }

        protected void ConnectWeakEventSourceToWEM<SourceOfEventType, WEMType>(SourceOfEventType source, WEMType manager)
            where WEMType : IGenericWeakEventManager<SourceOfEventType>
        {
            m_weak_listener.ImplConnectWeakEventSourceToWEM(source, manager);
        }

        protected void ConnectWEMToHandler<EventArgsType>(System.Type manager_type, System.Action<object, EventArgsType> handler) where EventArgsType : System.EventArgs
        {
            m_weak_listener.ImplConnectWEMToHandler(manager_type, handler);
        }

        protected void DisconnectWeakEventSourceFromHandler<SourceOfEventType, WEMType>(SourceOfEventType source,
            WEMType manager) where WEMType : IGenericWeakEventManager<SourceOfEventType>
        {
            m_weak_listener.ImplDisconnectWeakEventSourceFromHandler<SourceOfEventType, WEMType>(source, manager);
        }

        protected void DisconnectWeakEventSourceFromWEM<SourceOfEventType, WEMType>(SourceOfEventType source, WEMType manager)
            where WEMType : IGenericWeakEventManager<SourceOfEventType>
        {
            m_weak_listener.ImplDisconnectWeakEventSourceFromWEM(source, manager);
        }

        protected void DisconnectWEMFromHandler(System.Type manager_type)
        {
            m_weak_listener.ImplDisconnectWEMFromHandler(manager_type);
        }

        /// <summary>
        /// Weak event managers call this for each delivered event; the implementation's result is
        /// returned unchanged.
        /// </summary>
        public bool ReceiveWeakEvent(System.Type manager_type, object sender, System.EventArgs e)
        {
            return m_weak_listener.ReceiveWeakEvent(manager_type, sender, e);
        }

        readonly WeakEventListenerImpl m_weak_listener;
    }
}
