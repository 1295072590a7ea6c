namespace Autodesk.Pelvotor.Timeliner.VM
{
    /// <summary>
    /// Interface validate new name based on context.
    /// </summary>
    public interface INameValidator
    {
        /// <summary>
        /// Returns whether newName is acceptable in the implementer's context.
        /// </summary>
        bool NameValid(string newName);
    }
}
