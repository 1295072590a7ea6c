// Engine stand-in: Autodesk.Pelvotor.Api.Timeliner.TimelinerDataSourceProvider, the base of a plug-in
// that links the TimeLiner to an outside schedule ([Interface("TimelinerDataSourceProvider")]): it makes
// and updates data sources, checks their settings and imports their tasks. ImportTasks hands what the
// provider read to the main document's TimeLiner, which puts the tree under the data source's root task.
using System;

namespace Autodesk.Pelvotor.Api.Timeliner
{
    public abstract class TimelinerDataSourceProvider : Autodesk.Pelvotor.Api.Plugins.Plugin, IDisposable
    {
        private bool m_disposed;

        public abstract TimelinerDataSource CreateDataSource(string displayName);

        public abstract void UpdateDataSource(TimelinerDataSource dataSource);

        public abstract TimelinerValidateSettingsResult ValidateSettings(TimelinerDataSource dataSource);

        public abstract bool IsAvailable { get; }

        protected abstract TimelinerImportTasksResult ImportTasksCore(TimelinerDataSource dataSource);

        protected abstract void DisposeManagedResources();

        protected abstract void DisposeUnmanagedResources();

        /// <summary>
        /// Reads the data source's tasks (ImportTasksCore) and adds them to the main document's TimeLiner
        /// (the data source is added there first when the document does not hold one of its name).
        /// </summary>
        public TimelinerImportTasksResult ImportTasks(TimelinerDataSource dataSource)
        {
            TimelinerImportTasksResult result = ImportTasksCore(dataSource);
            Application.MainDocument.GetTimeliner().DataSourceImportTasks(dataSource, result);
            return result;
        }

        public void Dispose()
        {
            if (m_disposed)
                return;
            m_disposed = true;
            DisposeManagedResources();
            DisposeUnmanagedResources();
            GC.SuppressFinalize(this);
        }
    }
}
