namespace PelvoTor.Gui.Logic
{
    /// <summary>
    ///          Two controls that come in pairs (i.e. a .net spinbox)
    /// 
    /// Remarks
    ///          
    ///          This is simple to use - just call the LeftControl and RightControl 
    ///          properties.
    /// </summary>
    /// <typeparam name="LeftType">type inherited off LogControl</typeparam>
    /// <typeparam name="RightType">type inherited off LogControl</typeparam>
    public class LogControlPairT<LeftType, RightType> : LogControlPair
        where LeftType : LogControl
        where RightType : LogControl
    {
        /// <summary>
        ///          Constructor.
        /// </summary>
        /// <param name="leftCtrl">The logical control to the left of the pair.</param>
        /// <param name="rightCtrl">The logical control to the right of the pair.</param>
        public LogControlPairT(LeftType leftCtrl, RightType rightCtrl)
            :
            base(leftCtrl, rightCtrl)
        {
        }

        /// <summary>
        ///          Constructor
        /// </summary>
        public LogControlPairT()
            :
            base(LogicalControlBuilder<LeftType>.Build(),
                 LogicalControlBuilder<RightType>.Build())
        {
        }

        /// <summary>
        ///          Gets the left control in the pair.
        /// </summary>
        public LeftType LeftControl
        {
            get
            {
                // Cast from the base pair's stored control. It holds only if the base was given a
                // LeftType, as both constructors here do.
                return (LeftType)base.LeftControl;
            }
        }

        /// <summary>
        ///          Gets the right control in the pair.
        /// </summary>
        public RightType RightControl
        {
            get
            {
                // Same as LeftControl: valid only when the base holds a RightType.
                return (RightType)base.RightControl;
            }
        }
    }
}
