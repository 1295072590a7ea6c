using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
  /// <summary>
  /// AllowMultiple = false lets an assembly carry this attribute at most once.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
  public sealed class AutodeskCopyrightAttribute
    : Attribute
  {
    public string Text
    {
      get 
      {
        // The same literal is returned on every read, so each tagged assembly reports identical
        // text.
        return @"Copyright 2010 Example Software, Inc.  All rights reserved. This computer source code and related instructions and comments are the unpublished confidential and proprietary information of Example Software, Inc. and are protected under United States and foreign intellectual property laws. They may not be disclosed to, copied or used by any third party without the prior written consent of Example Software, Inc.";
      }
    }
  }
}
