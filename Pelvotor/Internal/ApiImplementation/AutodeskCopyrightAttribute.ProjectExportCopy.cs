/*
 * Declares an attribute that may be applied only to an assembly, and at most once per assembly
 * because AllowMultiple is false; its read-only Text property is the whole payload.
 */
using System;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    /// <summary>
    /// Provides the copyright notice for the assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly,AllowMultiple=false)]
    public sealed class AutodeskCopyrightAttribute : Attribute
    {
        /// <summary>
        /// The string giving the copyright.
        /// </summary>
        public string Text
        {
            // No field backs the getter and nothing is computed, so every call returns the same
            // literal and there are no constructor arguments to set.
            get
            {
                return ("Copyright 2010 Example Vendor, Inc.  All rights reserved. This computer source code and related instructions and comments are the unpublished confidential and proprietary information of Example Vendor, Inc. and are protected under United States and foreign intellectual property laws. They may not be disclosed to, copied or used by any third party without the prior written consent of Example Vendor, Inc.");
            }
        }
    }
}
