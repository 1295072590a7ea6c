namespace Autodesk.Pelvotor.Gui.Physical
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;

    using Autodesk.Pelvotor.Gui.Logic;
    using Autodesk.Pelvotor.Gui.Interface;
    using Autodesk.Pelvotor.Gui.Events;

    /// <summary>
    /// implementation of a button
    /// </summary>
    public class PhysButton : PhysLabeledControl
    {
        #region Protected Methods
        /// <summary>
        /// Assemles all components of the basic controls.
        /// </summary>
        protected override void SetBaseControl()
        {
            // The minimum size is taken from the default size in logical units and scaled to the
            // current DPI, so a button never shrinks below its unscaled default footprint.
            baseControl = new Button();
            baseControl.MinimumSize = baseControl.LogicalToDeviceUnits(baseControl.Size);
        }

        /// <summary>
        /// Connects all components of the basic controls.
        /// </summary>
        protected override void ConnectBaseControl()
        {
            // Every subclass whose base control derives from ButtonBase, such as the check box,
            // gets the click wiring through this override.
            ButtonBase bc = baseControl as ButtonBase;
            bc.Click += new EventHandler(OnClick);

            base.ConnectBaseControl();
        }

        /// <summary>
        /// Initializes the control with the corresponding logical control.
        /// </summary>
        /// <param name="logic">the associated logical control object.</param>
        public override void Init(ILogicalControl logic)
        {
            // Base initialisation runs first so the text is already set when the image-only check
            // below reads it.
            base.Init(logic);

            if (logic != null)
            {
                LogButton lb = logic as LogButton;
                // The alignment is taken only when the logical control is a LogButton.
                if (lb != null)
                    this.TextAlign = lb.AlignText;

                ButtonBase bc = baseControl as ButtonBase;

                if (lb != null && bc != null)
                {
                    bc.Image = lb.Image;
                    this.ImagePosition = lb.ImageAlignment;

                    // if we have only an image and no text -> no border around image.
                    if (bc.Image != null && bc.Text.Equals(String.Empty, StringComparison.OrdinalIgnoreCase))
                    {
                        // An image-only button drops the DPI minimum and auto sizing so it can
                        // shrink to the image plus a two-pixel margin, e.g. a 16x16 image gives an
                        // 18x18 button when PreferredSize equals the image.
                        bc.MinimumSize = new Size(0, 0);
                        bc.AutoSize = false;
                        bc.Size = bc.PreferredSize + new Size(2, 2);
                    }
                }
            }
        }

        /// <summary>
        /// An event of the logical counterpart of this control is processed.
        /// </summary>
        /// <param name="sender">the source sending the event.</param>
        /// <param name="e">information about the changed setting.</param>
        public override void EventReceiver(object sender, EventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            // Each recognised event is handled and returns; only unrecognised events reach the
            // base class.
            ButtonBase bc = baseControl as ButtonBase;

            ImageChangedArgs ia = e as ImageChangedArgs;
            if (ia != null)
            {
                bc.Image = ia.Image;
                return;
            }

            PositionChangedArgs pa = e as PositionChangedArgs;
            if (pa != null)
            {
                this.ImagePosition = pa.Position;
                return;
            }

            TextAlignArgs ta = e as TextAlignArgs;
            if (ta != null)
            {
                this.TextAlign = ta.TextAlignment;
                return;
            }

            // let the base class deal with all other cases
            base.EventReceiver(sender, e);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets/sets the position of the image displayed in the button.
        /// </summary>
        public DockPosition ImagePosition
        {
            get
            {
                ButtonBase bc = baseControl as ButtonBase;

                // Overlay or any other relation maps back to None, matching the setter's default
                // branch.
                switch (bc.TextImageRelation)
                {
                    case TextImageRelation.ImageAboveText:
                        return DockPosition.Top;
                    case TextImageRelation.ImageBeforeText:
                        return DockPosition.Left;
                    case TextImageRelation.TextAboveImage:
                        return DockPosition.Bottom;
                    case TextImageRelation.TextBeforeImage:
                        return DockPosition.Right;
                    default:
                        return DockPosition.None;
                }
            }
            set
            {
                ButtonBase bc = baseControl as ButtonBase;

                // Any value other than Top, Bottom, Left or Right, including None, puts the image
                // over the text.
                switch (value)
                {
                    case DockPosition.Top:
                        {
                            bc.TextImageRelation = TextImageRelation.ImageAboveText;
                            break;
                        }
                    case DockPosition.Bottom:
                        {
                            bc.TextImageRelation = TextImageRelation.TextAboveImage;
                            break;
                        }
                    case DockPosition.Right:
                        {
                            bc.TextImageRelation = TextImageRelation.TextBeforeImage;
                            break;
                        }
                    case DockPosition.Left:
                        {
                            bc.TextImageRelation = TextImageRelation.ImageBeforeText;
                            break;
                        }
                    default:
                        {
                            bc.TextImageRelation = TextImageRelation.Overlay;
                            break;
                        }
                }
            }
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Callback for the Click event.
        /// </summary>
        /// <param name="o">the source of the event.</param>
        /// <param name="e">additional information.</param>
        public void OnClick(object o, EventArgs e)
        {
            // A click carries no data; only the fact of the click is forwarded to the logical
            // control.
            OnBaseControlEvent(this, new ClickArgs());
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets/sets the text alignment of the underlying control.
        /// </summary>
        public AlignH TextAlign
        {
            set
            {
                ButtonBase bCtrl = baseControl as ButtonBase;

                // Alignment values not listed here leave the current alignment unchanged.
                switch (value)
                {
                    case AlignH.Left:
                        {
                            bCtrl.TextAlign = ContentAlignment.MiddleLeft;
                            break;
                        }
                    case AlignH.Center:
                        {
                            bCtrl.TextAlign = ContentAlignment.MiddleCenter;
                            break;
                        }
                    case AlignH.Right:
                        {
                            bCtrl.TextAlign = ContentAlignment.MiddleRight;
                            break;
                        }
                }
            }

            get
            {
                ButtonBase bCtrl = baseControl as ButtonBase;

                // Alignments other than the three middle ones read back as Left, so a get after an
                // outside change may not match what is shown.
                switch (bCtrl.TextAlign)
                {
                    case ContentAlignment.MiddleLeft:
                        return AlignH.Left;
                    case ContentAlignment.MiddleCenter:
                        return AlignH.Center;
                    case ContentAlignment.MiddleRight:
                        return AlignH.Right;
                    default:
                        return AlignH.Left;
                }
            }
        }
        #endregion
    }
}
