namespace Autodesk.Pelvotor.Gui.WinformsWrappers
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Autodesk.Pelvotor.Gui.Events;
    using Autodesk.Pelvotor.Gui.Interface;
    using Autodesk.Pelvotor.Gui.Layout;

    /// <summary>
    /// Panel that hosts the control produced by a control creator
    /// </summary>
    public class NWControlHolderBase : Panel
    {
        /// <summary>
        /// Contents of current wrapper, either passed to the constructor
        /// or set through the Control property.
        /// </summary>
        IControlCreator contents;

        #region Constructors

        /// <summary>
        /// AutoSize with GrowAndShrink lets the panel follow the size of its hosted control.
        /// </summary>
        public NWControlHolderBase()
            : base()
        {
            AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        /// <summary>
        /// The creator must be stored before InitializeControl runs, because that method reads it.
        /// </summary>
        public NWControlHolderBase(IControlCreator controlCreator)
            : this()
        {
            contents = controlCreator;
            // the target control gets added to the panel here
            Control newControl = InitializeControl();
            if (newControl != null)
            {
                // caution - this line enables handle creation for the target, then forces layout
                // calculations before any children are sync'd at a later point.
                Size = newControl.PreferredSize;
            }
        }

        #endregion Constructors

        /// <summary>
        /// The creator is disposed with the panel, so this panel owns it; a creator shared with
        /// another holder would be disposed twice.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                IDisposable cg = contents as IDisposable;
                if (cg != null)
                    cg.Dispose();
            }

            base.Dispose(disposing);
        }

        #region ControlCreator wrappers

        public IControlCreator Control
        {
            get { return contents; }
            set
            {
                // Setting the same creator again does nothing; a new one replaces the hosted
                // control through Controls.Clear.
                if (contents != value)
                {
                    contents = value;
                    InitializeControl();
                }
            }
        }

        #endregion ControlCreator wrappers

        #region Control initialization

        /// <summary>
        /// Initializes the panel with the control provided by the control creator
        /// </summary>
        /// <returns>the actual target control (for sizing the panel)</returns>
        private Control InitializeControl()
        {
            // AutoScroll is saved and reapplied at the end, because resizing the panel and its
            // child in between would otherwise be upset by it.
            bool oldAutoScroll = AutoScroll;
            AutoScrollMinSize = Size.Empty;

            Control control = null;

            if (contents != null)
            {
                // A creator that is already initialized hands over its existing control instead of
                // building a new one.
                if (contents.Initialized == true)
                    control = contents.Control;
                else
                    control = contents.InitializeControl();
            }

            // The 3D border is shown only when scrolling is on, the panel is parented, and the
            // child is larger than the panel in either dimension.
            if (oldAutoScroll == true && control != null && Parent != null
                && (control.Size.Height > Size.Height || control.Size.Width > Size.Width))
                // there are two things going on here
                // - the noAutoScroll check is so that a control that *disables* autoscroll on 
                // the child will not be affected by this change
                // - the isParent check is to avoid clogging up the custom designer with
                // scroll bars until we figure out *why* the custom designer makes the custom
                // control so much bigger than the actual client.
                BorderStyle = BorderStyle.Fixed3D;
            else
                BorderStyle = BorderStyle.None;

            // remove any existing controls
            Controls.Clear();

            if (control != null)
            {
                // Setting the minimum scroll size to the preferred size makes scroll bars appear
                // when the panel is smaller than the child wants.
                AutoScrollMinSize = control.PreferredSize;

                if (Parent == null)
                    // ignore autoscroll property if the target control can't be 
                    // added to a parent control
                    ClientSize = control.Size;
                else if (oldAutoScroll == true)
                {
                    // autoscroll control: target has correct size, smaller than required.
                    // seems to be buggy to try to increase ClientSize if target is same as panel size.                    
                    if (control.Width < this.ClientSize.Width)
                        control.Width = this.ClientSize.Width;

                    if (control.Height < this.ClientSize.Height)
                        control.Height = this.ClientSize.Height;
                }
                else
                {
                    // Without scrolling, the child is forced to the panel's exact client size.
                    control.Size = ClientSize;
                }

                // added to fix transparency problem: not good if we don't force the parent to layout
                control.PerformLayout();

                // added to make gui properties work
                control.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                // Dock Fill is set after the sizing above, so while scrolling is on, the size set
                // earlier is what AutoScrollMinSize was based on.
                control.Dock = DockStyle.Fill;
                Controls.Add(control);
            }

            AutoScroll = oldAutoScroll; // done after control exists, to prevent warping by Size property

            // Lays out the panel itself after the child is added and AutoScroll is restored.
            PerformLayout();

            return control;
        }

        #endregion Control initialization

    }
}
