// Host API stand-in: Autodesk.Pelvotor.Api.NamedConstant, an integer value with a name and display name.
namespace Autodesk.Pelvotor.Api
{
    public class NamedConstant
    {
        public NamedConstant(int value, string name)
            : this(value, name, name)
        {
        }

        public NamedConstant(int value, string name, string displayName)
        {
            Value = value;
            Name = name;
            DisplayName = displayName;
        }

        public int Value { get; private set; }
        public string Name { get; private set; }
        public string DisplayName { get; private set; }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
