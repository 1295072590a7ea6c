using System;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    /// <summary>
    /// When applied to an Assembly, this attribute is used to define the assembly's copyright statement.
    /// </summary>
    /// <remarks>
    /// The text of the copyright statement can be accessed using <see cref="AutodeskCopyrightAttribute.Text" />
    /// </remarks>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class AutodeskCopyrightAttribute : Attribute
    {
        /// <summary>
        /// Retrieve the copyright statement stored in the attribute.
        /// </summary>
        /// <remarks>
        /// The result may be an empty string, but can never be null.
        /// </remarks>
        public string Text
        {
            // The statement is a fixed literal, so it is never null and is identical in every
            // assembly carrying it. AllowMultiple = false allows at most one per assembly.
            get { return "Copyright 2010 Example Corp.  All rights reserved. This computer source code and related instructions and comments are the unpublished confidential and proprietary information of Example Corp. and are protected under United States and foreign intellectual property laws. They may not be disclosed to, copied or used by any third party without the prior written consent of Example Corp."; }
        }
    }
}
