/*
 * Builds a composite from a text box and a browse button. Clicking the button opens a folder
 * dialog or a file dialog, and a confirmed choice is written into the text box, which Text reads
 * and writes. The constructor adds both children and lays them out in a grid. BrowseFor, StartPath
 * and FileFilter are read only when the button is clicked, so they can be changed at any time
 * before that.
 */
using System;
using PelvoTor.Gui.Layout;
using System.Windows.Forms;
using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Logic
{
   public class LogBrowseControl : LogComposite
   {
      public enum BrowseType
      {
         File,
         Files,
         Folder
      }

      #region Construction

      public LogBrowseControl()
      {
         // The two-argument constructor chains here, so the children and the layout exist before
         // its own fields are set.
         InitControls();
      }

      public LogBrowseControl(string startIn, BrowseType browseFor)
         : this()
      {
         // Assigns the field directly, so a folder that does not exist is accepted here, unlike
         // through the StartPath setter.
         m_StartPath = startIn;
         BrowseFor = browseFor;
      }

      #endregion

      #region Control Setup

      void InitControls()
      {
         m_SelectionBox = new LogTextBox();
         AddControl(m_SelectionBox);

         m_BrowseButton = new LogButton();
         AddControl(m_BrowseButton);
         m_BrowseButton.Clicked += Browse;

         m_BrowseButton.Text = NWString.GetResString("GenericGUI_Browse");

         CreateLayout();
      }

      void CreateLayout()
      {
         // The grid is docked to fill the composite, with the text box in cell (0,0) and the
         // button in cell (1,0), both using NWDirection.All.
         IControlLayout layHolder = Layout.AddGridPanel();
         layHolder.LayoutProperties.Dock = DockPosition.Fill;
         IControlLayoutItem control = layHolder.AddControl(m_SelectionBox);
         control.CellProperties = new CellProperties(0, 0, NWDirection.All);
         control = layHolder.AddControl(m_BrowseButton);
         control.CellProperties = new CellProperties(1, 0, NWDirection.All);
      }

      #endregion

      #region Public Interface

      public BrowseType BrowseFor
      {
         get { return m_BrowseFor; }
         set { m_BrowseFor = value; }
      }

      public string StartPath
      {
         get
         {
            return m_StartPath;
         }
         set
         {
            // A path that is not an existing directory, including null, is ignored and the
            // previous value is kept.
            if (System.IO.Directory.Exists(value))
            {
               m_StartPath = value;
            }
         }
      }

      public string FileFilter
      {
         get { return m_FileFilter; }
         set { m_FileFilter = value; }
      }

      /// <summary>
      /// Passes straight through to the text box; in Files mode it holds the joined list of chosen
      /// files.
      /// </summary>
      public string Text
      {
         get
         {
            return m_SelectionBox.Text;
         }
         set
         {
            m_SelectionBox.Text = value;
         }
      }

      #endregion

      #region Event Handling

      /// <summary>
      /// Subscribed to the browse button's Clicked event in InitControls.
      /// </summary>
      void Browse(Object sender, EventArgs e)
      {
         // Each case overwrites the text box only when the user confirms, so cancelling leaves the
         // current text as it is.
         switch (m_BrowseFor)
         {
            case BrowseType.Folder:
               FolderBrowserDialog fbd = new FolderBrowserDialog();
               fbd.Description = NWString.GetResString("GenericGUI_SelectFolder");
               fbd.SelectedPath = this.StartPath;

               if (fbd.ShowDialog() == DialogResult.OK)
               {
                  m_SelectionBox.Text = fbd.SelectedPath;
               }

               break;

            case BrowseType.File:

               // GetFileString returns an empty string on cancel, so the check keeps the previous
               // selection.
               string addFile = GetFileString();

               if (!string.IsNullOrEmpty(addFile))
               {
                  //overwrite file selection
                  m_SelectionBox.Text = addFile;
               }

               break;

            case BrowseType.Files:

               string addfiles = GetFileString();
               if (!string.IsNullOrEmpty(addfiles))
               {
                  m_SelectionBox.Text = addfiles;
               }

               break;
         }
      }

      /// <summary>
      /// One open-file dialog serves both file modes: CheckFileExists makes the dialog reject names
      /// that do not exist, and multiple selection is turned on only for Files.
      /// </summary>
      string GetFileString()
      {
         OpenFileDialog ofd = new OpenFileDialog();
         ofd.CheckFileExists = true;
         ofd.InitialDirectory = this.StartPath;
         ofd.Filter = this.FileFilter;
         if (BrowseFor == BrowseType.Files)
            ofd.Multiselect = true;

         if (ofd.ShowDialog() == DialogResult.OK)
         {
            if (BrowseFor == BrowseType.Files)
            {
               // For example, choosing a.txt and b.txt gives "a.txt; b.txt" with full paths.
               return string.Join("; ", ofd.FileNames);
            }
            return ofd.FileName;
         }
         return string.Empty;
      }

      #endregion

      #region Private Member Variables

      LogTextBox m_SelectionBox;
      LogButton m_BrowseButton;
      BrowseType m_BrowseFor = BrowseType.Folder;

      /// <summary>
      /// The default start folder is Application.UserAppDataPath, and the default filter uses the
      /// description|pattern format to show all files.
      /// </summary>
      string m_StartPath = Application.UserAppDataPath;
      string m_FileFilter = "All files (*.*)|*.*";

      #endregion
   }
}
