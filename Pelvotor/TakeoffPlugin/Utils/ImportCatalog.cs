/*
 * Imports a catalog into the takeoff database. The first Import prompts for a file, parses it into
 * a TakeoffNode tree and asks the IDatabaseImporter whether the tree holds a valid import. It then
 * imports inside a database transaction that commits, or rolls back on cancel, and reports
 * failures as messages. The second Import takes a parsed tree and uses both a document and a
 * database transaction; on cancel or database error it rolls the document back and throws to the
 * caller. Both attach a DatabaseCatalogImporterRecorder and, after success, copy its selection
 * into the current takeoff selection unless that is disabled or too large.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.NodeUtility;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Utility;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.XMLExportImport;
using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils {

    /// <summary>
    /// A Object provides The practice of prompt for importing catalog file
    /// </summary>
    public class ImportCatalog {

        private IPromptForOpenFileName m_prompt;
        private string m_filter;
        private string m_caption;
        private IShowMessage m_message;
        /// <summary>
        /// Empty means SuggestInitialDirectory falls back to the folder stored in Options.
        /// </summary>
        private string m_initial_dir = string.Empty;
        /// <summary>
        /// Lets a caller turn off the selection update done after an import; it defaults to on.
        /// </summary>
        private bool m_need_update_ui_selection = true;

        public ImportCatalog() {
            m_filter = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Catalog_Import_Export_Catalog_Filter");
            Caption = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Catalog_Import_Catalog_Caption");
        }

        /// <summary>
        /// The main process of importing catalog
        /// </summary>
        /// <param name="importer">An object which Importe the file's data into PelvotorTakeOff Database</param>
        public void Import(IDatabaseImporter importer) {
             string fileToImport;
            // Cancelling the dialog ends the import with no change.
            if (this.Prompt.PromptForFilename(this.Caption, this.FileFilter, SuggestInitialDirectory, out fileToImport)) {
				 // Saved as soon as a file is chosen, before parsing, so it persists even if the
				 // import fails.
				 Options.DefaultPromptDirForImportCatalog = Path.GetDirectoryName(fileToImport);
				 try {
						string title = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Catalog_Import_Catalog");
						using (ProgressHelper.BeginProgress(this.Caption, title, true)) {
							// fp is the progress every stage below reports to. The outer progress
							// stays open until the whole import ends.
							using (ProgressDisposable fp = ProgressHelper.BeginProgress(this.Caption , title, false)) {
								TakeoffNode root = null;
								bool containsValidImport = false;
						   
								try
								{
									// The parsing and validation sub-progresses are created with
									// 0.15 and 0.2, and the import below with 1.0.
									using(SubProgressDisposable subFP = ProgressHelper.BeginSubProgress(fp.Progress, 0.15, null)) {
										subFP.SubProgress.Update(0);
										XMLFilePaser xmlFile = new XMLFilePaser(fileToImport, subFP.SubProgress);
										root = xmlFile.ParseCatalog();
										subFP.SubProgress.Update(1);
									}

									using(SubProgressDisposable subFP = ProgressHelper.BeginSubProgress(fp.Progress, 0.2, null)) {
										subFP.SubProgress.Update(0);
										containsValidImport = importer.ContainsValidImport(root);
										subFP.SubProgress.Update(1);
									}
								}
								catch(ActionCancelled) {
									// Cancelling while parsing or validating just skips the
									// import. No message is shown, and the database is untouched.
									containsValidImport = false;
								}

								if(containsValidImport) {
									DatabaseCatalogImporterRecorder importerRecorder = new DatabaseCatalogImporterRecorder();
									// Added as a visitor before Import so that its Selection is
									// available afterwards for the UI update.
									importer.AddVisitor(importerRecorder);
									// The lambda's return value picks the transaction outcome:
									// Commit normally, Rollback when the import is cancelled.
									DatabaseExecuteResult executeResult = DatabaseUtilities.DBExecute((connection) =>
									{
										EndTransactionType commitType = EndTransactionType.Commit;
										try {
											using(SubProgressDisposable subFP = ProgressHelper.BeginSubProgress(fp.Progress, 1.0, null)) {
													subFP.SubProgress.Update(0);
													importer.Import(root, subFP.SubProgress);
													subFP.SubProgress.Update(1);
											}
										}
										catch(ActionCancelled) {
											commitType = EndTransactionType.Rollback;
										}
										// Closes the progress display inside the lambda, before
										// DBExecute acts on the returned commit type.
										fp.Dispose();
										return commitType;
									}, Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Catalog_Import_Catalog_ToolTip"));
									   
									// The selection is updated only when the import committed and
									// DBExecute reports success. A rollback or failed commit
									// leaves the selection as it was.
									if(executeResult.Type == EndTransactionType.Commit && executeResult.Succeed) {
										UpdateUISelection(importerRecorder.Selection);
									}
								}
							}
						}
                 }
                 catch (CatalogItemContainsIllegalVariableException) {
                     // Catch clauses are matched top to bottom, so the catalog-specific handlers
                     // must stay above the CatalogException and Exception handlers.
                     String illegalVariable = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Catalog_Variable_Not_Legal");
                     Message.ShowMessage(illegalVariable, Caption == null ? string.Empty : Caption);
                 }
                 catch (CatalogConflictCancelException) { }
				catch (CatalogFormatCorruptException) {
					// A conflict the user cancelled ends silently. This handler and the ones below
					// show a message titled with Caption, or with an empty title when Caption is
					// null.
					String catalogIncompatible = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Catalog_Incompatible");
					Message.ShowMessage(catalogIncompatible, Caption == null ? string.Empty : Caption);
				}
				catch (CatalogException) {
					String formatCorrupt = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Catalog_Format_Corrupt");
					Message.ShowMessage(formatCorrupt, Caption == null ? string.Empty : Caption);
				}
				catch(Exception any) {
					// Any other exception shows its own Message text.
					Message.ShowMessage(any.Message, Caption == null ? string.Empty : Caption);
				}
			}
        }

        /// <summary>
        /// No prompt or parsing here: the caller supplies the tree. Returns false without starting
        /// a transaction when the tree holds no valid import, and true after a committed import.
        /// Cancel and database errors are thrown instead of returned.
        /// </summary>
        public bool Import(IDatabaseImporter importer, TakeoffNode root, ProgressDisposable editingProgress = null) {
            bool result = false;
            if (importer.ContainsValidImport(root)) {
                DatabaseCatalogImporterRecorder importerRecorder = new DatabaseCatalogImporterRecorder();
                importer.AddVisitor(importerRecorder);
                string comment = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Catalog_Import_Catalog_ToolTip");
                bool isCanceled = false;
                try {
                    // The document transaction encloses the database transaction, and both are
                    // closed before the cancel handling below runs RollbackDocument.
                    using (Transaction trans = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(comment)) {
                        using (Autodesk.Pelvotor.Api.Data.PelvotorTransaction nwdb_trans = Autodesk.Pelvotor.Api.Application.MainDocument.Database.BeginTransaction(DatabaseChangedAction.Unknown)) {
                            // Cancel is caught here only when a progress is given. Without one,
                            // any exception from Import other than a DatabaseException goes to the
                            // caller without RollbackDocument.
                            if (editingProgress != null) {
                                try {
                                    using (SubProgressDisposable subFP = ProgressHelper.BeginSubProgress(editingProgress.Progress, 1.0, null)) {
                                        importer.Import(root, subFP.SubProgress);
                                    }
                                }
                                catch (ActionCancelled) { isCanceled = true; }
                            }
                            else {
                                importer.Import(root, null);
                            }
                            // The caller's progress is disposed here, before commit or rollback,
                            // so the caller must not use it after this call.
                            if (editingProgress != null) { editingProgress.Dispose(); }
                            if (isCanceled) { nwdb_trans.Rollback(); }
                            else { nwdb_trans.Commit(); }
                        }
                    }
                    if (isCanceled) {
                        TakeoffImpl.RollbackDocument(Autodesk.Pelvotor.Api.Application.MainDocument);
                        // Raised only after both the database rollback and the document rollback,
                        // with DatabaseInvolved set and an empty message.
                        throw new ActionCancelled(string.Empty) { DatabaseInvolved = true };
                    }
                }
                catch (Autodesk.Pelvotor.Api.Data.DatabaseException) {
                    // On a database error the document is rolled back and the same exception
                    // rethrown, so no selection update happens.
                    TakeoffImpl.RollbackDocument(Autodesk.Pelvotor.Api.Application.MainDocument);
                    throw;
                }
                UpdateUISelection(importerRecorder.Selection);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Replaces the current takeoff selection with updated. This happens only when
        /// NeedUpdateUISelection is true and both counts below stay at or under 500.
        /// </summary>
        private void UpdateUISelection(TakeoffSelection updated) {
            // NUI Ribbon only support selection with 500 or less items
            bool needUpdateUISelection = NeedUpdateUISelection;
            if (needUpdateUISelection) {
                int itemCount = 0;
                var type = Autodesk.Pelvotor.Api.Application.MainDocument.GetTakeoff().ProjectSetting.ConfigurationFileType;
                if (type == ConfigurationFileType.WorkflowTableConfigurationFile || type == ConfigurationFileType.WorkflowTableConfigurationFileCSV) {
                    // Steps count only for the workflow-table configuration types, because only
                    // those have their Steps copied below. Example: 200 item groups, 250 items and
                    // 100 step resources give 550, which is over the limit, so the selection is
                    // left alone.
                    itemCount = updated.ItemGroups.Count + updated.Items.Count + updated.Steps.Count + updated.StepResources.Count;
                }
                else {
                    itemCount = updated.ItemGroups.Count + updated.Items.Count + updated.StepResources.Count;
                }
                if (itemCount > 500) {
                    needUpdateUISelection = false;
                }
            }
            if (needUpdateUISelection) {
                int resourceCount = 0;
                // A second, independent limit on the resource side; item groups and step resources
                // count toward both limits.
                resourceCount = updated.ItemGroups.Count + updated.Resources.Count + updated.StepResources.Count;
                if (resourceCount > 500) {
                    needUpdateUISelection = false;
                }
            }
            if (needUpdateUISelection)
            {
                TakeoffSelection ribbonSelection = Autodesk.Pelvotor.Api.Application.MainDocument.GetTakeoff().CurrentSelection;

                // All collections are changed between BeginEdit and EndEdit, so the changes are
                // grouped into one edit.
                ribbonSelection.BeginEdit();

                ribbonSelection.ItemGroups.Clear();
                ribbonSelection.ItemGroups.AddRange(updated.ItemGroups);
                ribbonSelection.Items.Clear();
                ribbonSelection.Items.AddRange(updated.Items);

                var type = Autodesk.Pelvotor.Api.Application.MainDocument.GetTakeoff().ProjectSetting.ConfigurationFileType;
                if (type == ConfigurationFileType.WorkflowTableConfigurationFile || type == ConfigurationFileType.WorkflowTableConfigurationFileCSV) {
                    // For other configuration types, the Steps in the current selection are kept
                    // as they were.
                    ribbonSelection.Steps.Clear();
                    ribbonSelection.Steps.AddRange(updated.Steps);
                }

                ribbonSelection.StepResources.Clear();
                ribbonSelection.StepResources.AddRange(updated.StepResources);
                ribbonSelection.ResourceGroups.Clear();
                ribbonSelection.ResourceGroups.AddRange(updated.ResourceGroups);
                ribbonSelection.Resources.Clear();
                ribbonSelection.Resources.AddRange(updated.Resources);

                ribbonSelection.EndEdit();
            }
        }

        /// <summary>
        /// Set the notifier of number importing
        /// </summary>
        public IShowMessage Message {
            get
            {
                // Setting null restores the default window message.
                if (m_message == null) { return ShowWindowMessage.Default; }
                return m_message;
            }
            set { m_message = value; }
        }
        /// <summary>
        /// If the prompt interface has not set, will set default 
        /// </summary>
        public IPromptForOpenFileName Prompt {
            get
            {
                if (m_prompt == null) { return PromptWindowForOpenFileName.Default; }
                return m_prompt;
            }
            set { m_prompt = value; }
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
        public string SuggestInitialDirectory {
            get
            {
                // Null or empty falls back to the folder stored in Options, which is read on each
                // access.
                if(String.IsNullOrEmpty(m_initial_dir)) { return Options.DefaultImportPrompDirtOr(Options.DefaultImportCatalogDir); }
                return m_initial_dir;
            }
            set
            {
                m_initial_dir = value;
            }
        }

        public bool NeedUpdateUISelection {
            get {
                return m_need_update_ui_selection;
            }
            set {
                m_need_update_ui_selection = value;
            }
        }
    }
}
