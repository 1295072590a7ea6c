// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcUCsvReaderEResult, what the engine's CSV tokenizer
// answers for a read: a field, the end of a record, the end of the file, or a read error.
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUCsvReaderEResult
    {
        OK,
        EOL,
        EOF,
        Error,
    }
}
