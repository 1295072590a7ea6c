using System.Data.Common;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff;
using Autodesk.Pelvotor.TakeoffPlugin.ViewModel;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Plugins;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
    public enum EndTransactionType
    {
        /// <summary>
        /// UnKnown is 0, the default, and is distinct from both Commit and Rollback.
        /// </summary>
        UnKnown,
        Commit,
        Rollback
    }

    /// <summary>
    /// The handler gets a PelvotorConnection and reports its outcome as an EndTransactionType
    /// value.
    /// </summary>
    public delegate EndTransactionType DatabaseExecuteHandler(PelvotorConnection connection);
}
