// Engine stand-in: Autodesk.Pelvotor.Api.Timeliner.TimelinerValidateSettingsResult, a provider's answer
// whether a data source's settings will do, with the message to show when they won't.
namespace Autodesk.Pelvotor.Api.Timeliner
{
    public class TimelinerValidateSettingsResult
    {
        public TimelinerValidateSettingsResult(bool success)
        {
            Success = success;
        }

        public bool Success { get; set; }

        public string DisplayCaption { get; set; }

        public string DisplayMessage { get; set; }

        public string DisplayDetails { get; set; }
    }
}
