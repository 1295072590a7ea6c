/*
 * Shows a WPF open-file dialog and reports the chosen path through the IPromptForOpenFileName
 * contract; Default is a shared instance.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Microsoft.Win32;
using Syncfusion.Windows.Tools.Controls;
using System.Windows;
using System.Windows.Interop;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
  public class PromptWindowForOpenFileName : IPromptForOpenFileName
  {
    public static readonly PromptWindowForOpenFileName Default = new PromptWindowForOpenFileName();

    public bool PromptForFilename(string caption, string filter, 
        string suggestedInitialDir, out string outFilename)
    {
      var ofd = new OpenFileDialog();

      if (caption != null)
        ofd.Title = caption;

      ofd.Filter = filter;

      ofd.InitialDirectory = suggestedInitialDir;

      var result = ofd.ShowDialog();

      // ShowDialog returns a nullable bool. Only true counts as accepted; false or null produces
      // an empty filename and a false result.
      if(result.HasValue && result.Value)
      {
        outFilename = ofd.FileName;
        return true;
      }

      outFilename = string.Empty;

      return false;
    }
  }
}
