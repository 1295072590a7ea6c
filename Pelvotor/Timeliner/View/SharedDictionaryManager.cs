/*
 * Loads the VM template resource dictionary from its pack path on first access. Every later caller
 * gets the same cached instance.
 */
using System.Windows;
using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.Timeliner.View
{
  internal static class SharedDictionaryManager
  {
    internal static ResourceDictionary VMTemplates
    {
      get
      {
        if( m_spc_dictionary == null )
        {
          m_spc_dictionary = ResourceDictionaryHelper.LoadDictionary( "/pelvotor.timeliner.plugin;component/View/VMTemplatesDictionary.xaml" );
        }
        return m_spc_dictionary;
      }
    }

    private static ResourceDictionary           m_spc_dictionary;
  }
}
