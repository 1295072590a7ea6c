/*
 * Carries the boolean outcome of a text validation, set once in the constructor.
 */
using System;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    public class TextValidationResultChangedEventArgs : EventArgs
    {
        public TextValidationResultChangedEventArgs(bool result)
        {
            Result = result;
        }

        public bool Result { get; private set; }
    }
}
