// Engine stand-in: Autodesk.Pelvotor.Api.NamedConstant, an internal name with a display name.
namespace Autodesk.Pelvotor.Api
{
    public partial class NamedConstant
    {
        public NamedConstant(string name)
            : this(name, name)
        {
        }

        public NamedConstant(string name, string displayName)
        {
            Name = name ?? string.Empty;
            DisplayName = displayName ?? string.Empty;
        }

        public NamedConstant(int value, string name)
            : this(value, name, name)
        {
        }

        public NamedConstant(int value, string name, string displayName)
            : this(name, displayName)
        {
            Value = value;
        }

        public int Value { get; private set; }

        public string Name { get; private set; }

        public string DisplayName { get; private set; }

        public override bool Equals(object obj)
        {
            NamedConstant other = obj as NamedConstant;
            return other != null && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
