using System.IO;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Gui.Common.VM;
using Microsoft.Practices.Prism.Commands;
using Plugin = Autodesk.Pelvotor.Api.Plugins.Plugin;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    /// <summary>
    /// Implements a VM for the exporter(s) modal dialog.
    /// </summary>
    public class ExportPluginVM : BaseVM
    {
        #region Construction
        /// <inheritdoc />
        public ExportPluginVM(AddInPlugin plugin)
            : base ("ExportPluginVM")
        {
            // Only the add-in id is kept; the loaded plugin is looked up again each time the
            // export runs.
            m_id = plugin.Id;
            m_display_name = plugin.PluginRecord.DisplayName;
            // The analytics id is built from the plugin record name, so each add-in gets its own
            // identifier.
            CipId = "dlg_Timeliner_Tasks_"+plugin.PluginRecord.Name+"_cxt";

            m_doc_tl = Autodesk.Pelvotor.Api.Application.MainDocument.GetTimeliner();
            // Task changes toggle the export availability, so the VM listens until disposed.
            m_doc_tl.Changed += OnTimelinerChanged;
        }
        #endregion

        #region Disposal

        /// <inheritdoc />
        protected override void DisposeManaged()
        {
            // The handler is detached first so no event reaches the command during base disposal.
            m_doc_tl.Changed -= OnTimelinerChanged;
            base.DisposeManaged();
        }
        #endregion

        #region Event Handling

        /// <summary>
        /// Delegation for timeliner events VM data changes
        /// </summary>
        private void OnTimelinerChanged (object sender, SavedItemChangedEventArgs args)
        {
            // Only task additions, removals or changes can alter the task count, so other items
            // are ignored.
            if (args.NewItem is TimelinerTask || args.OldItem is TimelinerTask)
            {
                ExportTasks.RaiseCanExecuteChanged();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read only access to the name of the plugin.
        /// </summary>
        public string DisplayName => m_display_name;

        /// <summary>
        /// The GUID for CIP
        /// </summary>
        public string CipId
        {
            get;
            private set;
        }
        #endregion

        #region TL Tasks Handling

        /// <summary>
        /// Command for TL tasks export/import
        /// </summary>
        public DelegateCommand<object> ExportTasks => m_export_tasks ?? (m_export_tasks = new DelegateCommand<object>
                                                      (
                                                          p =>
                                                          {
                                                              // The plugin is resolved and loaded at execution
                                                              // time; the cast assumes it is still an AddInPlugin.
                                                              var plugin = Api.Application.Plugins.FindPlugin(m_id).LoadedPlugin as AddInPlugin;
                                                              plugin.Execute();
                                                          },
                                                          p =>
                                                          {
                                                              // Export is offered only when the document has at
                                                              // least one task.
                                                              return m_doc_tl.Tasks.Count > 0;
                                                          }));
        #endregion

        #region Members

        /// <summary>
        /// Copy of the name of the plugin.
        /// </summary>
        private string m_display_name;

        /// <summary>
        /// Add in GUID
        /// </summary>
        private string m_id;

        /// <summary>
        /// Storage for TL task export command
        /// </summary>
        private DelegateCommand<object> m_export_tasks;

        /// <summary>
        /// Stream for querying the document TimeLiner
        /// </summary>
        private DocumentTimeliner m_doc_tl;

        #endregion
    }
}
