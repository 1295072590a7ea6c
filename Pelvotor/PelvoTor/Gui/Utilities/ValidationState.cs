namespace PelvoTor.Gui.Utilities
{
    /// <summary>
    /// Indicates the validity of a string value for the validator
    /// </summary>
    public enum ValidationState
    {
        /// <summary>
        /// Intermediate lies between Invalid and Valid: the input is not accepted yet, but editing
        /// it could make it valid.
        /// </summary>
        Invalid,

        Intermediate,

        Valid
    }
}
