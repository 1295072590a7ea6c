using System;
using System.Collections.Generic;
using System.Windows;

namespace Autodesk.Pelvotor.Gui.Common.WEM
{
    /// <summary>
    /// This class exists to connect specific WEMs to parent Listeners and Handlers
    /// </summary>
    /// <remarks>
    /// <para>A Listener implements the IWeakEventListener interface and has a ReceiveWeakEvent method.
    /// The ReceiveWeakEvent method has a manager type argument used to transfer the managers type
    /// back to the implementer. WeakEventListeners are usually instantiated with an object that
    /// implements the IWeakEventListener interface and a Handler, so that the WEMs can freely connect
    /// to either based on the type of their SourceOfEventType.</para>
    /// 
    /// <para>Here Weak Event Managers, Listeners, and Handlers are all associated, so that the
    /// specific Types can be connected together. The source type association needs to be set
    /// externally from the handlers.</para>
    /// 
    /// <para>By default, the Parent Listener is this WeakEvent Listener.</para>
    /// </remarks>
    public abstract class WeakEventListener : IWeakEventListener
    {
        /// <summary>
        /// Create a Weak Event Listener that is its own Parent Listener
        /// </summary>
        protected WeakEventListener()
        {
            // The listener handed to every manager is this instance, so events arrive at this
            // object's ReceiveWeakEvent and reach the handlers registered here.
            m_parent_listener = this;
        }

        /// <summary>
        /// Create a Weak Event Listener that has a parent and connects with a handler
        /// </summary>
        /// <param name="parent_listener">The Parent Listener</param>
        /// <remarks>
        /// The parent listener is an object that implements the IWeakEventListener interface.
        /// The derived WeakEventListener connects a weak event source to a handler, and to a Weak Event Manager.
        /// </remarks>
        protected WeakEventListener(IWeakEventListener parent_listener)
        {
            // Managers deliver to parent_listener, not to this object. Handlers registered here
            // run only if the parent forwards ReceiveWeakEvent calls to this listener.
            m_parent_listener = parent_listener;
        }

        /// <summary>
        /// Connect a weak event source to a handler and WEM
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="manager">The Weak Event Manager for the source and its event</param>
        /// <param name="handler">The handler to call when the event is received</param>
        /// <typeparam name="SourceOfEventType">The type that contains the events</typeparam>
        /// <typeparam name="EventArgsType">The type of event arguments</typeparam>
        /// <typeparam name="WEMType">The Weak Event Manager for the event type</typeparam>
        protected void ConnectWeakEventSourceToHandler<SourceOfEventType, EventArgsType, WEMType>(SourceOfEventType source,
            WEMType manager, Action<object, EventArgsType> handler) 
            where EventArgsType : EventArgs
            where WEMType : IGenericWeakEventManager<SourceOfEventType>
        {
            // The handler is mapped before the source is connected, so an event delivered once the
            // manager is connected never finds its manager type unmapped. A second registration
            // for the same WEMType throws ArgumentException before the source is connected.
            ConnectWEMToHandler(typeof(WEMType), handler);
            ConnectWeakEventSourceToWEM<SourceOfEventType, WEMType>(source, manager);
        }

        /// <summary>
        /// Connect the weak event source to the WEM and the parent listener
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="manager">The Weak Event Manager for the source and its event</param>
        /// <typeparam name="SourceOfEventType">The type that contains the events</typeparam>
        /// <typeparam name="WEMType">The Weak Event Manager for the event type</typeparam>
        /// <remarks>
        /// When a new Weak Event Manager is created for a source of an event, the sender/source
        /// has to be connected to a listener via a weak reference. The parent listener does this,
        /// and will then receive the weak event using the specified WEM.
        /// </remarks>
        protected void ConnectWeakEventSourceToWEM<SourceOfEventType, WEMType>(
            SourceOfEventType source, WEMType manager)
            where WEMType : IGenericWeakEventManager<SourceOfEventType>
        {
            // The parent listener, not this object, is what the manager keeps and calls.
            manager.ConnectSourceToListener(source, m_parent_listener);
        }

