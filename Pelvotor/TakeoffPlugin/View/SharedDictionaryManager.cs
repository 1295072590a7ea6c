/*
 * Loads the view-model template resource dictionary from the assembly on first access and caches
 * it in a static field, so every later read of VMTemplates returns the same dictionary.
 */
using System.Windows;
using System.Windows.Resources;
using System.Windows.Controls;

using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    static class SharedDictionaryManager
    {
        private static ResourceDictionary m_spc_dictionary = null;
        internal static ResourceDictionary VMTemplates
        {
            get
            {
                if(m_spc_dictionary == null)
                {
                    m_spc_dictionary = ResourceDictionaryHelper.LoadDictionary("/Pelvotor;component/takeoffplugin/view/vmtemplatesdictionary.xaml");
                }
                return m_spc_dictionary;
            }
        }
    }
}
