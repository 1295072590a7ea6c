/*
 * Edits an option that holds a font name, through a text box and an ellipsis button. Refresh shows
 * the stored value as text. The button opens a font dialog preset to the current name and stores
 * the chosen font's name through SetData, while leaving the text box stores whatever was typed. On
 * either path a failed store marks the control invalid in the ChangeManager.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Api.Interop;

using Application = Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using PelvoTor.clr;
    /// <summary>
    /// Allows the user to browse to a font.
    /// </summary>
    public class FontControl : OptionDataHandle<LogControlPairT<LogTextBox, LogButton>>
    {
        /// <summary>
        /// Normal constructor.
        /// </summary>
        public FontControl(Option opt, CreateSettings settings)
            : base(opt, settings)
        {
            LogButton button = MyControl.RightControl;
            button.Text = Application.Resources.GetStringSafe("RoamerGUI_OptionElipsis");
            button.Clicked += FilePicker_Clicked;
            button.Size = new Size(25,17);

            LogTextBox text = MyControl.LeftControl;
            text.FocusChanged += text_FocusChanged;
        }

        /// <summary>
        /// Changes the control to reflect the font that is in the option.
        /// </summary>
        override public void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            string dishow = this.Option.GetAsData(settings.Lock, stateSettings).ToDisplayString();
            MyControl.LeftControl.Text = dishow;
        }

        /// <summary>
        /// Given the standard font dialog, asks user to pick a font.
        /// </summary>
        virtual protected string GetNewFont()
        {
            FontDialog fd = MakeFontDialog();

            // The current option text is used as the family name. Size 10 and regular style only
            // seed the dialog, since only the chosen font's name is returned.
            fd.Font = new Font(GetDefaultValue(), 10, FontStyle.Regular);
            fd.FontMustExist = true;
            fd.ShowEffects = false;

            if (AbortOnException.CallFunc<DialogResult>(fd.ShowDialog) == DialogResult.OK)
            {
                return fd.Font.Name;
            }

            return null;
        }

        virtual protected string GetDefaultValue()
        {
            using (var olock = new LcUOptionLock())
            {
                return this.Option.GetAsData(olock).ToDisplayString();
            }
        }

        /// <summary>
        /// Returns powers of the filedialog.
        /// </summary>
        virtual protected FontDialog MakeFontDialog()
        {
            return new FontDialog();
        }

        #region events

        private void FilePicker_Clicked(object sender, EventArgs e)
        {
            string font = GetNewFont();
            
            // Null means the dialog was not confirmed, so the option is left as it is.
            if (font != null)
            {
                VariantData new_data = new VariantData(font);

                bool success = SetData(new_data);
                ChangeManager.SetIsInvalid(this, !success);
            }
        }

        private void text_FocusChanged(object sender, EventArgs e)
        {
            LogTextBox text = MyControl.LeftControl;
            // Only losing focus commits the typed text; gaining focus changes nothing.
            if (!text.HasFocus())
            {
                VariantData new_data = VariantData.FromDisplayString(text.Text);                

                bool success = SetData(new_data);
                ChangeManager.SetIsInvalid(this, !success);
            }
        }
        #endregion
    }
}
