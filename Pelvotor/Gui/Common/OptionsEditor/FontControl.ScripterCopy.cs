/*
 * Edits a font-name option through a text box paired with a button that opens a font picker. Both
 * paths turn the new name into VariantData, hand it to SetData, and report a failed write to the
 * ChangeManager as an invalid state. Refresh only copies the option's display string into the text
 * box. Dialog creation, the default value and the picker itself are virtual, so a subclass can
 * replace any of them.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.OptionsEditor;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using System;
using System.Windows.Forms;
using System.Drawing;


namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public class FontControl : OptionDataHandle<LogControlPairT<LogTextBox, LogButton>>
    {
        public FontControl(Option opt, CreateSettings settings)
            : base(opt, settings)
        {
            // The right control of the pair is the picker button; the left is the editable text
            // box.
            var right = this.MyControl.RightControl;
            right.Text = Api.Application.Resources.GetStringSafe("RoamerGUI_OptionElipsis");
            right.Clicked += this.FilePicker_Clicked;
            right.Size = new Size(25, 17);
            this.MyControl.LeftControl.FocusChanged += this.text_FocusChanged;
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            var str = this.Option.GetAsData(settings.Lock, stateSettings).ToDisplayString();
            this.MyControl.LeftControl.Text = str;
        }

        protected virtual string GetNewFont()
        {
            var dlg = this.MakeFontDialog();
            // Seeds the dialog with the option's current value as the family name at size 10, so
            // the picker opens on the font already set.
            dlg.Font = new Font(this.GetDefaultValue(), 10, FontStyle.Regular);
            dlg.FontMustExist = true;
            dlg.ShowEffects = false;

            // Any result other than OK returns null, which the click handler treats as no change.
            if (AbortOnException.CallFunc(dlg.ShowDialog) == DialogResult.OK)
                return dlg.Font.Name;
            else
                return null;
        }

        protected virtual string GetDefaultValue()
        {
            // Opens its own option lock, since it is reached from the button click rather than
            // from Refresh, which is handed a lock in settings.
            using (var olock = new LcUOptionLock())
                return this.Option.GetAsData(olock).ToDisplayString();
        }
        protected virtual FontDialog MakeFontDialog() { return new FontDialog(); }

        private void FilePicker_Clicked(object sender, EventArgs e)
        {
            var path = this.GetNewFont();
            if (path != null)
            {
                var new_data = new VariantData(path);
                var success = this.SetData(new_data);
                this.ChangeManager.SetIsInvalid(this, !success);
            }
        }

        private void text_FocusChanged(object sender, EventArgs e)
        {
            var text = this.MyControl.LeftControl;
            // FocusChanged is raised on both gain and loss of focus; only losing focus commits the
            // typed text.
            if (!text.HasFocus())
            {
                var new_data = VariantData.FromDisplayString(text.Text);
                var success = this.SetData(new_data);
                this.ChangeManager.SetIsInvalid(this, !success);
            }
        }

    }

}
