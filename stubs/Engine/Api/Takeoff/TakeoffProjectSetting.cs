// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.TakeoffProjectSetting, how the document's takeoff project
// is set up.
namespace Autodesk.Pelvotor.Api.Takeoff
{
    public class TakeoffProjectSetting
    {
        public ConfigurationFileType ConfigurationFileType { get; set; }
    }
}
