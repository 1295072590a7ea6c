/*
 * Loads a ResourceDictionary from a relative component URI through Application.LoadComponent,
 * running the load inside AbortOnException.CallFunc.
 */
using System;
using System.Windows;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Common.View
{
  public static class ResourceDictionaryHelper
  {
    public static ResourceDictionary LoadDictionary(string uri)
    {
      return AbortOnException.CallFunc(LoadDictionaryInner, uri);
    }

    private static ResourceDictionary LoadDictionaryInner(string uri)
    {
      var src = new Uri(uri, UriKind.Relative);
      return (ResourceDictionary) Application.LoadComponent(src);
    }
  }
}
