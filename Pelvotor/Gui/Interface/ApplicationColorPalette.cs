using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// Defines an application color scheme.
    /// </summary>
    public struct ApplicationColorPalette
    {
        /// <summary>
        /// Gets or sets the left gradient starting color for the <see cref="NWRebar"/> class.
        /// </summary>
        public Color RebarLeftColor { get; set; }

        /// <summary>
        /// Gets or sets the right gradient ending color for the <see cref="NWRebar"/> class.
        /// </summary>
        public Color RebarRightColor { get; set; }

        /// <summary>
        /// Gets or sets the background color for the <see cref="NWStatusBar"/> class.
        /// </summary>
        public Color StatusBarColor { get; set; }

        /// <summary>
        /// Gets or sets color of the outside portion of a AutoHide tabstrip.
        /// </summary>
        public Color AutoHideTabStripOutside { get; set; }

        /// <summary>
        /// Gets or sets color of the inside portion of a AutoHide tabstrip.
        /// </summary>
        public Color AutoHideTabStripInside { get; set; }

        /// <summary>
        /// Gets or sets color of the outside portion of a AutoHide tab.
        /// </summary>
        public Color AutoHideTabOutside { get; set; }

        /// <summary>
        /// Gets or sets color of the inside portion of a AutoHide tab.
        /// </summary>
        public Color AutoHideTabInside { get; set; }

        /// <summary>
        /// Gets or sets starting tabstrip background color for the <see cref="DefaultMdiStyle"/> class. 
        /// </summary>
        public Color GroupedTabStripTop { get; set; }

        /// <summary>
        /// Gets or sets ending tabstrip background color for the <see cref="DefaultMdiStyle"/> class. 
        /// </summary>
        public Color GroupedTabStripBottom { get; set; }

        /// <summary>
        /// Gets or sets starting tab gradient color for the <see cref="DefaultMdiStyle"/> class. 
        /// </summary>
        public Color GroupedTabTop { get; set; }

        /// <summary>
        /// Gets or sets ending tab gradient color for the <see cref="DefaultMdiStyle"/> class. 
        /// </summary>
        public Color GroupedTabBottom { get; set; }

        /// <summary>
        /// Gets or sets color of the border outside the caption for the <see cref="DockingWindow"/> class. 
        /// </summary>
        public Color DockingWindowBorder { get; set; }

        /// <summary>
        /// Gets or sets color of the caption text. 
        /// </summary>
        public Color DockingWindowCaptionText { get; set; }

        /// <summary>
        /// Gets or sets color of the border around the inside of the caption 
        /// for the <see cref="DockingWindow"/> class. 
        /// </summary>
        public Color DockingWindowCaptionBorder { get; set; }

        /// <summary>
        /// Gets or sets the starting color for the inactive title bar gradient 
        /// for the <see cref="DefaultApplicationStyle"/> class. 
        /// </summary>
        public Color InactiveTitleBarTop { get; set; }
        
        /// <summary>
        /// Gets or sets right gradient ending color for the inactive title bar gradient 
        /// for the <see cref="DefaultApplicationStyle"/> class. 
        /// </summary>
        public Color InactiveTitleBarBottom { get; set; }

        /// <summary>
        /// Gets or sets the starting color for the active title bar gradient 
        /// for the <see cref="DefaultApplicationStyle"/> class. 
        /// </summary>
        public Color ActiveTitleBarTop { get; set; }
        
        /// <summary>
        /// Gets or sets right gradient ending color for the active title bar gradient 
        /// for the <see cref="DefaultApplicationStyle"/> class. 
        /// </summary>
        public Color ActiveTitleBarBottom { get; set; }

        /// <summary>
        /// Gets or sets the backcolor of the splitter for 
        /// the  <see cref="DefaultApplicationStyle"/> class. 
        /// </summary>
        public Color SplitterBackColor { get; set; }


        /// <summary>
        /// Starting body gradient color for the <see cref="ToolbarRenderer"/> class. 
        /// </summary>
        public Color ToolbarMainBodyTop { get; set; }

        
        /// <summary>
        /// Ending body gradient color for the <see cref="ToolbarRenderer"/> class. 
        /// </summary>
        public Color ToolbarMainBodyBottom { get; set; }
	
	    
        /// <summary>
        /// Starting endcap gradient color for the <see cref="ToolbarRenderer"/> class. 
        /// </summary>
        public Color ToolbarEndCapTop  { get; set; }

        
        /// <summary>
        /// Ending endcap gradient color for the <see cref="ToolbarRenderer"/> class. 
        /// </summary>
        public Color ToolbarEndCapBottom  { get; set; }


        /// <summary>
        /// Border line along the off side of a toolbar or panelbar. 
        /// </summary>
        public Color ToolbarBorderLine  { get; set; }


        /// <summary>
        /// Only applies to <see cref="ToolbarRenderer"/> class - changes the colors of the button 
        /// background when rolling over.
        /// </summary>
        public Color ButtonBackgroundRollover  { get; set; }


        /// <summary>
        /// Only applies to <see cref="ToolbarRenderer"/> class - changes the colors of the button 
        /// background when selected (checked).
        /// </summary>
        public Color ButtonBackgroundSelected  { get; set; }


        /// <summary>
        /// Only applies to <see cref="ToolbarRenderer"/> class - changes the colors of the button's border 
        /// when selected or rolling over.
        /// </summary>
        public Color ButtonRolloverSelectedBorder { get; set; }
    }
}
