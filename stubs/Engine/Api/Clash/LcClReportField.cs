// Engine stand-in: one field of the clash report (Api.Interop LcClReportField): its name and whether
// the report lists it.
namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcClReportField
    {
        private readonly string m_name;
        public LcClReportField(string name, bool enabled) { m_name = name; Enabled = enabled; }
        public bool Enabled { get; set; }
        public void GetUserNameW(out string name) { name = m_name; }
        public bool GetEnabled() { return Enabled; }
    }
}
