using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.WinformsWrappers
{
    /// <summary>
    /// Equivalent to TrackBar, but with fixed height.
    /// </summary>
    public class NWTrackBar : TrackBar
    {
        /// <summary>
        /// Creates the NWTrackBar.
        /// </summary>
        public NWTrackBar()
        {
            // Not being selectable stops a click on the slider from taking focus.
            this.SetStyle(ControlStyles.Selectable, false);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// Change the TrackBar.TickStyle.  
        /// If TickStyle = TickStyle.None, this also sets the size to an optimal small height.  
        /// All other TickStyles set the size to the default height.
        /// </summary>
        public new TickStyle TickStyle
        {
            get
            {
                return base.TickStyle;
            }
            set
            {
                if (base.TickStyle != value)
                {
                    base.TickStyle = value;
                    if (value == System.Windows.Forms.TickStyle.None)
                    {
                        // The thumb height is measured with the visual-style renderer, which needs
                        // a Graphics for this control.
                        Graphics graphics = CreateGraphics();
                        int height = 0;
                        try
                        {
                            // If measuring throws InvalidOperationException, a height of 20 is
                            // used instead.
                            height = TrackBarRenderer.GetBottomPointingThumbSize(graphics, TrackBarThumbState.Normal).Height;
                        }
                        catch (System.InvalidOperationException)
                        {
                            // We get a currently disposed message,
                            //  we don't know why, just put a default number in height
                            height = 20;
                        }
                        // AutoSize is switched off so the TrackBar keeps the compact height
                        // instead of its usual automatic height.
                        this.AutoSize = false;
                        // Two pixels are added above the thumb height. For example, an 18-pixel
                        // thumb gives a height of 20, and the fallback of 20 gives 22.
                        this.Size = new Size(DefaultSize.Width, height + 2);
                    }
                    else
                    {
                        // Any style with ticks goes back to automatic sizing at the default size.
                        this.AutoSize = true;
                        this.Size = DefaultSize;
                    }
                }
            }
        }

        /// <summary>
        /// Overrides the ShowFocusCues property (TrackBar focus cues look unattractive)
        /// </summary>
        protected override bool ShowFocusCues
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Keyboard cues are hidden as well as focus cues.
        /// </summary>
        protected override bool ShowKeyboardCues
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Overrides the GetPreferredSize method to respond to the new TickStyle property and to supply an optimal height when TickStyle is TickStyle.None.
        /// </summary>
        /// <param name="proposedSize"></param>
        /// <returns></returns>
        public override Size GetPreferredSize(Size proposedSize)
        {
            // base.TickStyle holds the same value the new TickStyle property sets.
            if (base.TickStyle == System.Windows.Forms.TickStyle.None)
            {
                Graphics graphics = CreateGraphics();
                int height = 0;
                try
                {
                    height = TrackBarRenderer.GetBottomPointingThumbSize(graphics, TrackBarThumbState.Normal).Height;
                }
                catch (System.InvalidOperationException)
                {
                    // We get a currently disposed message.  I think it is because there is no window available.
                    //  we don't know why, just put a default number in height
                    height = 20;
                }
                finally
                {
                    graphics.Dispose();
                }
                // This uses the same height rule as the TickStyle setter, so layout and the set
                // Size agree.
                return new Size(DefaultSize.Width, height + 2);
            }
            else
            {
                return base.GetPreferredSize(proposedSize);
            }
        }
    }
}