        /// <summary>
        /// Connect a Weak Event Manager to a handler
        /// </summary>
        /// <param name="manager_type">The type of the Weak Event Manager</param>
        /// <param name="handler">The handler to connect the Weak Event Manager to</param>
        /// <typeparam name="EventArgsType">The type of event arguments</typeparam>
        /// <remarks>
        /// When the parent listener is updated with a manager type and the corresponding WEM is
        /// connected to its source, the manager type is used to connect the manager type to the 
        /// corresponding handler. A signature map is used to obtain the event args type corresponding
        /// to the manager type. Both the event args type and the manager type are set as key-value pairs
        /// in a hash map, with the value connected to the handler. When the ReceiveWeakEvent is called,
        /// the event chain can then find the correct handler based on the value of the manager type
        /// received by the parent listener.
        /// </remarks>
        protected void ConnectWEMToHandler<EventArgsType>(Type manager_type, Action<object, EventArgsType> handler) 
            where EventArgsType : EventArgs
        {
            // The manager type is the lookup key. EventArgsType only chooses which typed map
            // stores the handler.
            AddEventHandler(manager_type, handler);
        }

        /// <summary>
        /// Disconnect the weak event source from a handler and WEM
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="manager">The Weak Event Manager for the source and its event</param>
        /// <typeparam name="SourceOfEventType">The type that contains the events</typeparam>
        /// <typeparam name="WEMType">The Weak Event Manager for the event type</typeparam>
        /// <remarks>
        /// The source is first disconnected from the Weak Event Manager, then the handler
        /// registered for the manager type is removed from its signature map.
        /// </remarks>
        protected void DisconnectWeakEventSourceFromHandler<SourceOfEventType, WEMType>(
            SourceOfEventType source, WEMType manager)
            where WEMType : IGenericWeakEventManager<SourceOfEventType>
        {
            // The source stops being delivered before the mapping goes. If the order were
            // reversed, an event arriving between the two steps would find no handler.
            DisconnectWeakEventSourceFromWEM(source, manager);
            DisconnectWEMFromHandler(typeof(WEMType));
        }

        /// <summary>
        /// Disconnect the weak event source from the Weak Event Manager and the parent listener
        /// </summary>
        /// <param name="source">The event source</param>
        /// <param name="manager">The Weak Event Manager for the source and its event</param>
        /// <typeparam name="SourceOfEventType">The type that contains the events</typeparam>
        /// <typeparam name="WEMType">The Weak Event Manager for the event type</typeparam>
        protected void DisconnectWeakEventSourceFromWEM<SourceOfEventType, WEMType>(
            SourceOfEventType source, WEMType manager)
            where WEMType : IGenericWeakEventManager<SourceOfEventType>
        {
            manager.DisconnectSourceFromListener(source, m_parent_listener);
        }

        /// <summary>
        /// Disconnect the Weak Event Manager from a listener and therefore a handler
        /// </summary>
        /// <param name="manager_type">The type of the Weak Event Manager</param>
        protected void DisconnectWEMFromHandler(Type manager_type)
        {
            // Throws KeyNotFoundException if no handler was ever registered for manager_type.
            RemoveEventHandler(manager_type);
        }

