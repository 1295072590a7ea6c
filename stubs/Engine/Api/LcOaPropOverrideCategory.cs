// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOaPropOverrideCategory, one user-defined ("override")
// property category of a model item: its user name and properties, kept and read back. Its name is one
// NamedConstant for the category's life, so callers can match it by reference.
namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOaPropOverrideCategory
    {
        private NamedConstant m_name = new NamedConstant(GetInternalPropName() + "_cat", "");
        private DataPropertyCollection m_props = new DataPropertyCollection();

        public static string GetInternalPropName() { return "LcOaPropOverrideCat"; }

        public NamedConstant GetName() { return m_name; }
        public void SetUserName(string name) { m_name = new NamedConstant(m_name.Name, name); }
        public DataPropertyCollection GetProperties() { return new DataPropertyCollection(m_props); }
        public void SetProperties(DataPropertyCollection props) { m_props = new DataPropertyCollection(props); }
    }
}
