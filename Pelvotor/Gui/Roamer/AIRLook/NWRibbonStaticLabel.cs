/*
 * A ribbon label that keeps horizontal, vertical and text alignment in its own fields, all centred
 * by the constructor. The two alignment properties are declared new, so values set through this
 * type stay in private fields. They reach the inherited members only through a base-typed
 * reference. Each setter skips values equal to the stored one.
 */
using System.Windows;
using Autodesk.Windows;
namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
    [System.Diagnostics.DebuggerDisplay("[{GetType().Name},nq]")]
    public class NWRibbonStaticLabel : RibbonLabel
    {
        #region Properties

        private HorizontalAlignment m_horizontalalignment;

        /// <summary>
        /// This hides the inherited HorizontalAlignment. Code holding the label as a RibbonLabel
        /// reads and writes the base property instead of this field.
        /// </summary>
        public new HorizontalAlignment HorizontalAlignment
        {
            get => this.m_horizontalalignment;
            set
            {
                if (!this.m_horizontalalignment.Equals(value))
                {
                    this.m_horizontalalignment = value;
                }
            }
        }

        private VerticalAlignment m_verticalalignment;

        public new VerticalAlignment VerticalAlignment
        {
            get => this.m_verticalalignment;
            set
            {
                if (!this.m_verticalalignment.Equals(value))
                {
                    this.m_verticalalignment = value;
                }
            }
        }

        private TextAlignment m_textalignment;

        public TextAlignment TextAlignment
        {
            get => this.m_textalignment;
            set
            {
                if (!this.m_textalignment.Equals(value))
                {
                    this.m_textalignment = value;
                }
            }
        }

        #endregion Properties

        /// <inheritdoc />
        public NWRibbonStaticLabel()
        {
            // These assignments go to the hiding properties defined here, not to the inherited
            // alignment members.
            this.HorizontalAlignment = HorizontalAlignment.Center;
            this.VerticalAlignment = VerticalAlignment.Center;
            this.TextAlignment = TextAlignment.Center;
        }
    }
}
