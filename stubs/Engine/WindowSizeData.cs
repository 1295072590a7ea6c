// Engine stand-in: WindowSizeData.Apply (Autodesk.Pelvotor.Roamer.Interop.WindowSizeData, partial),
// which hands the render window size settings to the engine. The engine keeps the last settings applied;
// there is no render window here to resize.
namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class WindowSizeData
    {
        internal static WindowSizeData Applied { get; private set; }

        public void Apply()
        {
            Applied = (WindowSizeData)MemberwiseClone();
        }
    }
}
