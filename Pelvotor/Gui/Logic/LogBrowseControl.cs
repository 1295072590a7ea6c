/*
 * Combines a text box and a browse button into one control. Clicking the button opens a folder
 * dialog or an open-file dialog, depending on BrowseFor, and writes the chosen path or paths into
 * the text box. StartPath sets where either dialog starts, and FileFilter limits which files the
 * file dialog lists. Text reads and writes the text box directly, so callers can set or read the
 * value without opening a dialog. The constructor creates and adds both child controls first, then
 * lays them out.
 */
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using System.IO;

namespace Autodesk.Pelvotor.Gui.Logic
{

    #region LogBrowseControl

    public class LogBrowseControl : LogComposite
    {
        #region BrowseType enum

        /// <summary>
        /// File opens a single-selection file dialog, Files opens a multi-selection file dialog,
        /// and Folder opens a folder dialog, which is the default.
        /// </summary>
        public enum BrowseType
        {
            File = 0,
            Files = 1,
            Folder = 2
        };

        #endregion

        #region private members

        private LogTextBox m_SelectionBox;
        private LogButton m_BrowseButton;
        private BrowseType m_BrowseFor = BrowseType.Folder;
        private string m_StartPath = System.Windows.Forms.Application.UserAppDataPath;
        private string m_FileFilter = "All files (*.*)|*.*";

        #endregion

        #region construction

        public LogBrowseControl()
        {
            InitControls();
        }

        public LogBrowseControl(string startIn, BrowseType browseFor)
            : this()
        {
            // This writes the field directly instead of going through StartPath, so startIn is
            // kept even if that directory does not exist.
            m_StartPath = startIn;
            BrowseFor = browseFor;
        }

        private void InitControls()
        {
            m_SelectionBox = new LogTextBox();
            AddControl(m_SelectionBox);

            m_BrowseButton = new LogButton();
            AddControl(m_BrowseButton);
            m_BrowseButton.Clicked += Browse;
            m_BrowseButton.Text = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe(@"GenericGUI_Browse");

            // This must run after both controls exist and have been added, because the grid places
            // those two instances.
            CreateLayout();
        }

        private void CreateLayout()
        {
            IControlLayout grid = Layout.AddGridPanel();
            grid.LayoutProperties.Dock = DockPosition.Fill;

            IControlLayoutItem layoutItem = grid.AddControl(m_SelectionBox);
            // The text box goes in column 0 of row 0, and the button goes beside it in column 1.
            layoutItem.CellProperties = new CellProperties(0, 0, NWDirection.Vertical);

            layoutItem = grid.AddControl(m_BrowseButton);
            layoutItem.CellProperties = new CellProperties(1, 0, NWDirection.Vertical);
        }

        #endregion

        #region public properties

        public BrowseType BrowseFor
        {
            set { m_BrowseFor = value; }
            get { return m_BrowseFor; }
        }

        public string StartPath
        {
            // A path to a directory that does not exist is ignored, and the previous start path
            // stays in place.
            set { if(Directory.Exists(value)) { m_StartPath = value;} }
            get { return m_StartPath; }
        }

        public string FileFilter
        {
            set { m_FileFilter = value; }
            get { return m_FileFilter; }
        }

        public string Text
        {
            get { return m_SelectionBox.Text; }
            set { m_SelectionBox.Text = value;}
        }

        #endregion

        #region private event handlers

        private void Browse(object sender, System.EventArgs e)
        {
            switch (m_BrowseFor)
            {
            case BrowseType.File:
            case BrowseType.Files:
                string resultText = GetFileString();
                // A cancelled file dialog returns an empty string, which leaves the current text
                // unchanged.
                if (!string.IsNullOrEmpty(resultText))
                {
                    m_SelectionBox.Text = resultText;
                }
                break;
            case BrowseType.Folder:
                FolderBrowserDialog f = new FolderBrowserDialog();
                f.Description = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe(@"GenericGUI_SelectFolder");
                f.SelectedPath = StartPath;
                // The dialog is shown through AbortOnException.CallFunc. The text is overwritten
                // only when the user confirms with OK.
                if (AbortOnException.CallFunc(f.ShowDialog) == DialogResult.OK)
                {
                    m_SelectionBox.Text = f.SelectedPath;
                }
                break;
            }
        }

        #endregion

        #region private methods

        private string GetFileString()
        {
            OpenFileDialog f = new OpenFileDialog();
            // The dialog rejects typed names of files that do not exist.
            f.CheckFileExists = true;
            f.InitialDirectory = StartPath;
            f.Filter = FileFilter;
            if (BrowseFor == BrowseType.Files)
            {
                f.Multiselect = true;
            }
            if (AbortOnException.CallFunc(f.ShowDialog) == DialogResult.OK)
            {
                if (BrowseFor == BrowseType.Files)
                {
                    // Several selected paths are joined into one string. For example, selecting
                    // a.txt and b.txt gives "a.txt; b.txt".
                    return string.Join("; ", f.FileNames);
                }
                return f.FileName;
            }
            return string.Empty;
        }

        #endregion
    }
    #endregion

}
