/*
 * Backs the dialog that names a shared view and picks its parent folder, both for a new view
 * (NewView) and for renaming or moving one (EditView). The constructor subscribes to the views
 * tree's RefreshComplete event and asks the tree to refresh. When the refresh completes, the
 * folder list is rebound and the earlier folder choice is reapplied if it belongs to the
 * associated model. Folders offered for selection are root folders whose model_id equals the model
 * id passed in. Callers must Dispose it so the handler is removed from the tree obtained through
 * GetInstance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Common.VM;

using Autodesk.Bim360.Glue.Entities;
using Autodesk.Bim360.Glue.Entities.V1;
using Autodesk.Bim360.Glue.Entities.V3;
using Autodesk.Bim360.GlueAPIClient.Base;
using Autodesk.Pelvotor.Bim360.Properties;

namespace Autodesk.Pelvotor.Bim360.Views
{
    public class SaveViewDlgVM : BaseVM
    {
        /* Shared view name: technically can be 256 chars long
         * However a disparity between Windows path limitations and BIM 360 naming constraints 
         * means that 60 characters is a safer limit
        */
        internal const int VIEW_NAME_LIMIT = 60;
        public  enum Mode
        {
            NewView = 0,
            EditView = 1
        }

        public enum ExitStatus
        {
            OK = 0,
            Cancel = 1,
        }

        /// <summary>
        /// The mode and model id are stored before subscribing, because the refresh handler and
        /// SharedViewFolders filter folders by AssociatedModelId.
        /// </summary>
        public SaveViewDlgVM(Mode dlgMode, string associatedModelId)
            : base("SaveViewDlgVM")
        {
            ViewOperation = dlgMode;
            AssociatedModelId = associatedModelId;
            ViewsAndMarkupsTree.RefreshComplete += new EventHandler(ViewsTree_RefreshComplete);
            ViewsAndMarkupsTree.RequestRefresh();
        }

        protected override void DisposeManaged()
        {
            base.DisposeManaged();
            // A freshly built delegate still unsubscribes the handler, because C# delegate removal
            // matches on target and method rather than on the delegate instance.
            ViewsAndMarkupsTree.RefreshComplete -= new EventHandler(ViewsTree_RefreshComplete);
        }
        
        /* --------------- Dialog Properties  --------------- */

        public Mode ViewOperation
        {
            get;
            private set;
        }

        /// <summary>
        /// NewView embeds the loaded file's display name and EditView embeds the current view name.
        /// For example, the fallback "Rename/Move {0}" with ViewName "Level 2" gives "Rename/Move
        /// Level 2". The second argument is used when the pane has no string for the id, and any
        /// other mode yields an empty string.
        /// </summary>
        public string DialogTitle
        {
            get
            {
                string rval = string.Empty;
                switch (ViewOperation)
                {
                    case Mode.NewView:
                        {
                            rval = Bim360ViewsPane.GetLocalisedString("Bim360Views_SaveViewDlg_Title_Format", @"Create a shared view in {0}");
                            rval = string.Format(rval, LoadedFileName);
                            break;
                        }
                    case Mode.EditView:
                        {
                            rval = Bim360ViewsPane.GetLocalisedString("Bim360Views_EditViewDlg_Title_Format", @"Rename/Move {0}");
                            rval = string.Format(rval, ViewName);
                            break;
                        }
                }
                return rval;
            }
        }

        public string InstructionText
        {
            get
            {
                string rval = string.Empty;
                switch (ViewOperation)
                {
                    case Mode.NewView:
                        {
                            rval = Bim360ViewsPane.GetLocalisedString("Bim360Views_SaveViewDlg_Info", @"Name your new shared view and optionally choose a sub-folder.*");
                            break;
                        }
                    case Mode.EditView:
                        {
                            rval = Bim360ViewsPane.GetLocalisedString("Bim360Views_EditViewDlg_Info", @"Rename your shared view and choose a new folder.");
                            break;
                        }
                }
                return rval;
            }
        }

        /// <summary>
        /// Reads LoadedFile without a null check, so it relies on a model being loaded;
        /// CanCreateSharedView enables creation only when LoadedFile is non-null.
        /// </summary>
        public string LoadedFileName
        {
            get
            {
                return Bim360StateWatcher.GetInstance().LoadedFile.DisplayName;
            }
        }

        /* --------------- Properties  --------------- */

        private string m_view_name = String.Empty;
        /// <summary>
        /// The setter also raises HasValidViewName so validity bindings update with each edit;
        /// assigning an equal value raises nothing.
        /// </summary>
        public string ViewName
        {
            get
            {
                return m_view_name;
            }
            set
            {
                if (m_view_name != value)
                {
                    m_view_name = value;
                    OnPropertyChanged(() => ViewName);
                    OnPropertyChanged(() => HasValidViewName);
                }
            }
        }

        /// <summary>
        /// Instance property exposing the 60-character limit for the dialog to bind to.
        /// </summary>
        public int ViewNameLimit
        {
            get
            {
                return VIEW_NAME_LIMIT;
            }
        }

        /// <summary>
        /// IsNullOrWhiteSpace also rejects null and empty, so a name is valid only if it has a
        /// non-whitespace character: "  " is invalid and " a" is valid.
        /// </summary>
        public bool HasValidViewName
        {
            get
            {
                return (!String.IsNullOrEmpty(ViewName) && !String.IsNullOrWhiteSpace(ViewName));
            }
        }

        public ViewsAndMarkupsVMTree ViewsAndMarkupsTree
        {
            get
            {
                return ViewsAndMarkupsVMTree.GetInstance();
            }
        }

        /// <summary>
        /// The model whose folders may be chosen; assignment raises no property change.
        /// </summary>
        private string m_associated_model = String.Empty;
        protected string AssociatedModelId
        {
            get
            {
                return m_associated_model;
            }
            set
            {
                if (m_associated_model != value)
                {
                    m_associated_model = value;
                }
            }
        }

        /// <summary>
        /// Re-filters on every enumeration and looks only at top-level items, so root-level views,
        /// nested folders and other models' folders are excluded.
        /// </summary>
        public IEnumerable<ViewTreeItemVM> SharedViewFolders 
        {
            get
            {
                return ViewsAndMarkupsTree.RootItems.Where(x => ((x is ViewFolderVM) && 
                                                                (((ViewFolderVM)x).Data.model_id == AssociatedModelId)));
            }
        }

        private void ViewsTree_RefreshComplete(object sender, EventArgs e)
        {
            // Existing parent folder may no longer be available 
            ViewFolderVM originalSelection = SelectedFolder;
            // Rebind with retained selection
            OnPropertyChanged(() => SharedViewFolders);
            // Only useful if this was a view folder of the current model
            if (originalSelection != null && originalSelection.Data.model_id == AssociatedModelId)
            {
                // The setter ignores an equal value, so this takes effect only if SelectedFolder
                // changed while SharedViewFolders was rebound.
                SelectedFolder = originalSelection;
            }
        }

        private ViewFolderVM m_selected_folder = null;
        /// <summary>
        /// Keeps IsSelected in step with the choice: going from folder A to B clears A before
        /// flagging B, and assigning null clears A without flagging anything.
        /// </summary>
        public ViewFolderVM SelectedFolder
        {
            get
            {
                return m_selected_folder;
            }
            set 
            {
                if (value != m_selected_folder)
                {
                    if (m_selected_folder != null)
                    {
                        m_selected_folder.IsSelected = false;
                    }
                    m_selected_folder = value;
                    if (m_selected_folder != null)
                    {
                        m_selected_folder.IsSelected = true;
                    }
                    OnPropertyChanged(() => SelectedFolder);
                }
            }
        }

        /// <summary>
        /// With two loaded models this is true and with one it is false.
        /// </summary>
        public bool FolderAssistanceRequired
        {
            get
            {
                // The BIM 360 service throws an error when trying to view its tree of folders/views
                // if more than one model is combined & if the user has not created any views & folders for the combination
                return Bim360StateWatcher.GetInstance().LoadedModels.Count > 1;
            }
        }

    }
}
