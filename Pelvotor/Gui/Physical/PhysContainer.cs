/*
 * Wraps an NWComponentBase as the physical side of a container. The component's Load and Idle
 * events are re-raised with this wrapper as sender, and its physical-control events pass through
 * unchanged. Logic events, initialization and help requests are handed straight down to the
 * component. SetBaseControl creates the component and ConnectBaseControl hooks its events, so both
 * must have run before any other member is used, because every member casts baseControl back to
 * NWComponentBase.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using System.Windows;



using Autodesk.Pelvotor.Gui;

using Autodesk.Pelvotor.Gui.Interface;

using Autodesk.Pelvotor.Gui.Layout;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Logic;

using Autodesk.Pelvotor.Gui.WinformsWrappers;


namespace Autodesk.Pelvotor.Gui.Physical
{
    public sealed class PhysContainer : PhysControl , IPhysicalContainer {
        public object BaseControlObject {
            get { return baseControl; }
        }
        #region Construction & Initialization
        #region Initialization Methods
        /// <summary>
        /// Instantiate base control
        /// </summary>
        protected override void SetBaseControl() {
            baseControl = new NWComponentBase();
        }

        /// <summary>
        /// Make connections to base control events
        /// </summary>
        protected override void ConnectBaseControl() {
            // Base wiring runs first, then the three component events are hooked; each forwarder
            // below re-raises only when something has subscribed.
            base.ConnectBaseControl();

            NWComponentBase wfBase = baseControl as NWComponentBase;
            wfBase.Load += OnLoad;
            wfBase.Idle += OnIdle;
            wfBase.PhysicalControlEvent += OnPhysicalControlEvent;
        }

        /// <summary>
        /// Initialize from the logical control
        /// </summary>
        public override void Init (ILogicalControl logic) {
            base.Init (logic);
        }
        #endregion
        #endregion

        #region Event Wiring Methods
        #region Event Forwarders
        /// <summary>
        /// Replaces the sender with this wrapper, so Load subscribers receive the PhysContainer
        /// rather than the inner component.
        /// </summary>
        void OnLoad(object sender, EventArgs e) {
            if (Load != null)
                Load (this, e);
        }

        void OnIdle(object sender, EventArgs e) {
            if (Idle != null)
                Idle (this, e);
        }

        /// <summary>
        /// Unlike Load and Idle, the component's string sender is passed on as it is.
        /// </summary>
        void OnPhysicalControlEvent(string sender, EventArgs e) {
            if (PhysicalControlEvent != null)
                PhysicalControlEvent (sender, e);
        }
        #endregion
        #region Public Communications Methods
        #region Logic methods
        /// <summary>
        /// Carries events from the logical side down into the component, the reverse direction of
        /// the forwarders above.
        /// </summary>
        public void LogicEventHandler(string sender, EventArgs e) {
            NWComponentBase wfBase = baseControl as NWComponentBase;
            wfBase.LogicEventHandler(sender, e);
        }
        #endregion
        #endregion
        #endregion

        #region Event wiring methods
        #region Physical Container Event Wiring

        public event EventHandler Load;

        public event EventHandler Idle;

        public event PhysicalEventHandler PhysicalControlEvent;

        #endregion
        #endregion

        #region Container Interface
        public void Initialize(ILogicalComposite Logic, IControlLayout layout){
            NWComponentBase wfBase = baseControl as NWComponentBase;
            wfBase.Initialize(Logic, layout);
            return;
        }

        //Initializes from a layout file.
        public void Initialize(ILogicalComposite Logic, string layoutfile){
            // Same as the overload above, but the component is given a layout file path instead of
            // a layout object.
            NWComponentBase wfBase = baseControl as NWComponentBase;
            wfBase.Initialize(Logic, layoutfile);
        }                

        public void RequestHelp()
        {
            NWComponentBase wfBase = baseControl as NWComponentBase;
            wfBase.RequestHelp();
        }

        #endregion
    }
}
