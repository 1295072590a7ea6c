/*
 * Wraps a FileOptions object for the lighting tab, exposing it and its m_roama_options as
 * properties set once in the constructor. FileOptionsDialog builds its lighting tab from
 * FileOptionsDialogVM.LightingVM instead.
 */
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;


namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// A view model onto the file options Lighting tab.
    /// </summary>
    internal class FileOptionsLightingVM : BaseVM
    {
        public FileOptionsLightingVM(FileOptions options)
            : base("FileOptionsLightingVM")
        {
            Options = options;
            RoamaOptions = options.m_roama_options;
        }

        public FileOptions Options { get; private set; }
        public RoamaOptionsPropertyVM RoamaOptions { get; private set; }
    }
}
