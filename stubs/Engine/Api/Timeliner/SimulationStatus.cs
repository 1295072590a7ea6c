// Engine stand-in: Autodesk.Pelvotor.Api.Timeliner.SimulationStatus, one status of a task type (its
// appearance mode and, for a custom appearance, the appearance's name).
namespace Autodesk.Pelvotor.Api.Timeliner
{
    public class SimulationStatus
    {
        public SimulationStatus()
        {
            AppearanceMode = SimulationAppearanceMode.None;
        }

        public SimulationStatus(SimulationAppearanceMode mode)
        {
            AppearanceMode = mode;
        }

        public SimulationAppearanceMode AppearanceMode { get; set; }

        public string SimulationAppearanceName { get; set; }

        public SimulationStatus CreateCopy()
        {
            return new SimulationStatus(AppearanceMode) { SimulationAppearanceName = SimulationAppearanceName };
        }
    }
}
