using System.Drawing;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Logic
{
    /// <summary>
    /// LogControlPair - a convienence base class for creating composites made up of 2 control
    /// both created and visible at static creation
    /// </summary>
    /// <remarks>
    /// LogicalControlBuilder.Build is used to create the control.  If it is not suitable
    /// for your constructor use the other ctor.
    /// </remarks>
    public class LogControlPair : LogComposite
    {
        /// <summary>
        /// Width in pixels taken from the left control while the error marker is shown and given
        /// back when it is hidden.
        /// </summary>
        const int errorIconWidth = 21;

        /// <summary>
        /// Records that AutoSize was switched off here, so only that case switches it back on.
        /// </summary>
        bool m_reset_autosize = false;
        LogControl m_left_ctrl;
        LogControl m_right_ctrl;

        public LogControlPair(LogControl leftCtrl, LogControl rightCtrl)
            : base()
        {
            m_left_ctrl = leftCtrl;
            m_right_ctrl = rightCtrl;
            
            AddControl(m_left_ctrl);
            AddControl(m_right_ctrl);

            CreateLayout();
        }

        /// <summary>
        /// overriden in derived classes to modify the layout of the controls
        /// default is list-like laid out left-right
        /// </summary>
        protected virtual void CreateLayout()
        {
            IControlLayout grid = Layout.AddGridPanel();
            grid.LayoutProperties.Dock = DockPosition.Fill;

            IControlLayoutItem layoutItem = grid.AddControl(m_left_ctrl);
            layoutItem.CellProperties = new CellProperties(0, 0, 1, 1, AlignH.Left, AlignV.Center);

            layoutItem = grid.AddControl(m_right_ctrl);
            // The right control is aligned right and the left one left, leaving the space between
            // them on the left side where the width is trimmed.
            layoutItem.CellProperties = new CellProperties(1, 0, 1, 1, AlignH.Right, AlignV.Center, NWDirection.Horizontal);
        }
        
        /// <summary>
        /// Error state lives entirely on the right control; the pair only forwards to it.
        /// </summary>
        public override string ErrorText
        {
            get { return RightControl.ErrorText; }
            set
            {
                if (value != RightControl.ErrorText)
                {
                    RightControl.ErrorText = value;
                }
            }
        }

        public override bool ShowError
        {
            get { return RightControl.ShowError; }
            set
            {
                // The equality check keeps repeated sets with the same value from shrinking or
                // growing the left control more than once.
                if (value != RightControl.ShowError)
                {
                    //tweak left control if showing error
                    if (value)
                    {
                        //turn off autosizing
                        if (AutoSize)
                        {
                            m_reset_autosize = true;
                            // AutoSize is turned off first so the manual width reduction below is
                            // not undone by automatic sizing.
                            AutoSize = false;
                        }

                        // Shown and hidden must alternate for the width to return to its original
                        // value: -21 then +21.
                        LeftControl.Size = new Size(LeftControl.Size.Width - errorIconWidth,
                            LeftControl.Size.Height);
                    }
                    else
                    {
                        //turn it back on
                        if (m_reset_autosize)
                        {
                            m_reset_autosize = false;
                            AutoSize = true;
                        }

                        LeftControl.Size = new Size(LeftControl.Size.Width + errorIconWidth,
                           LeftControl.Size.Height);
                    }

                    RightControl.ShowError = value;
                }
            }
        }

        public LogControl LeftControl { get { return m_left_ctrl;  } }

        public LogControl RightControl { get { return m_right_ctrl; } }
    }

    /// <summary>
    /// templated version of LogControlPair
    /// </summary>
    /// <typeparam name="LeftType">type of control created for left</typeparam>
    /// <typeparam name="RightType">type of control created for right</typeparam>
    public class LogControlPairT<LeftType, RightType> : LogControlPair
        where LeftType : LogControl
        where RightType : LogControl
    {
        /// <summary>
        /// Both controls come from LogicalControlBuilder, so each type needs a public parameterless
        /// constructor or Build throws.
        /// </summary>
        public LogControlPairT() :
            base(LogicalControlBuilder<LeftType>.Build(), LogicalControlBuilder<RightType>.Build())
        {
        }

        /// <summary>
        /// pass in pre-built controls
        /// </summary>
        /// <param name="leftCtrl"></param>
        /// <param name="rightCtrl"></param>
        public LogControlPairT(LeftType leftCtrl, RightType rightCtrl) : 
            base(leftCtrl, rightCtrl)
        {
        }

        /// <summary>
        /// The casts cannot fail with the typed constructors, since both accept only LeftType and
        /// RightType.
        /// </summary>
        public new LeftType LeftControl { get { return (LeftType)base.LeftControl; } }
        public new RightType RightControl { get { return (RightType)base.RightControl; } }
    }
}
