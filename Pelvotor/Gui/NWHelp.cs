/*
 * Shows context help either from a local compiled HTML Help file through Windows Forms Help or
 * from online wiki pages opened by the shell. Which one is used depends on whether the help-file
 * string starts with "WIKIHELP:". Callers use GetHelp to find the IHelp provider for a control,
 * then a ShowHelp or SearchHelp overload. These validate the input, then either build a URL (base
 * address, product, release version, language code, optional query) and pass it to ShowUrl, or
 * localise the file through GetLocaleHelp and open it. A local search opens the help viewer's
 * search pane and drives its native child windows. Static state is shared by every caller: the
 * ignore flag, a hidden owner Form and a cached licence check.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Interface.Native;
using Autodesk.Pelvotor.Gui.Logic;

namespace Autodesk.Pelvotor.Gui
{
    using PelvoTor.clr;
    using LcUError = PelvoTor.clr.LcUError;
    using LcUResource = PelvoTor.clr.LcUResource;
    using LcUSession = PelvoTor.clr.LcUSession;
    using LcOpSecurity = PelvoTor.clr.LcOpSecurity;
    using LcUOption = PelvoTor.clr.LcUOption;
    public class NWHelp
    {
        #region Interface

        /// <summary>
        /// Static backing field, so one flag governs help requests for the whole process.
        /// </summary>
        private static bool ignoreRequest;

        /// <summary>
        /// Property to indicate whether to ignore requests for help.
        /// This value is false by default and is reset after each request.
        /// For the Pelvotor user interface, this is set during shift-F1 or help mode.
        /// </summary>
        public static bool IgnoreHelpRequest
        {
            get
            {
                return ignoreRequest;
            }
            set
            {
                ignoreRequest = value;
            }
        }

        /// <summary>
        /// Traverse the tree upwards from the current control looking for one that implements the NWLogic.IHelp interface.
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        public static Interface.IHelp GetHelp(Control ctrl)
        {
            // Walks up from ctrl and returns the first control that implements IHelp. It returns
            // null on reaching a top-level Form or running out of parents. Forms that are not top
            // level are passed through like any other control.
            while (ctrl != null)
            {
                // Stop at top-level windows
                Form c = ctrl as Form;
                if (c != null && c.TopLevel)
                    return null;

                // Check for a helpable object
                Interface.IHelp h = ctrl as Interface.IHelp;
                if (h != null)
                    return h;

                // Go up the control hierarchy, also jumping windows boundaries using the Window ancestry
                Control parent = ctrl.Parent;
                // When Parent is null, the loop climbs native parent handles with GetParent until
                // one maps back to a managed Control through Control.FromHandle. If GetParent
                // reaches zero, parent stays null and the outer loop ends with null. Reading
                // ctrl.Handle creates the window handle if the control has none yet.
                for (IntPtr handle = ctrl.Handle; parent == null && handle != IntPtr.Zero; handle = User32.GetParent(handle), parent = Control.FromHandle(handle)) ;
                ctrl = parent;
            }

            return null;
        }

        /// <summary>
        /// Show the help for the specified IHelp object. Works in same manner as ShowHelp(helpObject.HelpFile, helpObject.HelpID).
        /// </summary>
        /// <param name="helpObject"></param>
        /// <returns></returns>
        public static bool ShowHelp(Interface.IHelp helpObject)
        {
            // helpObject must be non-null; its HelpFile and HelpID are read only when requests are
            // not being ignored, and the three-argument overload checks the flag again.
            if (IgnoreHelpRequest)
                return false;

            string helpFile = helpObject.HelpFile;
            string topicId = helpObject.HelpID;

            // Show help
            return ShowHelp(helpFile, topicId);
        }

        /// <summary>
        /// Display the help topic specified by the identifier in the helpFile.
        /// </summary>
        /// <param name="helpFile"></param>
        /// <param name="topicId"></param>
        /// <returns></returns>
        public static bool ShowHelp(string helpFile, string topicId)
        {
            // Delegates with suppressErrors false, so invalid input or a missing file produces a
            // message box.
            return ShowHelp(helpFile, topicId, false);
        }

        public static bool IsWikiHelp(string help_file_name)
        {
            // Case-sensitive prefix test; a null argument throws rather than returning false.
            return help_file_name.StartsWith("WIKIHELP:");
        }

        public static string ExtractWikiHelpProduct(string helpFile)
        {
            // Strips the first nine characters without checking for the prefix, so callers test
            // IsWikiHelp first, as every caller here does. Example: "WIKIHELP:ProdX" gives
            // "ProdX".
            return helpFile.Substring("WIKIHELP:".Length);
        }

        /// <summary>
        /// Display the help topic specified by the identifier in the helpFile.
        /// </summary>
        /// <param name="helpFile"></param>
        /// <param name="topicId"></param>
        /// <param name="suppressErrors"></param>
        /// <returns></returns>
        public static bool ShowHelp(string helpFile, string topicId, bool suppressErrors)
        {
            // The flag is set before validation. No return path in this method clears it, so later
            // calls return false until a caller resets IgnoreHelpRequest.
            if (IgnoreHelpRequest)
                return false;

            // Suppress future requests whilst help is active
            IgnoreHelpRequest = true;

            // Invalid help file
            if (string.IsNullOrEmpty(helpFile))
            {
                if (!suppressErrors)
                    NWMessageBox.Show(Api.Application.Resources.GetStringSafe("GenericGUI_HelpErrorMsg0"), Api.Application.Resources.GetStringSafe("GenericGUI_HelpErrorCaption"));
                return false;
            }

            // Invalid topic ID
            if (string.IsNullOrEmpty(topicId))
            {
                if (!suppressErrors)
                    NWMessageBox.Show(Api.Application.Resources.GetStringSafe("GenericGUI_HelpErrorMsg0"), Api.Application.Resources.GetStringSafe("GenericGUI_HelpErrorCaption"));
                return false;
            }

            bool result = true;
            // The wiki branch is taken only when the prefix is present and
            // DarkSkyUI.AllowDownloads_Wait returns true. Otherwise the whole string, prefix
            // included, goes through the local-file path below.
            if (IsWikiHelp(helpFile) && DarkSkyUI.AllowDownloads_Wait())
            {
                result = ShowWikiHelp(topicId, ExtractWikiHelpProduct(helpFile));
            }
            else
            {
                // Localise help file (for files that can be localised)
                string localisedHelpFile = string.Empty;
                if (!GetLocaleHelp(helpFile, ref localisedHelpFile))
                {
                    if (!suppressErrors)
                        NWMessageBox.Show(Api.Application.Resources.GetStringSafe("GenericGUI_HelpErrorMsg1") + helpFile, Api.Application.Resources.GetStringSafe("GenericGUI_HelpErrorCaption"));
                    return false;
                }

                // Builds the HTML Help "file::/topic" form. Example: "help.chm" and "intro" give
                // "help.chm::/intro.htm", and "intro.htm" is not extended again. The suffix test
                // is case-sensitive.
                string helpString = localisedHelpFile + "::/" + topicId;
                if (!topicId.EndsWith(".htm"))
                    helpString += ".htm";

                // Open help window
                if (m_dummy_help_window_parent == null)
                    m_dummy_help_window_parent = new Form();
                // A hidden Form is created once and reused as the owner for every local help
                // window opened here; it is never shown.
                Help.ShowHelp(m_dummy_help_window_parent, localisedHelpFile, HelpNavigator.Topic, helpString);
            }

            // Runs after either branch and whatever its result. With a development licence, a
            // modal dialog shows the raw topic ID, and the ignore flag is set again after the
            // dialog closes.
            if (DevelopmentLicense)
            {
                HelpTopicControl control = new HelpTopicControl(topicId);
                LogDialog dlg = new LogDialog(control, DialogButtons.OK, "Topic ID");
                dlg.ShowModal();

                IgnoreHelpRequest = true;
            }

            return result;
        }

        private static bool UseStagingServer
        {
            get
            {
                bool use_staging = false;
                // Reads the option on every call. use_staging stays false when the option cannot
                // be read.
                LcUOption.TryGetBoolean("general.environment.help.use_staging", ref use_staging);
                return use_staging;
            }
        }

        private static bool ShowWikiHelp(string topicId, string productName)
        {
            // Builds the topic URL and hands it to ShowUrl, which applies the download gate and
            // escaping.
            string url = BuildWikiHelpUrl(topicId, productName);
            return ShowUrl(url);
        }

        public static bool ShowUrl(string url)
        {
            // This always shows a message on refusal, since there is no suppressErrors parameter.
            // Wiki search reaches this check without any earlier gate.
            if (!DarkSkyUI.AllowDownloads_Wait())
            {
                // This should not be the case as background url checking should catch this case before showing help.
                NWMessageBox.Show(Api.Application.Resources.GetStringSafe("GenericGUI_HelpErrorMsg4"), Api.Application.Resources.GetStringSafe("GenericGUI_HelpErrorCaption"));
                return false;
            }

            // EscapeUriString percent-encodes characters such as spaces but leaves "?", "=" and
            // "&", so query strings built earlier keep their structure. Example: "?query=open
            // file" becomes "?query=open%20file".
            url = Uri.EscapeUriString(url);

            try
            {
                // Process.Start hands the URL to the shell, which opens the default handler. Any
                // exception is logged with the escaped URL and reported as false.
                System.Diagnostics.Process.Start(url);
                return true;
            }
            catch (Exception e)
            {
                LcUError.LogWideString("NWHelp: ShowUrl: Exception while invoking help (ShellExecute): " + e.ToString() + "\n");
                LcUError.LogWideString("NWHelp: ShowUrl: URL: " + url + "\n");
                return false;
            }
        }

        private static bool CanAccessOnline()
        {
            return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// Display a general help topic.
        /// </summary>
        /// <param name="helpFile">The help topic.</param>
        /// <returns></returns>
        public static bool ShowHelp(string helpFile)
        {
            // Invalid help file
            if (string.IsNullOrEmpty(helpFile))
            {
                // Unlike the topic overloads, this one neither reads nor sets IgnoreHelpRequest
                // and always shows message boxes on failure.
                NWMessageBox.Show(Api.Application.Resources.GetStringSafe("GenericGUI_HelpErrorMsg0"), Api.Application.Resources.GetStringSafe("GenericGUI_HelpErrorCaption"));
                return false;
            }

            if (IsWikiHelp(helpFile))
            {
                // Here a refused download reports HelpErrorMsg3 and stops, rather than falling
                // back to a local file as the topic overload does.
                if (!DarkSkyUI.AllowDownloads_Wait())
                {
                    NWMessageBox.Show(Api.Application.Resources.GetStringSafe("GenericGUI_HelpErrorMsg3"), Api.Application.Resources.GetStringSafe("GenericGUI_HelpErrorCaption"));
                    return false;
                }

                // An empty topic makes BuildWikiHelpUrl add no query, so the product landing page
                // opens.
                return ShowWikiHelp("", ExtractWikiHelpProduct(helpFile));
            }
            else
            {
                // Localise help file (for files that can be localised)
                string localisedHelpFile = string.Empty;
                if (!GetLocaleHelp(helpFile, ref localisedHelpFile))
                {
                    NWMessageBox.Show(Api.Application.Resources.GetStringSafe("GenericGUI_HelpErrorMsg1") + helpFile, Api.Application.Resources.GetStringSafe("GenericGUI_HelpErrorCaption"));
                    return false;
                }

                if (m_dummy_help_window_parent == null)
                    m_dummy_help_window_parent = new Form();
                // Without a topic, the local file opens on its table of contents.
                Help.ShowHelp(m_dummy_help_window_parent, localisedHelpFile, HelpNavigator.TableOfContents);
                return true;
            }
        }

        /// <summary>
        /// Show the default help search on standard Autodesk Pelvotor help file.
        /// </summary>
        /// <param name="searchString"></param>
        /// <returns></returns>
        public static bool SearchHelp(string searchString)
        {
            // DefaultHelpFile is null until someone assigns it; while it stays null, this reports
            // the invalid-file message.
            return SearchHelp(DefaultHelpFile, searchString, false);
        }

        /// <summary>
        /// Show the standard help file and search.
        /// </summary>
        /// <param name="searchString">The term to search for. No leading and trailing wild cards.</param>
        /// <param name="helpFile"></param>
        /// <param name="suppressErrors"></param>
        /// <returns></returns>
        public static bool SearchHelp(string helpFile, string searchString, bool suppressErrors)
        {
            // Invalid help file
            if (string.IsNullOrEmpty(helpFile))
            {
                if (!suppressErrors)
                    NWMessageBox.Show(Api.Application.Resources.GetStringSafe("GenericGUI_HelpErrorMsg0"), Api.Application.Resources.GetStringSafe("GenericGUI_HelpErrorCaption"));
                return false;
            }

            // Wiki search skips the download check at this point; ShowUrl performs it and shows
            // HelpErrorMsg4 on refusal.
            if (IsWikiHelp(helpFile))
            {
                return SearchWikiHelp(searchString, ExtractWikiHelpProduct(helpFile));
            }

            // Localise help file (for files that can be localised)
            string localisedHelpFile = string.Empty;
            if (!GetLocaleHelp(helpFile, ref localisedHelpFile))
            {
                if (!suppressErrors)
                    NWMessageBox.Show(Api.Application.Resources.GetStringSafe("GenericGUI_HelpErrorMsg1") + helpFile, Api.Application.Resources.GetStringSafe("GenericGUI_HelpErrorCaption"));
                return false;
            }

            // Once the file is localised, the search is driven through the native help viewer
            // window.
            return DoSearchInHelpDocument(localisedHelpFile, searchString);
        }

        private static bool SearchWikiHelp(string searchString, string productName)
        {
            string url = BuildWikiHelpSearchUrl(searchString, productName);
            return ShowUrl(url);
        }

        private static string BaseWikiHelpUrl()
        {
            // Chooses between two fixed base addresses from the option read by UseStagingServer.
            if (UseStagingServer)
            {
                return "https://help-staging.autodesk.com/view/";
            }
            else
            {
                return "https://help.autodesk.com/view/";
            }
        }

        /// <summary>
        /// Get the sytem language code for this product.
        /// </summary>
        public static string GetHelpLanguageCode()
        {
            string localeName;
            string langID;
            // Locales whose abbreviated name starts with "pt-" always map to "PTB". Every other
            // locale takes the resource string, with "ENU" passed as the fallback argument.
            LcUResource.SystemLanguage(out localeName, out langID, LcUResourceLocaleInfoType.Abbreviated);
            if (localeName.StartsWith("pt-"))
            {
                return "PTB";
            }

            return LcUResource.FindString("RoamerGui_Help_Language_Code", "ENU");
        }

        private static string GetWikiLandingPage(string productName)
        {
            string url = BaseWikiHelpUrl();
            string language = GetHelpLanguageCode();
            // The landing page is the base address followed by product, release version and
            // language, each followed by "/". Example: product "ProdX", version "5.1" and "ENU"
            // give base + "ProdX/5.1/ENU/".
            string version = LcUSession.GetWideString("session.version.release");
            url += productName + "/" + version + "/" + language + "/";
            return url;
        }

        public static string BuildWikiHelpUrl(string topicId, string productName)
        {
            // Beta builds get one fixed address whatever the topic or product.
            if (LcOpSecurity.IsBeta())
            {
                return "https://feedback.autodesk.com";
            }

            string url = GetWikiLandingPage(productName);

            if (!string.IsNullOrWhiteSpace(topicId))
            {
                // Example: "guid:AB12" appends "?guid=AB12", while "OpenFile" appends
                // "?contextId=OpenFile". An empty or whitespace topic appends nothing.
                if (topicId.StartsWith("guid:"))
                {
                    url += "?guid=" + topicId.Substring("guid:".Length);
                }
                else
                {
                    url += "?contextId=" + topicId;
                }
            }

            return url;
        }

        private static string BuildWikiHelpSearchUrl(string searchTerm, string productName)
        {
            string url = GetWikiLandingPage(productName);

            if (!string.IsNullOrWhiteSpace(searchTerm))
            {
                // The term is appended unencoded; ShowUrl escapes spaces and similar characters
                // later.
                url += "?query=" + searchTerm;
            }

            return url;
        }

        private static bool BuildHtmlHelpUrl(string fileName, string searchCommandName, string searchTerm, bool suppressErrors, out string url)
        {
            if (!LcUResource.FindLocalisedDataFile("html", fileName, out url))
            {
                if (!suppressErrors)
                    NWMessageBox.Show(Api.Application.Resources.GetStringSafe("GenericGUI_HelpErrorMsg1") + fileName, Api.Application.Resources.GetStringSafe("GenericGUI_HelpErrorCaption"));
                return false;
            }

            url = "file:///" + url.Replace("\\", "/");

            if (!string.IsNullOrWhiteSpace(searchTerm))
            {
                url += "?" + searchCommandName + "=" + searchTerm;
            }

            return true;
        }

        public static bool GetLocaleHelp(string helpFile, ref string localisedHelpFile)
        {
            try
            {
                // An existing path is used as given. Otherwise only the name part (for example
                // "help.chm" from "docs\help.chm") is looked up by FindLocalisedFile under the
                // application's startup folder. Any exception, such as a null or malformed path,
                // yields false.
                FileInfo fileInfo = new FileInfo(helpFile);
                if (File.Exists(helpFile))
                {
                    localisedHelpFile = helpFile;
                    return true;
                }

                return LcUResource.FindLocalisedFile(System.Windows.Forms.Application.StartupPath, fileInfo.Name, out localisedHelpFile);
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region Properties 

        // Whether the licence is a development licence, in which case more debugging info is available
        static bool DevelopmentLicense
        {
            get
            {
                // The licensing mode is read once and cached in two static fields. The match
                // ignores case, so "Development" also counts.
                if (!m_license_checked)
                {
                    if (String.Equals(LcUSession.GetWideString("licensing.mode"), "development", StringComparison.OrdinalIgnoreCase))
                    {
                        m_development_license = true;
                    }

                    m_license_checked = true;
                }
                return m_development_license;
            }
        }

        #endregion

        #region Internal HTML help search helper functions

        static bool DoSearchInHelpDocument(string localisedHelpFile, string searchString)
        {
            // 1. Open Search pane
            IntPtr topFrameHandle = new IntPtr(HHCtrl.HtmlHelp_FTS_Helper(IntPtr.Zero.ToInt32(), localisedHelpFile, (uint)HtmlHelpCommand.HH_DISPLAY_SEARCH));
            if (topFrameHandle == IntPtr.Zero)
                return false;

            // With no search term, leaving the search pane open counts as success.
            if (string.IsNullOrEmpty(searchString))
                return true;

            // 2. Get the search term edit box
            IntPtr tabFrameHandle = GetChildHandle(topFrameHandle, "HH Child", 2);
            if (tabFrameHandle == IntPtr.Zero)
                return false;

            IntPtr tabControlHandle = GetChildHandle(tabFrameHandle, "SysTabControl32", 1);
            if (tabControlHandle == IntPtr.Zero)
                return false;

            IntPtr tabItemHandle = GetChildHandle(tabControlHandle, "#32770", 1);
            if (tabItemHandle == IntPtr.Zero)
                return false;

            IntPtr comboBoxHandle = GetChildHandle(tabItemHandle, "ComboBox", 1);
            if (comboBoxHandle == IntPtr.Zero)
                return false;

            IntPtr editBoxHandle = GetChildHandle(comboBoxHandle, "Edit", 1);
            if (editBoxHandle == IntPtr.Zero)
                return false;

            // 3. Enter search term in edit box
            if (!User32.SetWindowText(editBoxHandle, searchString))
                return false;

            // 4. Query the help
            IntPtr queryButtonHandle = GetChildHandle(tabItemHandle, "Button", 2);
            if (queryButtonHandle == IntPtr.Zero)
                return false;

            User32.SendMessage(queryButtonHandle, 0x00F5 /*Win32.BM_CLICK*/, IntPtr.Zero, IntPtr.Zero);

            return true;
        }

        static IntPtr GetChildHandle(IntPtr parentHandle, string className, int index)
        {
            int i = 0;
            // Scans only direct children in z-order, counting those whose class name matches
            // exactly. It returns the child at which the count reaches index, so index is 1-based:
            // with index 2, the second matching child is returned. Class names are read into a
            // buffer of 255 characters.
            for (IntPtr childWindowHandle = User32.GetWindow(parentHandle, User32.GetWindow_Cmd.GW_CHILD); childWindowHandle != IntPtr.Zero; childWindowHandle = User32.GetWindow(childWindowHandle, User32.GetWindow_Cmd.GW_HWNDNEXT))
            {
                string windowClassName = default(string);
                int len = User32.GetClassName(childWindowHandle, ref windowClassName, 0XFF);
                if (len > 0 && windowClassName == className)
                    ++i;
                if (i == index)
                    return childWindowHandle;
            }

            return IntPtr.Zero;
        }

        #endregion

        #region Internal fields

        /// <summary>
        /// These static fields are shared by every call: the lazily created hidden help owner, the
        /// public default help file and the cached licence result.
        /// </summary>
        static Form m_dummy_help_window_parent = null;
        public static string DefaultHelpFile = null;
        static bool m_development_license = false;
        static bool m_license_checked = false;
        #endregion
    }

    #region Help debug control

    /// <summary>
    /// Body of the development-licence dialog in ShowHelp: a caption label and a text box holding
    /// the topic ID, arranged on a grid panel.
    /// </summary>
    internal class HelpTopicControl : LogComposite
    {
        public HelpTopicControl(string topic)
        {
            m_label.Text = "Topic ID:";
            AddControl(m_label);

            m_text.Text = topic;
            m_text.AutoSize = true;
            AddControl(m_text);

            IControlLayout layoutPanel = Layout.AddGridPanel();
            layoutPanel.LayoutProperties.Dock = DockPosition.None;

            // A label holding a single space fills the first grid cell ahead of the caption and
            // text box. All three controls are registered both with the composite through
            // AddControl and with the grid panel.
            LogLabel empty_column_filler = new LogLabel();
            empty_column_filler.Text = " ";
            AddControl(empty_column_filler);

            IControlLayoutItem layoutItem = layoutPanel.AddControl(empty_column_filler);
            layoutItem.CellProperties = new CellProperties(0, 0, NWDirection.None);

            IControlLayoutItem labelLayoutItem = layoutPanel.AddControl(m_label);
            labelLayoutItem.CellProperties = new CellProperties(1, 1, 1, 1, AlignH.None, AlignV.Center, NWDirection.None);

            IControlLayoutItem textLayoutItem = layoutPanel.AddControl(m_text);
            textLayoutItem.CellProperties = new CellProperties(2, 1, 1, 1, AlignH.None, AlignV.None, NWDirection.Horizontal);
        }

        /// <summary>
        /// Field initializers run before the constructor body, so both controls exist when the
        /// constructor sets their text and layout.
        /// </summary>
        LogLabel m_label = new LogLabel();
        LogTextBox m_text = new LogTextBox();
    }

    #endregion
}
