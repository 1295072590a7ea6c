/*
 * Edits an option that holds a keyboard key. The text box shows the stored key's name beside a
 * prompt label, and pressing a key in the box stores that key's code.
 */
using System;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Events;
using System.Windows.Forms;
using PelvoTor.clr;
using PelvoTor.Gui;
namespace PelvoTor.CommonGUI.OptionsEditor {
  public class KeyControl : OptionDataHandle<LogControlPairT<LogTextBox, LogLabel>> {
    public KeyControl(Option opt, CreateSettings settings) : base(opt, settings) {
      MyControl.LeftControl.KeyDown += MyControl_KeyDown;
      MyControl.RightControl.Text = NWString.GetResString("OptionsEditor_KeyPrompt");
    }
    /// <summary>
    /// The stored integer is cast to Keys. An undefined code prints as its number, and a resource
    /// message is shown if ToString throws.
    /// </summary>
    public override void Refresh(CreateSettings settings, RefreshState stateSettings) {
      var data = Option.GetAsData(settings.Lock, stateSettings);
      int key_code = data.GetSafeInt32();
      Keys k = (Keys)key_code;
      string key = null;
      try {
        key = k.ToString();
      }
      catch(Exception) {
        key = NWString.GetResString("OptionsEditor_KeyNotRecognised");
      }
      MyControl.LeftControl.Text = key;
    }
    /// <summary>
    /// Stores the key code and marks the control invalid when SetData refuses it. The key is
    /// suppressed so it is not typed into the box.
    /// </summary>
    void MyControl_KeyDown(object sender, NWKeyArgs e) {
      int key = (int)e.Key;
      LcUData data = new LcUData(key);
      bool were_ok = SetData(data);
      ChangeManager.SetIsInvalid(this,!were_ok);
      e.Suppress = true;
    }
  }
}
