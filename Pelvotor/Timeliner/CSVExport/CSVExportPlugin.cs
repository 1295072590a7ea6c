using Microsoft.Win32;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Timeliner.CSVExport
{
	using LcOpState = PelvoTor.clr.LcOpState;

	/// <summary>
	/// Export Interface.
	/// </summary>
	[InterfaceAttribute ("TimelinerTasksExport", "Pelvotor",
					 DisplayName = "Export CSV (non-localized)"),

	PluginLicense ("YOUR_PLUGIN_LICENSE_KEY"),

	// Override the name of this plugin in the UI
	Plugin ("CSVExportPlugin", "Pelvotor", DisplayName = "Export CSV (non-localized)"),

	// In this case this application, install the script as an addin
	AddInPlugin (AddInLocation.AddIn),

	// Allow for a localisable name for this plugin
	Strings ("Timeliner.CSVExport.name")

	]

	public class CSVExportPlugin : AddInPlugin
	{

		/// <summary>
		/// Runs the export after asking for a target file. Returns 1 on success and when the dialog
		/// is cancelled, and -1 when the export reports any failure status.
		/// </summary>
		override public int Execute (params string[] parameters)
		{
			bool bStatus = true;

			// Display a dialog to query the user for the output file name.			
			SaveFileDialog exportFileDlg = new SaveFileDialog ();
			exportFileDlg.Title = TryGetString ("CSV_Export_Dialog_Title");
			exportFileDlg.Filter = "CSV (*.csv)|*.csv";

			// ShowDialog returns a nullable bool, so cancel or close (false or null) skips the
			// export and leaves the result at success.
			if (exportFileDlg.ShowDialog () == true)
			{
				// Query the current document state.
				LcOpState state = (LcOpState)Pelvotor.Api.Application.MainDocument.State;
				string sFileName = exportFileDlg.FileName;

				{
					// Attempt to export the View.
					switch (LcTlCsvExportSWIG.Export (state, sFileName))
					{

						// Any status not listed here leaves bStatus true, so an unlisted status
						// counts as success.
						case LcOpPluginExportStatus.eExportSucceeded:
							bStatus = true;
							break;

						// Failed, skipped and save-required exports all show the same file-access
						// error naming the chosen path.
						case LcOpPluginExportStatus.eExportFailed:
						case LcOpPluginExportStatus.eExportSkipped:
						case LcOpPluginExportStatus.eExportRequiresSave:
							NWMessageBox.Show (string.Format (GetStringSafe ("CSV_Access_Fail{0}"), 
														       sFileName), 
											   NWMessageBox.Icon.Error);
							bStatus = false;
							break;

						// The export has failed to parse some data
						case LcOpPluginExportStatus.eExportInputFailure:
							bStatus = false;
							break;
					}
				}
			}

			return bStatus == true ? 1 : -1;
		}


        override public CommandState CanExecute()
        {
            CommandState returnState = new CommandState();
            // The command is enabled only when the export layer reports an export is possible, so
            // Execute is not reached otherwise.
            returnState.IsEnabled = LcTlCsvExportSWIG.IsExportAvailable();

            return returnState;
        }
    }


}
