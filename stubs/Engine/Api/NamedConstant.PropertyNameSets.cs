// Host API stand-in: NamedConstant as a NativeHandle (callers release its handle) and its user
// comparison, as 035's property name sets use them.
namespace Autodesk.Pelvotor.Api
{
    public partial class NamedConstant : NativeHandle
    {
        /// <summary>
        /// Same constant as the user sees it: the same internal name, or, where either has no
        /// internal name, the same display name.
        /// </summary>
        public bool UserEquals(NamedConstant other)
        {
            if ((object)other == null)
                return false;
            if (Name.Length != 0 && other.Name.Length != 0)
                return Name == other.Name;
            return DisplayName == other.DisplayName;
        }
    }
}
