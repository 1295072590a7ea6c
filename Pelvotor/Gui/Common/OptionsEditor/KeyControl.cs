/*
 * Edits a key-binding option by capturing the key pressed in a text box, with a prompt label
 * beside it. Refresh shows the stored key code as a Keys name, or a not-recognised message. Each
 * key press is stored as the new value, and the control is marked invalid when storing fails.
 */
using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public class KeyControl : OptionDataHandle<LogControlPairT<LogTextBox, LogLabel> >
    {
        public KeyControl(
            Option opt,
            CreateSettings settings) : base(opt, settings)
        {
            MyControl.LeftControl.KeyDown += new NWKeyArgs.Handler(MyControl_KeyDown);
            MyControl.RightControl.Text =
                Api.Application.Resources.GetStringSafe("OptionsEditor_KeyPrompt");
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            int key_val = Option.GetAsData(settings.Lock, stateSettings).ToInt32();
            string value;
            // Only codes that are exact Keys members get a name; combined modifier values not
            // defined in Keys show the not-recognised text.
            if (Enum.IsDefined(typeof(Keys), key_val))
            {
                value = ((Keys)Enum.ToObject(typeof(Keys), key_val)).ToString();
            }
            else
            {
                value = Api.Application.Resources.GetStringSafe("OptionsEditor_KeyNotRecognised");
            }
            MyControl.LeftControl.Text = value;
        }

        /// <summary>
        /// The raw key code is stored, not text typed into the box.
        /// </summary>
        private void MyControl_KeyDown(object sender, NWKeyArgs e)
        {
            int key_val = (int)e.Key;
            VariantData value = new VariantData(key_val);
            bool valid_key = SetData(value);
            ChangeManager.SetIsInvalid(this, !valid_key);
            // The event is marked suppressed after every key, accepted or not.
            e.Suppress = true;
        }
    }
}
