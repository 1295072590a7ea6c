/*
 * Writes the inspector's grid to a CSV file: one header row, then one row per item with each
 * property value pretty-printed. The overload without a path asks the user for a file and passes
 * it to the overload that does the writing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.InteropHelper;
using Autodesk.Pelvotor.OdViewDll;
using Application = Autodesk.Pelvotor.Api.Application;

namespace Autodesk.Pelvotor.SelectionInspector.VM
{
    class SelectionInspectorCSVExporter
    {
        public void Export(IEnumerable<string> headers, IEnumerable<ModelItemVM> items)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Title = Application.Resources.GetStringSafe("SelectionInspectorPanePlugin.Plugin.CSVExporter.Title"),
                Filter = "CSV (*.csv)|*.csv"
            };
            // Cancelling the dialog ends the export with nothing written.
            System.Windows.Forms.DialogResult result = saveFileDialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                string file = saveFileDialog.FileName;
                Export(headers, items, file);
            }
        }

        public void Export(IEnumerable<string> headers, IEnumerable<ModelItemVM> items, string file)
        {
            // An empty path is rejected the same way as a null one.
            if ( string.IsNullOrEmpty( file ) )
            {
                throw new ArgumentNullException(nameof(file));
            }

            // The current culture's list separator is used as the field delimiter, for example a
            // comma under en-US.
            string listSeparator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            using ( LcUCsvWriter writer = new LcUCsvWriter(listSeparator) )
            {
                // If the file cannot be opened, the method returns without writing and without
                // raising an error.
                if ( !writer.OpenFile( file, LcUCsvWriterEEncoding.LcuCsvEncodingUTF8 ) )
                {
                    return;
                }

                foreach ( string header in headers )
                {
                    writer.WriteField( header );
                }
                writer.ForceNewLine();
                // Rows line up with the headers because each item carries one property value per
                // column, in column order.
                foreach ( ModelItemVM item in items )
                {
                    foreach ( VariantData data in item.Properties )
                    {
                        data.PrettyPrint( out string value );
                        writer.WriteField( value );
                    }
                    writer.ForceNewLine();
                }
                writer.CloseFile();
            }
        }

    }
}
