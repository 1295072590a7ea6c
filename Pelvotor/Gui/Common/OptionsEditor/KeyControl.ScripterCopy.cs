/*
 * Captures a single keyboard key for an option: pressing a key in the text box stores its code,
 * and Refresh shows the stored code as a key name. The label beside the box shows a prompt taken
 * from resources.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.OptionsEditor;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using System;
using System.Windows.Forms;


namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public class KeyControl : OptionDataHandle<LogControlPairT<LogTextBox, LogLabel>>
    {
        public KeyControl(Option opt, CreateSettings settings) : base(opt, settings)
        {
            this.MyControl.LeftControl.KeyDown += this.MyControl_KeyDown;
            this.MyControl.RightControl.Text = Api.Application.Resources.GetStringSafe("OptionsEditor_KeyPrompt");
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            int key = this.Option.GetAsData(settings.Lock, stateSettings).ToInt32();
            string display;
            // Only values that are single defined Keys members get a name; a combination such as
            // Keys.Control | Keys.A is not a defined member, so it shows the not-recognised text.
            if (Enum.IsDefined(typeof(Keys), key))
                display = ((Keys)Enum.ToObject(typeof(Keys), key)).ToString();
            else
                display = Api.Application.Resources.GetStringSafe("OptionsEditor_KeyNotRecognised");

            MyControl.LeftControl.Text = display;
        }

        private void MyControl_KeyDown(object sender, NWKeyArgs e)
        {
            // The pressed key's code is stored as an int; the text box shows its name only after
            // the next Refresh.
            var key = new VariantData((int)e.Key);
            var success = this.SetData(key);
            this.ChangeManager.SetIsInvalid(this, !success);
            e.Suppress = true; //stop the event propagating
        }

    }

}
