// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.ConfigurationFileType, the kind of configuration a
// takeoff project was set up with (items holding steps and step resources, or resources straight under
// items, …).
namespace Autodesk.Pelvotor.Api.Takeoff
{
    public enum ConfigurationFileType
    {
        WorkflowTableConfigurationFile = 0,
        WorkflowTableConfigurationFileCSV,
        Human,
        Item,
        Resource,
        AssemblyData,
        Backward,
        Detailed,
        Efficient,
        Enterprise,
        Extended,
        FBX,
        Roadway,
        XLSX,
        eConfigurationFileUac,
        eConfigurationFileXml
    }
}
