// Engine stand-in: the document runs a hyperlink of a model item: the link's command (a URL or a
// file) is handed to the shell.
using System.Diagnostics;

namespace PelvoTor.clr
{
    public partial class LcOwDocument
    {
        public void ShellExecuteCmd(string command, Autodesk.Pelvotor.Api.ModelItem item)
        {
            Process.Start(new ProcessStartInfo(command) { UseShellExecute = true });
        }
    }
}
