using System;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    /// <summary>
    /// Specifies a copyright to be applied to the installer of an assembly.
    /// This assembly-level attribute is usually applied in an AssemblyInfo.cs file.
    /// There can be only one copyright specified per assembly.
    /// This information is only used when installing the assembly.
    /// It will not change over the installed lifetime of the assembly and 
    /// will not affect the assembly file contents.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class AutodeskCopyrightAttribute : Attribute
    {
        /// <summary>
        /// The text to be used as the copyright declaration
        /// </summary>
        public string Text
        {
            get
            {
                // Fixed text that never depends on the assembly the attribute is applied to.
                return @"Copyright 2010 Example Software, Inc.  All rights reserved. This computer source code and related instructions and comments are the unpublished confidential and proprietary information of Example Software, Inc. and are protected under United States and foreign intellectual property laws. They may not be disclosed to, copied or used by any third party without the prior written consent of Example Software, Inc.";
            }
        } 
    }

}
