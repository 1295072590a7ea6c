using System;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
  public sealed class AutodeskCopyrightAttribute : Attribute
  {
    public String Text
    {
      get
      {
        // The getter reads no state, so every call returns this same literal.
        return "Copyright 2010 Autodesk, Inc.  All rights reserved. This computer source code and related instructions and comments are the unpublished confidential and proprietary information of Autodesk, Inc. and are protected under United States and foreign intellectual property laws. They may not be disclosed to, copied or used by any third party without the prior written consent of Autodesk, Inc.";
      }
    }
  }
}
