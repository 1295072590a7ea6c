// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.TakeoffColumnDefinition, a fixed column of a takeoff
// table: its database name and the name shown for it.
namespace Autodesk.Pelvotor.Api.Takeoff
{
    public class TakeoffColumnDefinition
    {
        public TakeoffColumnDefinition(string name, string sqlType, string displayName = null)
        {
            Name = name;
            SqlType = sqlType;
            DisplayName = displayName ?? name;
        }

        public string Name { get; private set; }
        public string DisplayName { get; private set; }
        internal string SqlType { get; private set; }
    }
}
