using System.Drawing;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Drw = System.Drawing;
using Win = System.Windows.Forms;
using static ILOG.Views.Windows.Forms.TreeTable;

namespace Autodesk.Pelvotor.Timeliner.View.Gantt
{
    /// <summary>
    /// Column that renders AnimBehaviour objects
    /// </summary>
    internal class AnimBehaviourColumn : GanttTableColumn<AnimationBehavior>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AnimBehaviourColumn()
            : base()
        {
        }
        #region Methods

        #region Protected

        /// <summary>
        /// Paint the actual AnimBehaviour value
        /// </summary>
        /// <param name="val">The AnimBehaviour value to render</param>
        /// <param name="g">Drawing Surface</param>
        /// <param name="bounds">The bounds to draw to</param>
        /// <param name="rowIndex">The table row</param>
        /// <param name="background">The used background brush</param>
        /// <param name="foreground">The used foreground brush</param>
        /// <param name="font">The font to render the text with</param>
        /// <param name="isRightToLeft">Language specific text direction</param>
        protected override void WrappedPaint(AnimationBehavior val
            , Drw.Graphics g, Drw.Rectangle bounds, int rowIndex, Drw.Brush background, Drw.Brush foreground, Drw.Font font, bool isRightToLeft)
        {
            string anim_behaviour = OwnerDrawSupport.GetAnimationBehaviourString(val);

            // An empty or null label draws nothing.
            if (string.IsNullOrEmpty(anim_behaviour))
                return;

            if (FormatInfo != null)
                g.DrawString(anim_behaviour.ToString(FormatInfo), font, foreground, bounds, StringFormat);
            else
                g.DrawString(anim_behaviour, font, foreground, bounds, StringFormat);
        }

        protected override int GetWrappedPreferredWidth(Drw.Graphics g, int row)
        {
            string anim_behaviour = OwnerDrawSupport.GetAnimationBehaviourString(GetValueAtRow(row));

            // An empty label asks for no width.
            if (string.IsNullOrEmpty(anim_behaviour))
                return 0;

            SizeF size;
            if (FormatInfo != null)
            {
                // Measures with the table font, while painting uses the font passed in.
                size = g.MeasureString(anim_behaviour.ToString(FormatInfo), Table.Font, new Point(0, 0), StringFormat);
            }
            else
            {
                size = g.MeasureString(anim_behaviour, Table.Font, new Point(0, 0), StringFormat);
            }

            // Adds 25 pixels of slack, e.g. a 60.4 wide label asks for 85.
            return (int)size.Width + 25;
        }
        #endregion // Protected

        #endregion // Methods
    }
}
