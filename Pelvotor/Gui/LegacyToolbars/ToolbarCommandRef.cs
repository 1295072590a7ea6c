/*
 * Describes one command placed on a toolbar or menu by its id, with optional per-placement
 * settings for text, accelerator, style and hosted control.
 */
using System;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.LegacyToolbars
{
  public class ToolbarCommandRef : CommandRefDefinition, IToolbarCommandRef
  {
    public ToolbarCommandRef(string id)
      : base(id)
    {
      // A new reference starts with customization allowed and no override values set.
      AllowCustomize = true;
      CustomText = string.Empty;
      Accelerator = (char)0;
      CustomStyle = NWCommandStyle.Default;
      ControlClass = string.Empty;
      ControlType = ControlCommandType.Undefined;
    }

    /// <summary>
    /// Copies the id and all six properties declared in this class, giving a separate reference
    /// with the same settings.
    /// </summary>
    public ToolbarCommandRef(ToolbarCommandRef copyFrom)
      : base(copyFrom.Id)
    {
      CustomText = copyFrom.CustomText;
      Accelerator = copyFrom.Accelerator;
      CustomStyle = copyFrom.CustomStyle;
      ControlClass = copyFrom.ControlClass;
      ControlType = copyFrom.ControlType;
      AllowCustomize = copyFrom.AllowCustomize;
    }

    #region IToolbarCommandRef Members

    public string CustomText { get; set; }
    public Char Accelerator { get; set; }
    public NWCommandStyle CustomStyle { get; set; }
    public string ControlClass { get; set; }
    public ControlCommandType ControlType { get; set; }
    public bool AllowCustomize { get; set; }

    #endregion
  }
}
