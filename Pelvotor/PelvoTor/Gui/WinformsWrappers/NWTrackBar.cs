/*
 * A TrackBar that never takes focus, never draws focus or keyboard cues, and shrinks to the
 * thumb's height when tick marks are turned off.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelvoTor.Gui.WinformsWrappers
{
    public class NWTrackBar : TrackBar
    {
        /// <summary>
        /// The control is not selectable, so it cannot receive focus; a transparent back colour is
        /// allowed.
        /// </summary>
        public NWTrackBar()
        {
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// Only a real change resizes the control. With no ticks, AutoSize is turned off and the
        /// height becomes the visual-style thumb height plus 2, or 20 plus 2 when the renderer
        /// throws InvalidOperationException. Other styles restore AutoSize and DefaultSize.
        /// </summary>
        public new TickStyle TickStyle
        {
            get { return base.TickStyle; }
            set
            {
                if (base.TickStyle != value)
                {
                    base.TickStyle = value;
                    if (value == TickStyle.None)
                    {
                        Graphics g2 = CreateGraphics();
                         int defaultHeight;
                        try
                        {
                            Size temp = TrackBarRenderer.GetBottomPointingThumbSize(g2, System.Windows.Forms.VisualStyles.TrackBarThumbState.Normal);
                            defaultHeight = temp.Height;
                        }
                        catch (System.InvalidOperationException)
                        {
                            defaultHeight = 20;
                        }

                        AutoSize = false;
                        Size = new Size(DefaultSize.Width, defaultHeight + 2);
                    }
                    else
                    {
                        AutoSize = true;
                        Size = DefaultSize;
                    }
                }
            }
        }

        protected override bool ShowFocusCues
        {
            get { return false; }
        }

        protected override bool ShowKeyboardCues
        {
            get { return false; }
        }
    }
}
