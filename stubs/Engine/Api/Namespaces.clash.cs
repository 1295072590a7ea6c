// Engine stand-in: the clash engine plug-in's namespace the clash service imports (its classes stand
// under Api.Interop here).
namespace ClashPlugin.Roamer { }
