// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcUCsvWriterEEncoding, the encodings the engine's CSV
// writer writes in (the stand-in writes UTF-8).
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUCsvWriterEEncoding
    {
        LcuCsvEncodingUTF8,
    }
}
