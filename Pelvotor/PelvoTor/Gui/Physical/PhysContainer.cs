/*
 * Physical container that owns an NWComponentBase as its base control and relays in both
 * directions. Load, idle and named physical-control events from the base are raised again to
 * subscribers here. Initialisation, logic events and help requests are passed down to the base.
 * The three public events keep their handlers in private delegate fields through explicit add and
 * remove accessors.
 */
using System;
using System.Windows.Forms;
using PelvoTor.Gui.WinformsWrappers;
using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Physical
{
   public sealed class PhysContainer : PhysControl, IPhysicalContainer
   {
      System.EventHandler LoadEvent;
      System.EventHandler IdleEvent;
      PhysicalEventHandler physControlEvent;

      public object BaseControl
      {
         get
         {
            return this.baseControl;
         }
      }

      /// <summary>
      /// Every later cast to NWComponentBase relies on this override having created the base
      /// control.
      /// </summary>
      protected override void SetBaseControl()
      {
         this.baseControl = new NWComponentBase();
      }

      protected override void ConnectBaseControl()
      {
         // The base wiring runs first, then the three relays are attached to the component's
         // events.
         base.ConnectBaseControl();

         NWComponentBase nwcb = this.baseControl as NWComponentBase;
         nwcb.Load += new System.EventHandler(this.OnLoad);
         nwcb.Idle += new System.EventHandler(this.OnIdle);
         nwcb.PhysicalControlEvent += new PhysicalEventHandler(this.OnPhysicalControlEvent);
      }

      public override void Init(ILogicalControl logic)
      {
         base.Init(logic);
      }

      #region Event Handler Connections

      /// <summary>
      /// The sender is replaced with this container, so subscribers see the container rather than
      /// the inner component.
      /// </summary>
      void OnLoad(Object sender, EventArgs e)
      {
         if (this.LoadEvent != null)
            this.LoadEvent(this, e);
      }

      void OnIdle(Object sender, EventArgs e)
      {
         if (this.IdleEvent != null)
            this.IdleEvent(this, e);
      }

      /// <summary>
      /// The control name is passed on unchanged so the subscriber can look up the child by it.
      /// </summary>
      void OnPhysicalControlEvent(string sender, EventArgs e)
      {
         if (this.physControlEvent != null)
            this.physControlEvent(sender, e);
      }

      #endregion

      #region IPhysicalContainer Members

      /// <summary>
      /// Downward path: events from the logical side go to the component, with the sender's name
      /// unchanged.
      /// </summary>
      public void LogicEventHandler(string sender, EventArgs e)
      {
         //pass event down to baseControl
         NWComponentBase nwcb = this.baseControl as NWComponentBase;
         nwcb.LogicEventHandler(sender, e);
      }

      public event System.EventHandler Load
      {
         add
         {
            this.LoadEvent += value;
         }

         remove
         {
            this.LoadEvent -= value;
         }
      }

      public event System.EventHandler Idle
      {
         add
         {
            this.IdleEvent += value;
         }

         remove
         {
            this.IdleEvent -= value;
         }
      }

      public event PhysicalEventHandler PhysicalControlEvent
      {
         add
         {
            this.physControlEvent += value;
         }
         remove
         {
            this.physControlEvent -= value;
         }
      }

      /// <summary>
      /// Builds the component from a layout object; the overload below builds it from an XML layout
      /// file path.
      /// </summary>
      public void Initialize(ILogicalComposite Logic, IControlLayout layout)
      {
         NWComponentBase nwcb = this.baseControl as NWComponentBase;
         nwcb.Initialize(Logic, layout);
      }

      public void Initialize(ILogicalComposite Logic, string layoutfile)
      {
         NWComponentBase nwcb = this.baseControl as NWComponentBase;
         nwcb.Initialize(Logic, layoutfile);
      }

      /// <summary>
      /// Help is requested on the inner component, which handles the request.
      /// </summary>
      public void RequestHelp()
      {
         NWComponentBase nwcb = this.baseControl as NWComponentBase;
         nwcb.RequestHelp();
      }

      #endregion
   }
}