        /// <summary>
        /// Receive a Weak Event and pass it to the associated handler, via its associated Weak Event Manager
        /// </summary>
        /// <param name="manager_type">The Weak Event Manager associated with the event to receive</param>
        /// <param name="sender">The event source</param>
        /// <param name="e">The event args of the sent event</param>
        /// <returns>True if a handler was found for the manager type and invoked</returns>
        /// <remarks>
        /// This method is implemented as required by the IWeakEventListener interface.
        /// 
        /// Each Weak Event Manager has its own connection mechanism to a Weak Event Listener, and
        /// each Weak Event Listener has its own event handler. When an event is connected to a Weak
        /// Event Listener, the manager type is passed as part of the connection. Event args are applied
        /// when the event occurs.
        /// 
        /// The Weak Event Listener will have multiple managers that connect to it, each with a different
        /// event and event args type. Since we have a one-directional mapping relationship between 
        /// events and handlers, we can use a dictionary to pass the correct handler to the correct event 
        /// signature, using the Weak Event Manager type and the Event Args type as key/value pairs.
        /// </remarks>
        public bool ReceiveWeakEvent(Type manager_type, object sender, EventArgs e)
        {
            SignatureMapBase callMap;
            // An unregistered manager type is reported as not handled instead of throwing.
            if (!SignatureLookup.TryGetValue(manager_type, out callMap))
            {
                return false;
            }
            // The map is shared by all manager types with the same args type, so the manager type
            // is passed again to pick the single handler.
            return callMap.FindAndInvokeDelegate(manager_type, sender, e);
        }

        private void AddEventHandler<EventArgsType>(Type manager_type, Action<object, EventArgsType> handler)
            where EventArgsType : EventArgs
        {
            // Handlers are grouped by args type, so each map stores delegates of one concrete
            // signature. Manager types with the same args type share one map.
            var args_type = typeof(EventArgsType);
            if (!HandlerLookup.ContainsKey(args_type))
            {
                HandlerLookup.Add(args_type, new SignatureMap<EventArgsType>());
            }

            ((SignatureMap<EventArgsType>)HandlerLookup[args_type]).AddHandler(manager_type, handler);
            // Dictionary.Add throws ArgumentException if this manager type is already registered,
            // so each manager type has exactly one handler.
            SignatureLookup.Add(manager_type, HandlerLookup[args_type]);
        }

        private void RemoveEventHandler(Type manager_type)
        {
            // The typed map stays in HandlerLookup even when it is empty, so it is reused the next
            // time that args type is registered.
            SignatureLookup[manager_type].RemoveHandler(manager_type);
            SignatureLookup.Remove(manager_type);
        }

        /// <summary>
        /// Args type to the typed map holding every handler for that args type. Created on first
        /// use.
        /// </summary>
        private Dictionary<Type, SignatureMapBase> HandlerLookup
        {
            get
            {
                if (m_handler_lookup == null)
                {
                    m_handler_lookup = new Dictionary<Type, SignatureMapBase>();
                }
                return m_handler_lookup;
            }
        }

        /// <summary>
        /// Manager type to the typed map containing its handler. This is what ReceiveWeakEvent
        /// looks up.
        /// </summary>
        private Dictionary<Type, SignatureMapBase> SignatureLookup
        {
            get
            {
                if (m_manager_lookup == null)
                {
                    m_manager_lookup = new Dictionary<Type, SignatureMapBase>();
                }
                return m_manager_lookup;
            }
        }

        /// <summary>
        /// SignatureMap is associated with a manager type and method
        /// </summary>
        /// <typeparam name="EventArgsType">The type of event arguments</typeparam>
        private class SignatureMap<EventArgsType> : SignatureMapBase where EventArgsType : EventArgs
        {
            /// <summary>
            /// Manager type to handler, for handlers that all take the same EventArgsType.
            /// </summary>
            private Dictionary<Type, Action<object, EventArgsType>> m_signature_map;

            public void AddHandler(Type manager_type, Action<object, EventArgsType> handler)
            {
                SignatureDict.Add(manager_type, handler);
            }

            protected sealed override void DoRemoveHandler(Type manager_type)
            {
                SignatureDict.Remove(manager_type);
            }

            protected sealed override bool DoFindAndInvokeDelegate(Type manager_type, object sender, EventArgs e)
            {
                if (SignatureDict.TryGetValue(manager_type, out var value))
                {
                    // Throws InvalidCastException if the manager delivers args of a type other
                    // than the one the handler was registered with.
                    value(sender, (EventArgsType)e);
                    return true;
                }

                return false;
            }

