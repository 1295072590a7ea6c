using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Physical;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Logic
{
    /// <summary>
    /// The container class.
    /// </summary>
    public class LogContainer : LogComposite, ILogicalContainer
    {
        /// <summary>
        /// Standard constructor.
        /// </summary>
        public LogContainer() { }

        /// <summary>
        /// Constructor defining a default title.
        /// </summary>
        /// <param name="caption">A default title.</param>
        public LogContainer(System.String caption) : base(caption) { }

        /// <summary>
        /// Defines how the contained logic controls are organised.
        /// MUST NOT be null.
        /// </summary>
        public IControlLayout Layout { get { return base.Layout; } }

        /// <summary>
        /// *For comment see base class!
        /// Defines the "default" behavior to show a window.
        /// Overrides the base method to take the title of this container.
        /// </summary>
        /// <param name="buttonCombi">The button combination.</param>
        /// <returns>The user button selection.</returns>
        public override NWDialogResult ShowDialog(DialogButtons buttonCombi)
        {
            // The current Title is passed on each call, so the dialog caption follows any title
            // change made after construction.
            return ShowDialog(buttonCombi, Title);
        }

        /// <summary>
        /// *For comment see base class!
        /// </summary>
        public override Control InitializeControl()
        {
            // Initialization runs only once. A second call returns null rather than the control,
            // so callers must treat null as "already initialized".
            if (Initialized)
                return null;

            // The flag is set before InitializeContainer so that a re-entrant call during
            // container setup returns null instead of initializing twice.
            Initialized = true;
            // The bool result is ignored, so Control is returned even when container
            // initialization reports false.
            InitializeContainer();
            return Control;
        }

        /// <summary>
        /// *For comment see base class!
        /// </summary>
        public virtual bool InitializeContainer()
        {
            return base.InitializeComposite();
        }

        /// <summary>
        /// Adds the passed control to this container.
        /// </summary>
        /// <param name="ctrl">The control to add.</param>
        public virtual void AddControl(ILogicalControl ctrl)
        {
            base.AddControl(ctrl);
        }

        /// <summary>
        /// Adds the passed control to this container.
        /// </summary>
        /// <param name="ctrl">The control to add.</param>
        public virtual void AddControl(Control ctrl)
        {
            base.AddControl(ctrl);
        }

        /// <summary>
        /// Removes the passed control from this container.
        /// </summary>
        /// <param name="ctrl">The control to remove.</param>
        public virtual void RemoveControl(ILogicalControl ctrl)
        {
            base.RemoveControl(ctrl);
        }

        /// <summary>
        /// Removes the passed control from this container.
        /// </summary>
        /// <param name="ctrl">The control to remove.</param>
        public new void RemoveControl(Control ctrl)
        {
            // This method hides the base member with 'new' instead of overriding it, so a call
            // made through a base-typed reference does not reach it.
            base.RemoveControl(ctrl);
        }

        /// <summary>
        /// Refreshes the layout / rearranges the control surface.
        /// </summary>
        /// <param name="force">TRUE to force a refresh, else
        /// FALSE.</param>
        public new void RefreshLayout(System.Boolean force)
        {
            // This method also uses 'new', so it runs only when called through a LogContainer
            // reference.
            base.RefreshLayout(force);
        }

        /// <summary>
        /// Triggered when a child control is requesting help.
        /// This container is not able to serve the needs of
        /// the child control. 
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event description containing the original
        /// sender.</param>
        private void OnChildHelpRequest(IHelp sender, OverrideHelpArgs e)
        {
            // Check whether the child control has been handled?
            if (e.Handled)
                return;

            // Offer context help only if something meaningful
            // is available.
            if (sender.HelpFile != string.Empty && !string.IsNullOrEmpty(sender.HelpID))
                return;

            // We just can show this container's help
            ShowHelp();
            // This marks the request as served by this container's help, so a later check of
            // e.Handled returns early.
            e.Handled = true;
        }

        /// <summary>
        /// *For comment see Interface!
        /// </summary>
        public override System.String HelpFile
        {
            get
            {
                // Base behavior
                string file = base.HelpFile;

                // Access underlying win control if no help file is set
                if (string.IsNullOrEmpty(file) && PhysicalControl != null)
                {
                    // Must be a container!
                    PhysContainer physCtrl = PhysicalControl as PhysContainer;
                    // The help file falls back only when the physical control is a PhysContainer.
                    // Otherwise the null or empty base value is returned unchanged.
                    if (physCtrl == null)
                        return file;

                    // Get base win control
                    Control ctrl = physCtrl.BaseControlObject as Control;
                    if (ctrl != null)
                    {
                        // Get associated help file
                        IHelp help = NWHelp.GetHelp(ctrl);
                        // The window control's help file may itself be null or empty. It is
                        // returned as is, with no further fallback.
                        if (help != null)
                            file = help.HelpFile;
                    }
                }

                return file;
            }
            // The setter stores only the base value. Because the getter falls back whenever that
            // value is null or empty, assigning an empty string brings back the lookup on the
            // window control.
            set { base.HelpFile = value; }
        }

        /// <summary>
        /// *For comment see Interface!
        /// </summary>
        public override System.String HelpID
        {
            get
            {
                // Base behavior
                string id = base.HelpID;

                // Access underlying win control if no help id is set
                if (string.IsNullOrEmpty(id) && PhysicalControl != null)
                {
                    // Must be an ordinary control!
                    PhysControl physCtrl = PhysicalControl as PhysControl;
                    // The HelpID fallback applies only to a PhysControl, which is a different type
                    // than in the HelpFile fallback. So one of the two values can resolve while
                    // the other stays empty.
                    if (physCtrl == null)
                        return id;

                    // Get base win control
                    Control ctrl = physCtrl.BaseCtrl;
                    if (ctrl != null)
                    {
                        // Get associated help id
                        IHelp help = NWHelp.GetHelp(ctrl);
                        if (help != null)
                            id = help.HelpID;
                    }
                }

                return id;
            }
            set { base.HelpID = value; }
        }
    }
}
