// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Timeliner.InwTimeLinerImpl, the older TimeLiner's COM interface of a data
// source plug-in (registered by ProgId): it is handed the TimeLiner container and opens a project by its
// identifier. The host side is TimelinerComDataSourceProvider. Called members only.
namespace Autodesk.Pelvotor.Api.Interop.Timeliner
{
    public interface InwTimeLinerImpl
    {
        object get_TimeStamp(string input);
        bool IsValid();
        void InitPlugin(InwTimeLinerContainer container);
        InwTimeLinerProject OpenProject(string identifier, ref string resolvedIdentifier);
        string DisplayName { get; }
        string InternalName { get; }
        string IdentifierFilter { get; }
        nwETLIdentifierType IdentifierType { get; }
        double InternalVersion { get; }
    }
}