            private Dictionary<Type, Action<object, EventArgsType>> SignatureDict
            {
                get
                {
                    if (m_signature_map == null)
                    {
                        m_signature_map = new Dictionary<Type, Action<object, EventArgsType>>();
                    }
                    return m_signature_map;
                }
            }
        }

        /// <summary>
        /// Non-generic base so maps for different args types can be kept in one dictionary and
        /// called without knowing EventArgsType.
        /// </summary>
        private abstract class SignatureMapBase
        {
            public bool FindAndInvokeDelegate(Type manager_type, object sender, EventArgs e)
            {
                return DoFindAndInvokeDelegate(manager_type, sender, e);
            }

            public void RemoveHandler(Type manager_type)
            {
                DoRemoveHandler(manager_type);
            }

            protected abstract bool DoFindAndInvokeDelegate(Type manager_type, object sender, EventArgs e);
            protected abstract void DoRemoveHandler(Type manager_type);
        }

        /// <summary>
        /// Held by a strong reference for the lifetime of this listener.
        /// </summary>
        private readonly IWeakEventListener m_parent_listener;
        private Dictionary<Type, SignatureMapBase> m_handler_lookup;
        private Dictionary<Type, SignatureMapBase> m_manager_lookup;
    }

    /// <summary>
    /// This class is used to access the functionality in WeakEventListener from
    /// outside the Autodesk.Pelvotor.Gui.Common.WEM namespace
    /// </summary>
    /// <remarks>
    /// This class is needed so that classes outside Source_Common can call the
    /// protected methods from WeakEventListener. If these calls were made on a
    /// WeakEventListener directly, the calling classes would be protected by the
    /// protection level of WeakEventListener, which can only be accessed via
    /// another WeakEventListener, as opposed to other plugin code.
    /// </remarks>
    public class WeakEventListenerImpl : WeakEventListener
    {
        /// <summary>
        /// parent is the listener the managers call. It must forward events to this instance for
        /// the Impl-registered handlers to run.
        /// </summary>
        public WeakEventListenerImpl(IWeakEventListener parent) : base(parent)
        {
        }
        public void ImplConnectWeakEventSourceToHandler<SourceOfEventType, EventArgsType, WEMType>(SourceOfEventType source,
        WEMType manager, Action<object, EventArgsType> handler) 
            where EventArgsType : EventArgs
            where WEMType : IGenericWeakEventManager<SourceOfEventType>
        {
            ConnectWeakEventSourceToHandler<SourceOfEventType, EventArgsType, WEMType>(source, manager, handler);
        }

        public void ImplConnectWeakEventSourceToWEM<SourceOfEventType, WEMType>(SourceOfEventType source, WEMType manager)
        where WEMType : IGenericWeakEventManager<SourceOfEventType>
        {
            ConnectWeakEventSourceToWEM<SourceOfEventType,WEMType>(source, manager);
        }

        public void ImplConnectWEMToHandler<EventArgsType>(Type manager_type, Action<object, EventArgsType> handler) 
            where EventArgsType : EventArgs
        {
            ConnectWEMToHandler(manager_type, handler);
        }

        public void ImplDisconnectWeakEventSourceFromHandler<SourceOfEventType, WEMType>(SourceOfEventType source,
            WEMType manager)
            where WEMType : IGenericWeakEventManager<SourceOfEventType>
        {
            DisconnectWeakEventSourceFromHandler(source, manager);
        }

        public void ImplDisconnectWeakEventSourceFromWEM<SourceOfEventType, WEMType>(SourceOfEventType source, WEMType manager)
            where WEMType : IGenericWeakEventManager<SourceOfEventType>
        {
            DisconnectWeakEventSourceFromWEM(source, manager);
        }

        public void ImplDisconnectWEMFromHandler(Type manager_type)
        {
            DisconnectWEMFromHandler(manager_type);
        }

    }
}
