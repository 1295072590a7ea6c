// Engine stand-in: Autodesk.Pelvotor.Api.Interop.Timeliner.InwTimeLinerProject, an opened project of an older data source
// plug-in: its fields (1-based), its tasks (1-based, read after TaskCount) and the fields that give a
// task's GUID, start and end.
namespace Autodesk.Pelvotor.Api.Interop.Timeliner
{
    public interface InwTimeLinerProject
    {
        string Identifier { get; }
        string GUIDFieldID { get; set; }
        int FieldCount { get; }
        nwETLFieldFlags FieldFlags(int ndx1);
        string fieldid(int ndx1);
        string FieldName(int ndx1);
        int TaskCount { get; }
        InwTimeLinerTask Task(int ndx1);
        string StartFieldID { get; set; }
        string EndFieldID { get; set; }
    }
}
