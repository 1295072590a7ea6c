using System;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    /// <summary>
    /// Allows the copyright message for the assembly to be set.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class AutodeskCopyrightAttribute : Attribute
    {
        public string Text
        {
            get
            {
                // The text is fixed and does not depend on any assembly metadata.
                return "Copyright 2010 Example Vendor, Inc.  All rights reserved. This computer source code and related instructions and comments are the unpublished confidential and proprietary information of Example Vendor, Inc. and are protected under United States and foreign intellectual property laws. They may not be disclosed to, copied or used by any third party without the prior written consent of Example Vendor, Inc.";
            }
        }
    }
}
