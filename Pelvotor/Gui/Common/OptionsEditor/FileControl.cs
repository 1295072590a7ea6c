using System;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

using Application = Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using PelvoTor.clr;
    /// <summary>
    /// Control paired that allows the user to type or browse for a file.  The text box contains the file name, the
    /// button brings up a open file dialog.
    /// </summary>
    public class FileControl : OptionDataHandle<LogControlPairT<LogTextBox, LogButton>>
    {
        /// <summary>
        /// Normal and only constructor.
        /// </summary>
        public FileControl(Option opt, CreateSettings settings)
            : base(opt, settings)
        {
            LogButton button = MyControl.RightControl;
            button.Text = Application.Resources.GetStringSafe("RoamerGUI_OptionElipsis");
            button.Clicked += FilePicker_Clicked;
            // Fixed size for the browse button; the text box takes the rest of the pair.
            button.Size = new Size(25, 17);

            LogTextBox text = MyControl.LeftControl;
            text.FocusChanged += text_FocusChanged;
        }

        /// <summary>
        /// Changes the control to reflect the file that is in the option.
        /// </summary>
        override public void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            string dishow = this.Option.GetAsData(settings.Lock, stateSettings).ToDisplayString();
            MyControl.LeftControl.Text = dishow;
        }

        /// <summary>
        /// Given the standard file dialog, asks user to browse to a file.
        /// </summary>
        virtual protected string GetNewPath()
        {
            FileDialog fd = MakeFileDialog();

            // The dialog starts at the option's current value.
            fd.FileName = GetDefaultPath();

            // Cancel returns null, and the caller then leaves the option unchanged.
            if (AbortOnException.CallFunc<DialogResult>(fd.ShowDialog) == DialogResult.OK)
            {
                return fd.FileName;
            }

            return null;
        }


        virtual protected string GetDefaultPath()
        {
            using (var olock = new LcUOptionLock())
            {
                return this.Option.GetAsData(olock).ToDisplayString();
            }
        }

        /// <summary>
        /// Returns powers of the filedialog.
        /// </summary>
        virtual protected FileDialog MakeFileDialog()
        {
            return new OpenFileDialog();
        }

        #region events

        private void FilePicker_Clicked(object sender, EventArgs e)
        {
            string file = GetNewPath();

            if (file != null)
            {
                VariantData new_data = new VariantData(file);

                bool success = SetData(new_data);
                // A rejected value marks the control invalid instead of throwing.
                ChangeManager.SetIsInvalid(this, !success);
            }
        }

        /// <summary>
        /// The typed text is committed only when focus leaves the box, not on every keystroke.
        /// </summary>
        private void text_FocusChanged(object sender, EventArgs e)
        {
            LogTextBox text = MyControl.LeftControl;
            if (!text.HasFocus())
            {
                // The text is parsed through the display-string form, the same form Refresh shows.
                VariantData new_data = VariantData.FromDisplayString(text.Text);

                bool success = SetData(new_data);
                ChangeManager.SetIsInvalid(this, !success);
            }
        }
        #endregion
    }

    /// <summary>
    /// Control paired that allows the user to type or browse for a directory.  The text box contains the directory path, the
    /// button brings up a directory browser
    /// </summary>
    public class FolderControl : FileControl
    {
        /// <summary>
        /// Normal and only constructor.
        /// </summary>
        public FolderControl(Option opt, CreateSettings settings)
            : base(opt, settings)
        {
        }

        /// <summary>
        /// A cancelled folder browse also returns null, so the base click handler makes no change.
        /// </summary>
        override protected string GetNewPath()
        {
            return FolderControl.FolderBrowse(GetDefaultPath());
        }

        /// <summary>
        /// Static method for getting a folder by path.
        /// </summary>
        static public string FolderBrowse(string start)
        {
            FolderBrowserDialog bd = new FolderBrowserDialog();
            bd.ShowNewFolderButton = true;
            bd.SelectedPath = start;

            if (AbortOnException.CallFunc<DialogResult>(bd.ShowDialog) == DialogResult.OK)
            {
                return bd.SelectedPath;
            }

            return null;
        }
    }

    /// <summary>
    /// File dialog for a save in the other options.  Mainly overrides which dialog is generated.
    /// </summary>
    public class SaveFileControl : FileControl
    {
        /// <summary>
        /// Normal and only constructor.
        /// </summary>
        public SaveFileControl(Option opt, CreateSettings settings)
            : base(opt, settings)
        {

        }

        override protected FileDialog MakeFileDialog()
        {
            return new SaveFileDialog();
        }
    }
}
