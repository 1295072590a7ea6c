// Engine stand-in: Autodesk.Pelvotor.Api.Timeliner.TimelinerDataSourceField, a field (column) of a data
// source: its id in the source and the name shown for it. Undefined stands for "not mapped".
namespace Autodesk.Pelvotor.Api.Timeliner
{
    public class TimelinerDataSourceField
    {
        public static readonly TimelinerDataSourceField Undefined = new TimelinerDataSourceField(null, null);

        public TimelinerDataSourceField(string id, string displayName)
        {
            Id = id;
            DisplayName = displayName;
        }

        public string Id { get; private set; }

        public string DisplayName { get; private set; }

        public bool IsUndefined
        {
            get { return Id == null; }
        }

        public override bool Equals(object obj)
        {
            var other = obj as TimelinerDataSourceField;
            return other != null && other.Id == Id && other.DisplayName == DisplayName;
        }

        public override int GetHashCode()
        {
            return Id == null ? 0 : Id.GetHashCode();
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
