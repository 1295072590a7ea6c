using System;

namespace PelvoTor.Gui.Utilities
{
    /// <summary>
    /// Instantiate this object and pass to many controls at once.
    /// </summary>
    public interface IInputValidator
    {
        #region Methods

        /// <summary>
        /// Return the validity of the given input string.
        /// </summary>
        ValidationState Validate(String value);

        #endregion Methods
    }
}
