/*
 * Reports the linear units of the roamer state's current partition through the file-units
 * interface, or Unknown when there is no partition.
 */
namespace Autodesk.Pelvotor.Gui.Roamer
{
    public partial class MainWindow
    {
        public class FileUnitsImpl : CommonGUI.IFileUnits
        {
            public clr.LcOaUnit.Linear Units
            {
                get
                {
                    // Looked up again on every get, so the value follows whichever partition is
                    // current.
                    clr.LcOaPartition partition = PelvoTor.OdViewDll.Bridge.GetRoamerState().GetPartition();
                    if (partition == null)
                        return clr.LcOaUnit.Linear.Unknown;

                    return partition.GetLinearUnits();
                }
            }
        }
    }
}
