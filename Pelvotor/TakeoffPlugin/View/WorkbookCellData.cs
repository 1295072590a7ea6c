/*
 * CellData holds the display state of one grid cell: editability, brushes, font weight, override,
 * error and refresh flags. SetCellStyle copies that state onto a Syncfusion GridStyleInfo, adds
 * corner comment markers, and builds a status tooltip when HasTooltip is set. Marker and tooltip
 * text come from TakeoffWorkbookPanePlugin.MyPlugin.TryGetString, and the string key is chosen by
 * Type: eITEMS, eITEM_GROUPS, or any other value treated as an object row. WorkbookCellData
 * computes editability from separate entity and units flags. After the base styling, it switches
 * the cell type for hyperlink and viewpoint cells.
 */
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Syncfusion.Windows.Controls.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    public class CellData
    {
        /// <summary>
        /// When this overload is called directly, as WorkbookCellData does, HasTooltip, Status,
        /// NotOnSheet, SheetName and Type keep their CLR defaults, so Type is the enum's zero value
        /// rather than -1.
        /// </summary>
        public CellData(bool editable)
        {
            this.IsEditable = editable;
            this.Background = null;
            this.Foreground = null;
            this.Weight = null;
            this.IsValueOverride = false;
            this.IsUnitsOverride = false;
            this.HasError = false;
        }
        public CellData()
            : this(true)
        {
            this.HasTooltip = false;
            this.Status = default(ModelRefreshStatus);
            this.NotOnSheet = false;
            this.SheetName = null;
            // With Type at -1, SetTooltipOnCell and GetTooltips fall through to their
            // object-string branches, provided neither eITEMS nor eITEM_GROUPS has that value.
            this.Type = (LcTkTableEnum)(-1);
        }

        /// <summary>
        /// WorkbookCellData overrides only the getter. Any assignment on that type, including the
        /// one in this class's constructor, lands in a field its getter never reads.
        /// </summary>
        public virtual Boolean IsEditable { get; set; }
        public Brush Background { get; set; }
        public Brush Foreground { get; set; }
        public Nullable<FontWeight> Weight { get; set; }
        public Boolean IsValueOverride { get; set; }
        public Boolean IsUnitsOverride { get; set; }
        public Boolean HasError { get; set; }
        public ModelRefreshPropertyStatus PropertyStatus { get; set;}
        public ModelRefreshStatus Status { get; set; }
        public Boolean HasTooltip { get; set; }
        public Boolean NotOnSheet { get; set; }
        public string SheetName { get; set; }
        public LcTkTableEnum Type { get; set; }

        public virtual void SetCellStyle(GridStyleInfo style)
        {
            // ReadOnly is always written, whereas the brushes and weight below are applied only
            // when set, so a null brush leaves the style's existing value in place.
            style.ReadOnly = !IsEditable;

            if (Background != null)
            {
                style.Background = Background;
            }

            if (Foreground != null)
            {
                style.Foreground = Foreground;
            }

            if (Weight.HasValue)
            {
                style.Font.FontWeight = Weight.Value;
            }

            // One comment style object is shared by all markers. It is attached to the style only
            // if at least one marker condition holds.
            GridCommentStyleInfo commentStyle = new GridCommentStyleInfo();
            if ((IsValueOverride == true) || (IsUnitsOverride == true))
            {
                commentStyle.TopRightCommentBrush = Brushes.Green;
                commentStyle.TopRightComment = TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Override_Tooltip_Title");
                style.GridCommentStyleInfo = commentStyle;
            }

            // PropertyStatus is tested bit by bit, so either the Changed bit or the New bit alone
            // adds the blue top-left marker.
            if (((PropertyStatus & ModelRefreshPropertyStatus.Changed) != 0) ||
                ((PropertyStatus & ModelRefreshPropertyStatus.New) != 0))
            {
                commentStyle.TopLeftCommentBrush = Brushes.Blue;
                commentStyle.TopLeftComment = TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Changed_Tooltip_Title");
                style.GridCommentStyleInfo = commentStyle;
            }

            // This runs after the changed check and writes to the same top-left slot, so a cell
            // that is both changed and erroneous shows the red error marker and title.
            if (HasError == true)
            {
                commentStyle.TopLeftCommentBrush = Brushes.Red;
                commentStyle.TopLeftComment = TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Error_Tooltip_Title");
                style.GridCommentStyleInfo = commentStyle;
            }

            if (HasTooltip == true)
            {
                SetTooltipOnCell(style);
            }
        }
        /// <summary>
        /// The tooltip starts with a title picked by Type. It then adds either the not-on-sheet
        /// text or the status lines. When NotOnSheet is false and Status is the default,
        /// ShowTooltip and ToolTip are left untouched.
        /// </summary>
        private void SetTooltipOnCell(GridStyleInfo style)
        {
            StringBuilder sb = new StringBuilder();
            if (Type == LcTkTableEnum.eITEMS)
            {
                sb.Append(" " + TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Item_Status_Tooltip_Title") + " " + Environment.NewLine + Environment.NewLine);
            }
            else if (Type == LcTkTableEnum.eITEM_GROUPS)
            {
                sb.Append(" " + TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_ItemGroup_Status_Tooltip_Title") + " " + Environment.NewLine + Environment.NewLine);
            }
            else
            {
                sb.Append(" " + TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Object_Status_Tooltip_Title") + " " + Environment.NewLine + Environment.NewLine);
            }

                // NotOnSheet takes priority over any refresh status. The message ends with
                // SheetName followed by a period.
                if (NotOnSheet == true)
            {
                style.ShowTooltip   = true; 
                
                sb.Append(" " + TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Object_Not_On_Sheet_Tooltip_Content")
                                    + " " + SheetName + ". ");
                style.ToolTip       = sb.ToString();
            }
            else
            { 
                // default(ModelRefreshStatus) means no flags set. If the status is non-default but
                // GetTooltips finds none of its four flags, ShowTooltip becomes true while ToolTip
                // is never assigned.
                if (this.Status != default(ModelRefreshStatus))
                {
                    style.ShowTooltip   = true; 

                    List<string>    tooltip_strs    =   GetTooltips();

                    if (tooltip_strs.Count > 0)
                    {
                        // Every line except the last is followed by a newline. For example,
                        // Erroneous plus Modified gives the title, then " error text " and a
                        // newline, then " changed text ".
                        for( int i=0; i<tooltip_strs.Count-1; i++)
                        {
                            sb.Append(" " + tooltip_strs[i] + " " + Environment.NewLine);
                        }

                        sb.Append(" " + tooltip_strs[tooltip_strs.Count-1] + " " );
                        style.ToolTip       = sb.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Adds one localized line for each flag found, always in the order Erroneous, Modified,
        /// Overridden, Deleted. The text is specific to item groups, items, or objects, according
        /// to Type. Each test compares the masked value with the whole flag, so every bit of that
        /// flag must be set.
        /// </summary>
        private List<string> GetTooltips()
        {
            List<string>    tooltip_strs        = new  List<string> ();            
            
            if ((this.Status & ModelRefreshStatus.Erroneous) == ModelRefreshStatus.Erroneous)
            {
                if      (this.Type == LcTkTableEnum.eITEM_GROUPS)
                {
                    tooltip_strs.Add(TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_ItemGroup_Error_Tooltip_Content")   );
                }
                else if (this.Type == LcTkTableEnum.eITEMS)
                {
                    tooltip_strs.Add(TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Item_Error_Tooltip_Content")        );
                }
                else
                {
                    tooltip_strs.Add(TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Object_Error_Tooltip_Content")      );
                }
            }

            if ((this.Status & ModelRefreshStatus.Modified) == ModelRefreshStatus.Modified)
            {
                if      (this.Type == LcTkTableEnum.eITEM_GROUPS)
                {
                    tooltip_strs.Add(TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_ItemGroup_Changed_Tooltip_Content" ));
                }
                else if (this.Type == LcTkTableEnum.eITEMS)
                {
                    tooltip_strs.Add(TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Item_Changed_Tooltip_Content"       ));
                }
                else
                {
                    tooltip_strs.Add(TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Object_Changed_Tooltip_Content"     ));
                }
            }

            if ((this.Status & ModelRefreshStatus.Overridden) == ModelRefreshStatus.Overridden)
            {
                if      (this.Type == LcTkTableEnum.eITEM_GROUPS)
                {
                    tooltip_strs.Add(TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_ItemGroup_Overridden_Tooltip_Content" ));          
                }
                else if (this.Type == LcTkTableEnum.eITEMS)
                {
                    tooltip_strs.Add(TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Item_Overridden_Tooltip_Content"       )); 
                }
                else
                {
                    tooltip_strs.Add(TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Object_Overridden_Tooltip_Content"     ));   
                }
            }

            if ((this.Status & ModelRefreshStatus.Deleted) == ModelRefreshStatus.Deleted)
            {
                if      (this.Type == LcTkTableEnum.eITEM_GROUPS)
                {
                    tooltip_strs.Add(TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_ItemGroup_Deletion_Tooltip_Content" ));      
                }
                else if (this.Type == LcTkTableEnum.eITEMS)
                {
                    tooltip_strs.Add(TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Item_Deletion_Tooltip_Content"       )); 
                }
                else
                {
                    tooltip_strs.Add(TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Object_Deletion_Tooltip_Content"     ));   
                }
            }

            return tooltip_strs;
        }
    }

    public class WorkbookCellData : CellData
    {
        /// <summary>
        /// Chaining to base(true) bypasses the parameterless constructor, so the tooltip-related
        /// properties start at CLR defaults.
        /// </summary>
        public WorkbookCellData(bool entity_editable, bool units_editable)
            : base(true)
        {
            this.IsEntityEditable = entity_editable;
            this.IsUnitsEditable = units_editable;
            this.HyperlinkType = WorkbookGridTableBuilder.HyperlinkType.None;
            this.ViewpointType = WorkbookGridTableBuilder.ViewpointType.None;
        }

        /// <summary>
        /// The cell counts as editable when either the entity or the units can be edited. So the
        /// base SetCellStyle marks it read-only only when both flags are false.
        /// </summary>
        public override Boolean IsEditable
        {
            get 
            { 
                return IsEntityEditable || IsUnitsEditable; 
            }
        }
        public Boolean IsEntityEditable { get; set; }
        public Boolean IsUnitsEditable { get; set; }
        public WorkbookGridTableBuilder.HyperlinkType HyperlinkType { get; set; }
        public WorkbookGridTableBuilder.ViewpointType ViewpointType { get; set; }

        public override void SetCellStyle(GridStyleInfo style)
        {
            // The base call runs first so that ReadOnly, brushes and markers are in place before
            // the hyperlink branch replaces Foreground with the system hot-track brush.
            base.SetCellStyle(style);

            if (HyperlinkType == WorkbookGridTableBuilder.HyperlinkType.Enabled)
            {
                // Enabled hyperlinks become underlined, left-aligned, vertically centred text
                // cells. Disabled ones only get the plain Text cell type.
                style.CellType = "Text";
                style.VerticalAlignment = VerticalAlignment.Center;
                style.HorizontalAlignment = HorizontalAlignment.Left;
                style.Font.TextDecorations = System.Windows.TextDecorations.Underline;
                style.Foreground = SystemColors.HotTrackBrush;
            }
            else if (HyperlinkType == WorkbookGridTableBuilder.HyperlinkType.Disabled)
            {
                style.CellType = "Text";
            }

            // The viewpoint check runs after the hyperlink one, so a viewpoint setting other than
            // None decides the final CellType when both are set.
            if (ViewpointType == WorkbookGridTableBuilder.ViewpointType.Enabled)
            {
                // The Viewpoint cell model is registered on the grid model the first time any cell
                // needs it. Later cells then find the key and reuse that model.
                if (!style.GridModel.CellModels.ContainsKey("Viewpoint"))
                {
                    style.GridModel.CellModels.Add("Viewpoint", new GridCellModel<GridCellViewpointImageRenderer>());
                }
                style.CellType = "Viewpoint";
            }
            else if (ViewpointType == WorkbookGridTableBuilder.ViewpointType.Disabled)
            {
                style.CellType = "Text";
            }
        }
    }
}
