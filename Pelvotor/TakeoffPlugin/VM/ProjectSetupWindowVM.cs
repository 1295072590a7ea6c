using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.NodeUtility;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Utility;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// View model of the project setup wizard (ProjectSetupWindow): its catalog page (a listed catalog
    /// of the catalogs folder, or a catalog file browsed to), units page, properties page, and the
    /// creation of the takeoff project, which imports the chosen catalog into the document's takeoff
    /// database and marks the project set up.
    /// </summary>
    public class ProjectSetupWindowVM : BaseVM
    {
        private bool m_use_listed_catalog = true;
        private CatalogInfo m_selected_catalog;
        private string m_browsed_catalog;
        private TakeoffUnitSystem m_unit_system = TakeoffUnitSystem.Metric;
        private IShowMessage m_message;

        public ProjectSetupWindowVM() : base("ProjectSetupWindowVM")
        {
            ListedCatalogs = new ObservableCollection<CatalogInfo>();
            CatalogSources = new ObservableCollection<CatalogSource>();
            TakeoffProperties = new ObservableCollection<TakeoffPropertyNode>();
            ProjectSetupUtilities.LoadListedCatalogs(ListedCatalogs);
            ProjectSetupUtilities.LoadCatalogSources(CatalogSources);
            m_selected_catalog = ListedCatalogs.FirstOrDefault();
            LoadProperties();
        }

        public ObservableCollection<CatalogInfo> ListedCatalogs { get; private set; }

        public ObservableCollection<CatalogSource> CatalogSources { get; private set; }

        public ObservableCollection<TakeoffPropertyNode> TakeoffProperties { get; private set; }

        public string PropertiesErrorMessage { get; private set; }

        /// <summary>True: the catalog is one of ListedCatalogs; false: the file BrowsedCatalog.</summary>
        public bool UseListedCatalog
        {
            get { return m_use_listed_catalog; }
            set { m_use_listed_catalog = value; OnPropertyChanged(); }
        }

        public CatalogInfo SelectedCatalog
        {
            get { return m_selected_catalog; }
            set { m_selected_catalog = value; OnPropertyChanged(); }
        }

        public string BrowsedCatalog
        {
            get { return m_browsed_catalog; }
            set { m_browsed_catalog = value; OnPropertyChanged(); }
        }

        public TakeoffUnitSystem UnitSystem
        {
            get { return m_unit_system; }
            set
            {
                if (m_unit_system == value)
                    return;
                m_unit_system = value;
                OnPropertyChanged();
                LoadProperties();
            }
        }

        /// <summary>The catalog file the project is created with; null for none.</summary>
        public string CatalogFile
        {
            get
            {
                if (UseListedCatalog)
                    return SelectedCatalog == null || SelectedCatalog.IsEmpty ? null : SelectedCatalog.FullPath;
                return string.IsNullOrEmpty(BrowsedCatalog) ? null : BrowsedCatalog;
            }
        }

        /// <summary>Tells the user why the catalog does not import; ShowWindowMessage by default.</summary>
        public IShowMessage Message
        {
            get { return m_message ?? ShowWindowMessage.Default; }
            set { m_message = value; }
        }

        /// <summary>The catalog page's check (a WizardValidationDelegate): a browsed catalog must exist.</summary>
        public bool ValidateCatalogPage()
        {
            return UseListedCatalog || File.Exists(BrowsedCatalog);
        }

        /// <summary>
        /// Creates the takeoff project: imports the chosen catalog, if any, then marks the document's
        /// takeoff set up.
        /// </summary>
        public bool CreateProject()
        {
            if (!ValidateCatalogPage())
                return false;
            string file = CatalogFile;
            if (file != null)
            {
                var import = new ImportCatalog { Prompt = new CatalogFilePrompt(file), Message = Message };
                import.Import(new DatabaseCatalogImporter());
            }
            Autodesk.Pelvotor.Api.Application.MainDocument.GetTakeoff().SetHasSetUp(true);
            return true;
        }

        private void LoadProperties()
        {
            string error_message;
            ProjectSetupUtilities.LoadTakeoffProperties(UnitSystem, TakeoffProperties, out error_message);
            PropertiesErrorMessage = error_message;
        }

        // The wizard has chosen the file: the import asks no further.
        private sealed class CatalogFilePrompt : IPromptForOpenFileName
        {
            private readonly string m_file;

            public CatalogFilePrompt(string file) { m_file = file; }

            public bool PromptForFilename(string caption, string filter, string initial_dir, out string file_name)
            {
                file_name = m_file;
                return true;
            }
        }
    }
}
