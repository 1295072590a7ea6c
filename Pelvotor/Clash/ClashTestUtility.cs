/*
 * Builds lazily created, process-wide Prism commands for importing and exporting clash tests, plus
 * a helper that stops an element's tooltip from showing. Each command is built once from the first
 * non-null service passed in and cached in a static field, so later calls return it whatever
 * arguments they bring. If an event aggregator is supplied when the command is built, the
 * ImportExportTestsChanged event makes that command re-query its can-execute check.
 */
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Commands;
using Autodesk.Pelvotor.Api;
using System.Windows.Controls;
using System.Windows;
using System;

namespace Autodesk.Pelvotor.Clash
{
    static class ClashTestUtility
    {
        static DelegateCommand s_import_clash_tests = null;
        static DelegateCommand s_export_clash_tests = null;
        static IClashService s_import_export_service = null;

        /// <summary>
        /// Assigning an empty string replaces any existing tip, and marking ToolTipOpening as
        /// handled keeps WPF from opening one.
        /// </summary>
        internal static void DisableToolTip(FrameworkElement element)
        {
            element.ToolTip = string.Empty;
            element.ToolTipOpening += delegate (object s, ToolTipEventArgs e)
            {
                e.Handled = true;
            };
        }

        internal static DelegateCommand ImportTestsCommand(IClashService service, IEventAggregator aggregator)
        {
            // Until a non-null service arrives this returns null; once the command exists it is
            // returned as is, so the subscription below is added only once.
            if ((s_import_clash_tests == null) && (service != null))
            {
                if (s_import_export_service == null)
                {
                    s_import_export_service = service;
                }

                s_import_clash_tests = new DelegateCommand(service.ImportTests, service.CanImportTests);

                if (aggregator != null)
                {
                    aggregator.GetEvent<ImportExportTestsChanged>().Subscribe(
                        delegate (bool x)
                        {
                            // The event's bool payload is ignored; any change just makes bound
                            // controls ask CanImportTests again.
                            s_import_clash_tests.RaiseCanExecuteChanged();
                        }
                    );
                }
            }
            return s_import_clash_tests;
        }

        internal static DelegateCommand ExportTestsCommand(IClashService service, IEventAggregator aggregator)
        {
            if ((s_export_clash_tests == null) && (service != null))
            {
                if (s_import_export_service == null)
                {
                    s_import_export_service = service;
                }

                // Same caching rules as ImportTestsCommand, but the command calls ExportTests and
                // CanExportTests.
                s_export_clash_tests = new DelegateCommand(service.ExportTests, service.CanExportTests);

                if (aggregator != null)
                {
                    aggregator.GetEvent<ImportExportTestsChanged>().Subscribe(
                        delegate (bool x)
                        {
                            s_export_clash_tests.RaiseCanExecuteChanged();
                        });
                }
            }
            return s_export_clash_tests;
        }
    }
}
