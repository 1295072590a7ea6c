/*
 * Declares an assembly-level attribute whose only member returns a fixed notice string.
 */
namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    using System;

    /// <summary>
    /// Limited to assemblies and to one use each, so applying it twice to one assembly fails to
    /// compile.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class AutodeskCopyrightAttribute : Attribute
    {
        /// <summary>
        /// There is no field or constructor argument, so applying the attribute sets nothing, and
        /// every read returns the same constant text.
        /// </summary>
        public string Text => "Copyright 2010 Example Software, Inc.  All rights reserved. " +
                              "This computer source code and related instructions and comments are the unpublished " +
                              "confidential and proprietary information of Example Software, Inc. " +
                              "and are protected under United States and foreign intellectual property laws. " +
                              "They may not be disclosed to, copied or used by any third party without " +
                              "the prior written consent of Example Software, Inc.";
    }
}
