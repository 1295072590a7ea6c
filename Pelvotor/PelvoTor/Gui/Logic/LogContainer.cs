/*
 * Adapts LogComposite to ILogicalContainer: it exposes the base layout, passes add, remove and
 * refresh calls straight to the base, and builds its control once through InitializeContainer. The
 * help properties fall back to the help settings of the wrapped Windows Forms control when no own
 * value is set. A child help request that lacks a file or an ID is answered with this container's
 * help.
 */
namespace PelvoTor.Gui.Logic
{
    using System;
    using System.Windows.Forms;
    using PelvoTor.Gui.Interface;
    using PelvoTor.Controls;
	
    public class LogContainer : LogComposite, ILogicalContainer
    {
		public LogContainer() : base()
		{
        }
        
        public LogContainer (string caption) : base(caption)
        {
        }
        

        public IControlLayout Layout
        {
            get
            { 
                return base.Layout;
            }
        }
        
        /// <summary>
        /// The container's Title becomes the dialog caption.
        /// </summary>
        public override NWDialogResult ShowDialog(DialogButtons buttonCombi)
        {
            return this.ShowDialog(buttonCombi, base.Title);
        }   
        
        public override System.Windows.Forms.Control InitializeControl()
        {
            // Initialized is set before InitializeContainer runs, so a call made during
            // initialization also returns null.
            if (Initialized) return null;         // already initialized, this is ok.

            Initialized = true;

            InitializeContainer();

			return Control;
        }
		
        /// <summary>
        /// InitializeControl ignores the returned bool.
        /// </summary>
        public virtual bool InitializeContainer()
        {
            return InitializeComposite();
        }

        public virtual void AddControl(ILogicalControl ctrl)
        {
            base.AddControl(ctrl);
        }

        public virtual void AddControl(System.Windows.Forms.Control ctrl)
        {
            base.AddControl(ctrl);
        }

        public virtual void RemoveControl(ILogicalControl ctrl) 
        { 
            base.RemoveControl(ctrl);
		}

        public void RemoveControl(System.Windows.Forms.Control ctrl)
        {
            base.RemoveControl(ctrl);
        }

        public void RefreshLayout()
        {
            base.RefreshLayout();
        }
        
        /// <summary>
        /// A request already handled by another handler is left alone; otherwise a child with an
        /// empty file or an ID of 0 gets this container's help, and the request is marked handled
        /// so no other handler acts on it.
        /// </summary>
        private void OnChildHelpRequest(IHelp sender, OverrideHelpArgs e)
        {
            if (e.Handled) return;
  
            if (sender.HelpFile == String.Empty || sender.HelpID == 0)
            {
                ShowHelp();
                e.Handled = true;
            }
        }

        public override string HelpFile
        {
            set
            {
                base.HelpFile = value;
            }
            get
            {
                // A null or empty own value is replaced by the help file of the PhysContainer's
                // base control; any other physical control type returns the own value.
                string str = base.HelpFile;
                if (String.IsNullOrEmpty(str) && PhysicalControl != null)
                {
                    PelvoTor.Gui.Physical.PhysContainer physcontainer = PhysicalControl as PelvoTor.Gui.Physical.PhysContainer;
                    if (physcontainer == null) return str;
                    Control ctrl = physcontainer.BaseControl as Control;

                    if (ctrl != null)
                    {
                        IHelp ihelp = NWHelp.GetHelp(ctrl);
                        if (ihelp != null) str = ihelp.HelpFile;
                    }
                }
                return str;
            }
        }

        public override int HelpID
        {
            set
            {
				base.HelpID = value;
            }
            get
            {
                // An ID of 0 counts as unset; the fallback reads PhysControl.BaseCtrl, not the
                // PhysContainer used by HelpFile.
                int id = base.HelpID;
                if (id == 0 && PhysicalControl != null)
                {
                    PelvoTor.Gui.Physical.PhysControl physcontrol = PhysicalControl as PelvoTor.Gui.Physical.PhysControl;
                    if (physcontrol == null) return id;
                    Control ctrl = physcontrol.BaseCtrl;

                    if (ctrl != null)
                    {
                        IHelp ihelp = NWHelp.GetHelp(ctrl);
                        if (ihelp != null) id = ihelp.HelpID;
                    }
                }
                return (id);
            }
        }     
   }
}
