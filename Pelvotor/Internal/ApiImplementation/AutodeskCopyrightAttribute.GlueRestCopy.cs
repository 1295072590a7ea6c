using System;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    /// <summary><para>Marking an assembly with <c Name="AutodeskCopyrightAttribute"/> identifies it as owned and copyrighted by 
    /// its maker. The copyright message is available through <c Name="Text"/>.</para>
    /// <para>This construct is intended to prevent accidental, or malicious,
    /// redistribution of our own private internal APIs.</para></summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class AutodeskCopyrightAttribute : Attribute
    {
        /// <summary>
        /// The copyright text. This should be the same, simple construct for all
        /// our code, so there is no point in providing a mutable field. Since it
        /// is immutable and true far all builds, there is no point in making it
        /// localisable either.
        /// </summary>
        public string Text
        {
            get
            {
                return copyright;
            }
        }

        /// <summary>
        /// Default constructor; it's the only thing we can do.
        /// </summary>
        public AutodeskCopyrightAttribute()
        { }

        /// <summary>
        /// The copyright text: 
        /// </summary>
        const string copyright =

"Copyright 2010 Northwind Traders, Inc.  All rights reserved. This computer source " +
"code and related instructions and comments are the unpublished confidential " +
"and proprietary information of Northwind Traders, Inc. and are protected under United " +
"States and foreign intellectual property laws. They may not be disclosed to, " +
"copied or used by any third party without the prior written consent of " +
"Northwind Traders, Inc.";
    }
}
