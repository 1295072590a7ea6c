/*
 * View models for timeliner data sources and their providers. The provider view model copies the
 * display name and id once. DataSourceVM copies a data source's name, provider and project, pushes
 * renames back to the main document's timeliner, and refreshes its fields from a newer data
 * source. The container lazily creates the observable collection that holds these name objects.
 */
using System;
using System.Linq.Expressions;
using System.ComponentModel;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    public class DataSourceProviderVM : BaseVM
    {
        private String m_name;
        private String m_id;

        /// <summary>
        /// Values are copied once here and never refreshed afterwards.
        /// </summary>
        internal DataSourceProviderVM(TimelinerDataSourceProvider provider):
            base("DataSourceProviderVM")
        {
            m_name = provider.PluginRecord.DisplayName;
            m_id = provider.Id;
        }

        public String Name { get{ return m_name; } }
        public String Id { get { return m_id; } }
    }

    public class DataSourceVM : NameBaseVM
    {
        private String m_provider;
        private String m_project_source;
        private DocumentTimeliner m_doc_tl;

        internal DataSourceVM(TimelinerDataSource datasource, INameValidator validator) :
            base(validator)
        {
            SetNameFromModel(datasource.DisplayName);
            m_provider = datasource.DataSourceProviderName;
            m_project_source = datasource.ProjectIdentifier;
            // The timeliner is captured at construction, so later renames go to this document's
            // timeliner.
            m_doc_tl = Autodesk.Pelvotor.Api.Application.MainDocument.GetTimeliner();
        }

        public String Provider {get { return m_provider; }}
        public String Project { get { return m_project_source; } }

        /// <summary>
        /// Finds the data source's index by searching for the current Name among the display names,
        /// then renames the entry at that index.
        /// </summary>
        protected override void UpdateNameToModel(string newName)
        {
            m_doc_tl.DataSourceEditDisplayName(m_doc_tl.DataSources.IndexOfDisplayName(Name), newName);
        }

        /// <summary>
        /// Raises a change notification only for fields whose value actually differs, so an
        /// identical refresh notifies nothing. The name goes through SetNameFromModel rather than
        /// the rename path.
        /// </summary>
        public void UpdateProperties(TimelinerDataSource newDataSource)
        {
            SetNameFromModel(newDataSource.DisplayName);
                
            if (m_provider != newDataSource.DataSourceProviderName)
            {
                m_provider = newDataSource.DataSourceProviderName;
                OnPropertyChanged(PropertyUtils.GetName(() => Provider));
            }

            if (m_project_source != newDataSource.ProjectIdentifier)
            {
                m_project_source = newDataSource.ProjectIdentifier;
                OnPropertyChanged(PropertyUtils.GetName(() => Project));
            }
        }
    }

    public class DataSourceVMContainer : NameVMContainer
    {
        private System.Collections.ObjectModel.ObservableCollection<NameBaseVM> m_data_sources;
        public override System.Collections.ObjectModel.ObservableCollection<NameBaseVM> NameObjects
        {
            // The collection is created on first access and then reused.
            get { return m_data_sources ?? (m_data_sources = new System.Collections.ObjectModel.ObservableCollection<NameBaseVM>()); }
        }
    }
}
