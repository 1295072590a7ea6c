using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Utilities;
using Microsoft.Practices.Prism.Commands;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    /// <summary>
    /// The data sources tab: the providers the user can add a data source with (the available
    /// "TimelinerDataSourceProvider" plug-ins), the document's data sources, and rebuilding a data source's
    /// tasks from its provider (its import puts them in the TimeLiner).
    /// </summary>
    public class DataSourcesTabVM : BaseTabVM
    {
        private readonly DocumentTimeliner m_doc_tl;
        private readonly DataSourceVMContainer m_data_sources = new DataSourceVMContainer();
        private DataSourceVM m_selected;
        private ICommand m_add;
        private ICommand m_delete;
        private ICommand m_rebuild;

        public DataSourcesTabVM()
            : base("TABS_DATA_SOURCES", "DataSourcesTabVM")
        {
            m_doc_tl = Application.MainDocument.GetTimeliner();
            // Unsubscribed in DisposeManaged; otherwise the document's timeliner keeps this tab
            // alive and reloading.
            m_doc_tl.Changed += OnTimelinerChanged;

            Providers = new ObservableCollection<DataSourceProviderVM>();
            // Only plug-ins declaring the provider interface are loaded. Those that don't load as
            // a provider or aren't available are left out.
            foreach (var record in Application.Plugins.PluginRecords)
            {
                if (!IsProvider(record))
                {
                    continue;
                }
                var provider = record.TryLoadPlugin() as TimelinerDataSourceProvider;
                if (provider != null && provider.IsAvailable)
                {
                    Providers.Add(new DataSourceProviderVM(provider));
                }
            }
            Reload();
        }

        /// <summary>Whether the plug-in implements the "TimelinerDataSourceProvider" interface.</summary>
        private static bool IsProvider(PluginRecord record)
        {
            // With inherit set to false, an attribute on a base type does not count.
            return record.PluginType.GetCustomAttributes(typeof(InterfaceAttribute), false)
                .Cast<InterfaceAttribute>().Any(a => a.Name == "TimelinerDataSourceProvider");
        }

        protected override void DisposeManaged()
        {
            m_doc_tl.Changed -= OnTimelinerChanged;
            base.DisposeManaged();
        }

        public ObservableCollection<DataSourceProviderVM> Providers { get; private set; }

        public ObservableCollection<NameBaseVM> DataSources
        {
            get { return m_data_sources.NameObjects; }
        }

        public DataSourceVM SelectedDataSource
        {
            get { return m_selected; }
            set
            {
                // An unchanged selection raises nothing.
                if (m_selected == value)
                {
                    return;
                }
                m_selected = value;
                // Delete and rebuild are enabled only while something is selected, so both
                // re-check on every change.
                OnPropertyChanged(PropertyUtils.GetName(() => SelectedDataSource));
                (DeleteDataSource as DelegateCommand<object>)?.RaiseCanExecuteChanged();
                (RebuildDataSource as DelegateCommand<object>)?.RaiseCanExecuteChanged();
            }
        }

        private void OnTimelinerChanged(object sender, SavedItemChangedEventArgs e)
        {
            // Only changes whose new or old item is a data source reload the list. AddDataSource
            // and DeleteDataSource change only the document and rely on this to refresh the view.
            if (e.NewItem is TimelinerDataSource || e.OldItem is TimelinerDataSource)
            {
                Reload();
            }
        }

        private void Reload()
        {
            // The old view models are replaced, so the selection is cleared first; any data source
            // change therefore deselects.
            SelectedDataSource = null;
            DataSources.Clear();
            foreach (var data_source in m_doc_tl.DataSources)
            {
                // Sharing the container keeps names made by CreateNewName unique among the listed
                // data sources.
                DataSources.Add(new DataSourceVM(data_source, m_data_sources));
            }
        }

        private TimelinerDataSourceProvider FindProvider(string id)
        {
            var record = Application.Plugins.FindPlugin(id);
            // Null when no plug-in has the id or the plug-in is not a provider.
            return record == null ? null : record.TryLoadPlugin() as TimelinerDataSourceProvider;
        }

        /// <summary>Adds a data source made by the provider whose id is the parameter (the provider asks what to link).</summary>
        public ICommand AddDataSource => m_add ?? (m_add = new DelegateCommand<object>(
            p =>
            {
                var provider = FindProvider(p as string);
                if (provider == null)
                {
                    return;
                }
                // Named after the provider and made unique among the listed data sources.
                var name = m_data_sources.CreateNewName(provider.PluginRecord.DisplayName);
                var data_source = provider.CreateDataSource(name);
                // A null data source adds nothing.
                if (data_source != null)
                {
                    m_doc_tl.DataSourceAddCopy(data_source);
                }
            }));

        public ICommand DeleteDataSource => m_delete ?? (m_delete = new DelegateCommand<object>(
            p =>
            {
                // Looked up by display name in the document; a negative index (no such name) does
                // nothing.
                int index = m_doc_tl.DataSources.IndexOfDisplayName(SelectedDataSource.Name);
                if (index >= 0)
                {
                    m_doc_tl.DataSourceRemoveAt(index);
                }
            }, p => SelectedDataSource != null));

        /// <summary>
        /// Imports the selected data source's tasks again: its provider updates it, checks its settings
        /// (showing its message when they won't do) and imports; a failed import shows its reason.
        /// </summary>
        public ICommand RebuildDataSource => m_rebuild ?? (m_rebuild = new DelegateCommand<object>(
            p =>
            {
                int index = m_doc_tl.DataSources.IndexOfDisplayName(SelectedDataSource.Name);
                if (index < 0)
                {
                    return;
                }
                var data_source = m_doc_tl.DataSources[index];
                var provider = FindProvider(data_source.DataSourceProviderId);
                if (provider == null)
                {
                    return;
                }
                // Updated before validating, so the check sees the provider's latest settings.
                provider.UpdateDataSource(data_source);
                var validation = provider.ValidateSettings(data_source);
                if (!validation.Success)
                {
                    NWMessageBox.Show(validation.DisplayMessage);
                    return;
                }
                try
                {
                    var result = provider.ImportTasks(data_source);
                    // Warnings are shown only when the option asks for them.
                    if (!string.IsNullOrEmpty(result.ImportWarning) && Options.ReportImportWarnings)
                    {
                        NWMessageBox.Show(result.ImportWarning);
                    }
                }
                catch (TimelinerDataSourceProviderException e)
                {
                    // Falls back to the status when the exception has no message. No other
                    // exception type is caught here.
                    NWMessageBox.Show(string.IsNullOrEmpty(e.Message) ? e.Status.ToString() : e.Message);
                }
            }, p => SelectedDataSource != null));

        /// <summary>
        /// Selecting the tab needs no work.
        /// </summary>
        protected override void SelectedChanged(bool selected)
        {
        }
    }
}
