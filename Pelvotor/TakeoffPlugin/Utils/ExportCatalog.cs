/*
 * Drives exporting the takeoff catalog to a file chosen by the user. Export asks the Prompt for a
 * save path, records that folder in Options and deletes any existing file at the path. Then, under
 * one progress display, the IDatabaseParser builds a TakeoffNode tree from the database and the
 * IXMLExporter writes that tree to the path. The constructor loads the dialog caption, filter and
 * default name from application resources, and the properties can override them. Prompt and
 * Message fall back to shared default implementations when unset.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.NodeUtility;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Utility;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.XMLExportImport;
using System;
using System.IO;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils {
    /// <summary>
    /// A Object provides The practice of prompt for exporting catalog file
    /// </summary>
    public class ExportCatalog {
        private IPromptForSaveFileName m_prompt;
        private string m_filter;
        private string m_caption;
        private string m_suggest_Name;
        /// <summary>
        /// Appended to the default name in SuggestName and passed to the prompt as the extension.
        /// </summary>
        private string m_fileExtension = ".xml";
        private IShowMessage m_message;

        public ExportCatalog() {
            m_suggest_Name = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Catalog_Export_Catalog_Default_Name");
            m_filter = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Catalog_Import_Export_Catalog_Filter");
            Caption = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Catalog_Export_Catalog_Caption");
        }

        /// <summary>
        /// The main process of exporting catalog
        /// </summary>
        /// <param name="parser">An object which parser the PelvotorTakeoff Database into TakeoffNode</param>
        /// <param name="exporter">An interface used to export TakeOffNode to wanted file format</param>
        public void Export(IDatabaseParser parser, IXMLExporter exporter) {
            string fileToExport;
            // Cancelling the dialog returns false, and nothing else happens; the folder is not
            // saved either.
            if (this.Prompt.PromptForFilename(Caption, FileExtension, SuggestName, FileFilter, out fileToExport))
            {
                // Recorded before the export starts, so the folder is remembered even if the
                // export later fails or is cancelled.
                Options.DefaultPromptDirForExportCatalog = Path.GetDirectoryName(fileToExport);
                try
                {
                    if (File.Exists(fileToExport)) { File.Delete(fileToExport); }
                    using (ProgressDisposable fp = ProgressHelper.BeginProgress(this.Caption, this.Caption, false))
                    {
                        TakeoffNode root = null;
                        // The database is parsed first and the file written second, each under its
                        // own sub-progress of fp, created with 0.9 and 1.0 respectively.
                        using (SubProgressDisposable subFP = ProgressHelper.BeginSubProgress(fp.Progress, 0.9, null))
                        {
                            root = parser.ParseDatabase(subFP.SubProgress);
                            fp.Progress.Update(1);
                        }
                        using (SubProgressDisposable subFP = ProgressHelper.BeginSubProgress(fp.Progress, 1.0, null))
                        {
                            exporter.TakeoffNodeToXML(root, fileToExport, subFP.SubProgress);
                        }
                    }
                }
                catch (ActionCancelled)
                {
                    // A cancelled export deletes the partly written file. Since any old file was
                    // removed at the start, nothing is left at the path.
                    if (File.Exists(fileToExport)) { File.Delete(fileToExport); }
                }
                catch (Exception any)
                {
                    // Any other failure, including IO errors from the delete, is only reported,
                    // and the file may be left partly written.
                    Message.ShowMessage(any.Message, Caption == null ? string.Empty : Caption);
                }
            }
        }

        /// <summary>
        /// If the prompt interface has not set, will set default 
        /// </summary>
        public IPromptForSaveFileName Prompt {
            get
            {
                // Setting Prompt to null restores the default dialog.
                if (m_prompt == null) { return PromptWindowForSaveFileName.Default; }
                return m_prompt;
            }
            set { m_prompt = value; }
        }
        /// <summary>
        /// Set the file extension
        /// </summary>
        public string FileExtension {
            get
            {
                return m_fileExtension;
            }
            set { m_fileExtension = value; }
        }
        /// <summary>
        /// Set the filter of FileDialog
        /// </summary>
        public string FileFilter {
            get
            {
                return m_filter;
            }
            set { m_filter = value; }
        }
        /// <summary>
        /// Set the caption of FileDialog
        /// </summary>
        public string Caption {
            get
            {
                return m_caption;
            }
            set { m_caption = value; }
        }
        /// <summary>
        /// If the message notifier has not set, will set default as ShowWindowMessage
        /// </summary>
        public IShowMessage Message {
            get
            {
                if (m_message == null) { return ShowWindowMessage.Default; }
                return m_message;
            }
            set { m_message = value; }
        }
        public string SuggestName {
            get
            {
                // Builds a full path for the dialog, which splits it back into folder and file
                // name. Example: folder D:\Work, name Catalog and extension .xml give
                // D:\Work\Catalog.xml. The folder is taken from Options each time the property is
                // read.
                return Options.DefaultExportPrompDirtOr(Options.DefaultExportCatalogDir) + @"\" + m_suggest_Name + m_fileExtension;
            }
            set
            {
                // Sets only the base name; the getter still adds the folder and the extension.
                m_suggest_Name = value;
            }
        }
    }
}
