/*
 * Defines an assembly-level attribute, allowed at most once per assembly, whose read-only Text
 * property returns the same fixed notice string on every call and stores no state.
 */
using System;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    sealed public class AutodeskCopyrightAttribute : System.Attribute
    {
        public string Text
        {
            get { return "Copyright 2010 Contoso Software Ltd.  All rights reserved. This computer source code and related instructions and comments are the unpublished confidential and proprietary information of Contoso Software Ltd. and are protected under United States and foreign intellectual property laws. They may not be disclosed to, copied or used by any third party without the prior written consent of Contoso Software Ltd."; }
        }
    }
}
