// Written from its callers (CustomizeScaleDockPanePlugin): no file held it.
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// The view model of the set-scale-by-measurement dock pane (one for the application).
    /// </summary>
    public class CustomizeScaleVM : BaseVM
    {
        private static CustomizeScaleVM s_instance;

        private CustomizeScaleVM()
            : base("CustomizeScaleVM")
        {
        }

        public static CustomizeScaleVM Instance
        {
            get { return s_instance ?? (s_instance = new CustomizeScaleVM()); }
        }
    }
}
