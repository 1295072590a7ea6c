/*
 * Declares an attribute that an assembly may carry at most once; its only member is a read-only
 * Text property returning a fixed notice string held in a constant, so every use of the attribute
 * reports identical text.
 */
using System;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class AutodeskCopyrightAttribute : Attribute
    {
        const string CopyrightText = "Copyright 2010 Example Corp.  All rights reserved. This computer source code and related instructions and comments are the unpublished confidential and proprietary information of Example Corp. and are protected under United States and foreign intellectual property laws. They may not be disclosed to, copied or used by any third party without the prior written consent of Example Corp.";

        public string Text
        {
            get
            {
                return CopyrightText;
            }
        }
    }
}	
