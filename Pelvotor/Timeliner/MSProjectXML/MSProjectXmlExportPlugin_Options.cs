/*
 * Registers a set of two boolean options, both defaulting to false, under a dotted root key when
 * the plugin loads, and removes that set by the same key when it unloads. The path constants build
 * each option's full key by joining the root and the option name with a dot.
 */
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Timeliner.MSProjectXML
{
    using LcUOption = PelvoTor.clr.LcUOption;
    using LcUExOptionSet = PelvoTor.clr.LcUExOptionSet;

    [Plugin("MSProjectXMLExportPlugin_Options", "Pelvotor")]
    [PluginLicense("YOUR_PLUGIN_LICENSE_KEY")]
    public class MSProjectXmlExportPlugin_Options : EventWatcherPlugin
    {
        #region Constants
        internal const string m_option_xml_root = "tools.lctimeliner.export.xml";
        internal const string m_option_fix_start_dates = "fix_start_dates";
        internal const string m_option_fix_duration = "fix_duration";

        /// <summary>
        /// For example, this gives "tools.lctimeliner.export.xml.fix_start_dates".
        /// </summary>
        internal const string m_option_fix_start_dates_path = m_option_xml_root + "." + m_option_fix_start_dates;
        internal const string m_option_fix_duration_path = m_option_xml_root + "." + m_option_fix_duration;
        #endregion //Constants

        public override void OnLoaded()
        {
            LcUExOptionSet options = new LcUExOptionSet();
            options.DefineBoolean(m_option_fix_start_dates, false);
            options.DefineBoolean(m_option_fix_duration, false);
            // The options are defined only inside the set, so they exist only while it stays
            // registered.
            LcUOption.DefineSet(m_option_xml_root, options, default(LcUOptionSetProfile), (LcUOptionSetFlag)2);
        }

        public override void OnUnloading()
        {
            // This uses the same root constant as the definition, so both steps always target one
            // key.
            LcUOption.Undefine(m_option_xml_root);
        }
    }
}
