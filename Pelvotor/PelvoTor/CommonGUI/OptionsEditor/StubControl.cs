using PelvoTor.Gui;
using PelvoTor.Gui.Context;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Forms;
using PelvoTor.Gui.Events;

namespace PelvoTor.CommonGUI.OptionsEditor
{
  /// <summary>
  /// This control is used where you cannot (or don't want to write) an appropriate
  /// editor for - does nothing special, but explains that we cannot edit the data in
  /// this control
  /// </summary>
  public class StubControl : OptionDataHandle<LogLabel>
  {
    // -------------------------------------------------------- Constructor(s)

    public StubControl(Option opt, CreateSettings settings) : base(opt, settings)
    {
      // Shows a fixed message and disables the label; the option's value is never read or shown.
      MyControl.Text = NWString.GetResString("OptionsEditor_CantViewInEditor");
      MyControl.Enabled = false;
    }

    //------------------------------------------------------------------------------
    public override void Refresh(CreateSettings settings,
                                 RefreshState stateSettings)
    {
      if(stateSettings != null)
        stateSettings.Enabled = false;
      
    }
  }
}
