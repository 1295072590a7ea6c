// Host API stand-in: Autodesk.Pelvotor.Api.ApplicationOptions, the application's options the command
// handlers read and set: the grids' (whether grids are shown, the engine's
// "interface.display.grids.enabled" option).
namespace Autodesk.Pelvotor.Api
{
    public class ApplicationOptions
    {
        public GridsOptions Grids { get; } = new GridsOptions();

        public class GridsOptions
        {
            private const string EnabledOption = "interface.display.grids.enabled";

            public bool Enabled
            {
                get
                {
                    bool value = false;
                    PelvoTor.clr.LcUOption.TryGetBoolean(EnabledOption, ref value);
                    return value;
                }
                set { PelvoTor.clr.LcUOption.SetBoolean(EnabledOption, value); }
            }
        }
    }
}
