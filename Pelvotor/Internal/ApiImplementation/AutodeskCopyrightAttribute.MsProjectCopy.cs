namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    using System;

    /// <summary>
    ///   <para>Copyright attribute class.</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class AutodeskCopyrightAttribute : Attribute
    {
        /// <summary>
        ///   <para>Gets the text of the copyright notice.</para>
        /// </summary>
        ///
        /// <value>
        ///   <para>The copyright string.</para>
        /// </value>
        public string Text
        {
            get
            {
                return "Copyright 2010 Northwind Labs, Inc.  All rights reserved. This computer source code and related instructions and comments are the unpublished confidential and proprietary information of Northwind Labs, Inc. and are protected under United States and foreign intellectual property laws. They may not be disclosed to, copied or used by any third party without the prior written consent of Northwind Labs, Inc.";
            }
        }
    }
}
