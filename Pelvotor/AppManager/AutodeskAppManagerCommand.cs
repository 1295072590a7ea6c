/*
 * Registers a launcher add-in that starts an executable stored beside this plugin's assembly. It
 * passes that executable fixed arguments followed by a language code taken from the current UI
 * thread's culture.
 */
using System.Diagnostics;

namespace Autodesk.Pelvotor.AppManager
{
    [Autodesk.Pelvotor.Api.Plugins.Plugin("AutodeskAppManagerCommand", "Pelvotor", 
    DisplayName = "App Manager")]
    [Autodesk.Pelvotor.Internal.ApiImplementation.PluginLicense("<plugin-license-key>")]
    [Autodesk.Pelvotor.Api.Plugins.AddInPlugin(Api.Plugins.AddInLocation.Launcher, CanToggle = false, LoadForCanExecute = true)]
    public class AutodeskAppManagerCommand : Autodesk.Pelvotor.Api.Plugins.AddInPlugin
    {
        /// <summary>
        /// Chinese tags keep their region or script part, so "zh-TW" stays "zh-TW", while other
        /// tags shrink to two letters, so "en-US" becomes "en".
        /// </summary>
        private string ISOLangCode
        {
            get
            {
                string tagKey=System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag;
                if (tagKey.Substring(0,2) == "zh")
                {
                    return tagKey;
                }
                else
                {
                    tagKey = tagKey.Substring(0,2);
                }
                return tagKey;
            }
        }

        /// <summary>
        /// Plugin entry point.
        /// </summary>
        public override int Execute(params string[] parameters)
        {
            ProcessStartInfo procInfo = new ProcessStartInfo();
            // The path is built from the executing assembly's folder, so the current working
            // directory does not matter.
            procInfo.FileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "./AppManager.exe");
            procInfo.Arguments = "NAVMAN NAVSIM /L " + ISOLangCode;
            procInfo.Verb = "Open";
            // The method does not wait for the started process and returns 0 however that process
            // ends.
            Process.Start(procInfo);
            return 0;
        }
    }
}
