using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Roamer.AIRLook;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Autodesk.Pelvotor.Roamer.Interop;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using LcUError = PelvoTor.clr.LcUError;
    using LcUResource = PelvoTor.clr.LcUResource;
    using LcUSession = PelvoTor.clr.LcUSession;

    /// <summary>
    /// Class representing an item in the MRU recent files/pinned list.
    /// Will be marshalled to JavaScript so all Public members will be
    /// exposed to allow interaction with HTML/JavaScript.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class HomeScreenMRUItem
    {
        public string Path { get; private set; }
        public string DisplayLocation { get; private set; }
        public string DisplayName { get; private set; }
        public DateTime LastOpened { get; private set; }
        public bool IsPinned { get; private set; }
        public bool IsRemote { get; private set; }
        public bool FileExists { get; private set; }
        public string Icon { get; private set; }

        public HomeScreenMRUItem(MRUItem item)
        {
            Path = item.LogicalPath;

            LastOpened = item.LastOpened;
            IsPinned = item.Pinned;
            IsRemote = (LcUFileURL.GetURLType(item.LogicalPath) == LcUFileURLURLType.Remote);

            if (IsRemote)
            {
                FileExists = true;
            }
            else
            {
                FileExists = File.Exists(Path);
            }

            DisplayLocation = (IsRemote && !item.LogicalPath.StartsWith("http", true, null))
                ? LcUResource.FindString("RoamerGUI.AIRLook.AppMenu.FileRemote", "Remote file.")
                : Path;

            SetIcon(item.LogicalPath);

            if (string.IsNullOrEmpty(item.DisplayName))
            {
                // Compute display name here since the default
                //  only has the time and handles the virtual nature
                DisplayName = System.IO.Path.GetFileName(item.LogicalPath);
            }
            else
            {
                DisplayName = item.DisplayName;
            }
        }

        private void SetIcon(string path)
        {
            System.Windows.Media.ImageSource image = NWAppMenu.GetMRUItemIcon(path, false);
            if (image is null)
            {
                Icon = string.Empty;
                return;
            }
            System.Windows.Media.Imaging.PngBitmapEncoder encoder = new PngBitmapEncoder();
            if (image is System.Windows.Media.Imaging.BitmapSource bitmap)
            {
                encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmap));
                using (MemoryStream stream = new MemoryStream())
                {
                    encoder.Save(stream);
                    byte[] imageBytes = stream.ToArray();
                    Icon = "data:image/jpg;base64," + System.Convert.ToBase64String(imageBytes);
                }
            }
            else
            {
                Icon = string.Empty;
            }
        }
    }


    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class ExternalLink
    {
        public string Title { get; set; }
        public string Link { get; set; }
    }

    /// <summary>
    /// Class representing a home screen extension plugin.
    /// Will be marshalled to JavaScript so all Public members will be
    /// exposed to allow interaction with HTML/JavaScript.
    /// </summary>
    public class HomeScreenExtensionPlugin
    {
        Api.Plugins.HomeScreenExtensionPlugin _pluginImpl;
        public HomeScreenExtensionPlugin(Api.Plugins.HomeScreenExtensionPlugin pluginImpl)
        {
            _pluginImpl = pluginImpl;
        }

        public string FrameUrl
        {
            get { return _pluginImpl.FrameUrl.AbsoluteUri; }
        }

        public string ErrorHtml
        {
            get { return _pluginImpl.GetErrorHtml(Error); }
        }

        public string HostObjectName
        {
            get { return _pluginImpl.HostObjectName; }
        }

        public object HostObject
        {
            get { return _pluginImpl.HostObject; }
        }

        public string[] HostObjectOrigins
        {
            get { return _pluginImpl.GetHostObjectOrigins(); }
        }

        internal HomeScreenError Error { get; set; }
    }

    /// <summary>
    /// Class representing a home screen extension.
    /// Will be marshalled to JavaScript so all Public members will be
    /// exposed to allow interaction with HTML/JavaScript.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class HomeScreenExtension
    {
        HomeScreenExtensionPluginRecord _pluginRecord;
        HomeScreenExtensionPlugin _plugin;

        public HomeScreenExtension(HomeScreenExtensionPluginRecord pluginRecord)
        {
            _pluginRecord = pluginRecord;
            DisplayName = _pluginRecord.DisplayName;
            FrameName = string.Format("{0}{1}", _pluginRecord.Name, _pluginRecord.DeveloperId);
            AlwaysDisplayErrorHtml = false;
        }

        internal HomeScreenExtension(string displayName, string frameName, bool alwaysDisplayErrorHtml, Api.Plugins.HomeScreenExtensionPlugin plugin)
        {
            DisplayName = displayName;
            FrameName = frameName;
            _plugin = new HomeScreenExtensionPlugin(plugin);
            AlwaysDisplayErrorHtml = alwaysDisplayErrorHtml;
        }

        public string DisplayName { get; private set; }

        public string FrameName { get; private set; }

        public bool AlwaysDisplayErrorHtml { get; private set; }

        internal HomeScreenExtensionPlugin Plugin
        {
            get
            {
                if (_plugin == null)
                {
                    var hsep = _pluginRecord.LoadPlugin();
                    _plugin = new HomeScreenExtensionPlugin(hsep);
                }

                return _plugin;
            }
        }
    }

    /// <summary>
    /// Class representing the actions that can be performed by the web browser.
    /// Will be marshalled to JavaScript so all Public members will be
    /// exposed to allow interaction with HTML/JavaScript.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class HomeScreenBrowserHostObject
    {
        private HomeScreen m_homeScreen = null;

        public HomeScreenBrowserHostObject(HomeScreen homeScreen)
        {
            var extensions = Api.Application.Plugins.PluginRecords.
                Where(pr => pr is HomeScreenExtensionPluginRecord).
                Select(pr => new HomeScreenExtension(pr as HomeScreenExtensionPluginRecord)).ToList();

            string sessionFile = LcUSession.GetWideString("sessionfile");

            if (Pelvotor.Roamer.Interop.DarkSky.AllowUploads_Wait() && !string.Equals(sessionFile, "NAVFREE"))
            {
                bool placeholderExists = Api.Application.Plugins.PluginRecords.
                    Any(pr => string.Equals("Nwi.HomeScreenExtension", pr.Name));

                if (!placeholderExists)
                {
                    var ext = new HomeScreenExtension(UIStrings.NWIATabName, "CoordinationIssesPlaceholder_ADSK", true, new PlaceholderCoordinationIssesPlugin());
                    extensions.Add(ext);
                }
            }

            Extensions = extensions.ToArray();

            m_homeScreen = homeScreen;
        }

        /// <summary>
        /// Opens the specified file.
        /// </summary>
        /// <param name="filename"></param>
        public void OpenFile(string filename)
        {
            Gui.Roamer.MRUFileCommands.OpenMRUItem(filename);
        }

        /// <summary>
        /// Shell execute the folder that contains the passed files or the first
        /// directory if no file is passed.
        /// </summary>
        /// <param name="filePath"></param>
        public void OpenPath(string filePath)
        {
            string folderPath = System.IO.Path.GetDirectoryName(filePath);

            if (File.Exists(filePath))
            {
                System.Diagnostics.Process.Start("explorer.exe", "/e, /select, \"" + filePath + "\"");
            }
            else if (Directory.Exists(folderPath))
            {
                System.Diagnostics.Process.Start("explorer.exe", "/e, \"" + folderPath + "\"");
            }
            else
            {
                string msg = Api.Application.Resources.GetStringSafe("RoamerGUI_OpenPathInaccessible");
                msg = string.Format(msg, System.IO.Path.GetDirectoryName(filePath));
                NWMessageBox.Show(msg);
            }
        }

        public void AppendFiles(object[] files)
        {
            Api.Application.MainDocument.TryAppendFiles(files.Cast<string>());
        }

        /// <summary>
        /// Hides the home screen.
        /// </summary>
        public void HideHomeScreen()
        {
            m_homeScreen.Visible = false;
        }

        /// <summary>
        /// Returns whether pinned MRU items should be shown before
        /// non-pinned items in the recent files list.
        /// </summary>
        /// <returns></returns>
        public bool ShowPinnedMRUFirst()
        {
            return MRUList.Instance.HomeScreenShowPinnedFirst();
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="commandName"></param>
        public void ExecuteCommand(string commandName)
        {
            LogicalToggleCommandVM command = LogicalCommandVMManager.GetToggleCommand(commandName);
            if (command != null)
            {
                command.Command.Execute(null);
            }
        }

        /// <summary>
        /// Array of available home screen extensions
        /// </summary>
        public HomeScreenExtension[] Extensions { get; set; }

        /// <summary>
        /// Array of available external links.
        /// </summary>
        public ExternalLink[] ExternalLinks
        {
            get
            {
                if (Pelvotor.Roamer.Interop.DarkSky.AllowDownloads_Wait())
                {
                    return new[]
                    {
                        new ExternalLink{Title = Api.Application.Resources.GetString("RoamerGUI_AppHome_OnlineHelp"), Link = NWHelp.BuildWikiHelpUrl(string.Empty, NWHelp.ExtractWikiHelpProduct(NWHelp.DefaultHelpFile))},
                        new ExternalLink{Title = Api.Application.Resources.GetString("RoamerGUI_AppHome_CommunityForum"), Link = @"https://forums.vendor.example/forum"},
                        new ExternalLink{Title = Api.Application.Resources.GetString("RoamerGUI_AppHome_CustomerSupport"), Link = @"https://www.vendor.example/support"},
                        new ExternalLink{Title = Api.Application.Resources.GetString("RoamerGUI_AppHome_WhatsNew"), Link = NWHelp.BuildWikiHelpUrl(string.Format("Pelvotor_Whats_New_{0}", VersionNumber), NWHelp.ExtractWikiHelpProduct(NWHelp.DefaultHelpFile))},
                        new ExternalLink{Title = Api.Application.Resources.GetString("RoamerGUI_AppHome_Learning"), Link = @"https://www.vendor.example/training"},
                        new ExternalLink{Title = Api.Application.Resources.GetString("RoamerGUI_AppHome_AutodeskForma"), Link = @"https://portal.vendor.example"}
                    };
                }
                return new ExternalLink[0];
            }
        }

        /// <summary>
        /// True if application is in a state that allows opening a URL.
        /// </summary>
        public bool OpenUrlEnabled
        {
            get
            {
                IToggleCommand openUrlCmd = CommandManager.FindCommand("RoamerGUI_FILE_OPEN_URL") as IToggleCommand;
                if (openUrlCmd == null)
                    return false;

                int disabledReason;
                bool voteToTerminate;
                return openUrlCmd.CanExecute(this, out voteToTerminate, out disabledReason);
            }
        }

        /// <summary>
        /// Array of recent files.
        /// </summary>
        public HomeScreenMRUItem[] MRU
        {
            get
            {
                return MRUList.Instance.Items.Select(item => new HomeScreenMRUItem(item)).ToArray();
            }
        }

        /// <summary>
        /// Returns the language tag to be used for rendering.
        /// </summary>
        public string Language
        {
            get
            {
                // See LocalizationUtils.cpp and AI_GuiMainWindow because they contain similar logic

                // Only BR uses a full locale string right now
                return Api.Application.Version.RuntimeLanguage == "pt-BR" ? "en-US" : Api.Application.Version.RuntimeLanguage;
            }
        }

        private int VersionNumber => (Api.Application.Version.RuntimeMajor + 2003);

        /// <summary>
        /// Returns the title of the application.
        /// </summary>
        public string ProductVersion
        {
            get { return LcUSession.ShortApplicationTitle(); }
        }

        /// <summary>
        /// The head name, e.g. Review or Premium
        /// </summary>
        public string ProductVariant
        {
            get { return Api.Application.Version.Runtime; }
        }

        /// <summary>
        /// Sets whether the MRU item has been pinned.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isPinned"></param>
        /// <returns>The success status.</returns>
        public bool SetIsPinned(string id, bool isPinned)
        {
            try
            {
                MRUList.Instance.SetIsPinned(id, isPinned);
            }
            catch (System.Exception ex)
            {
                LcUError.LogWideString(string.Format("Exception setting MRU IsPinned status to {0} for {1}: {2}", isPinned, id, ex.Message));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes a recent item.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>The success status.</returns>
        public bool RemoveRecentItem(string id)
        {
            try
            {
                MRUList.Instance.Remove(id);
            }
            catch(System.Exception ex)
            {
                LcUError.LogWideString(string.Format("Exception removing MRU {0}: {1}", id, ex.Message));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the content to be loaded into the iFrame for the
        /// specified home screen extension.
        /// </summary>
        /// <param name="frameName"></param>
        /// <param name="displayErrorHtml"></param>
        /// <returns>The result string, empty if not found.</returns>
        public string GetFrameContent(string frameName, bool displayErrorHtml)
        {
            try
            {
                var extension = Extensions.FirstOrDefault(ext => string.Equals(ext.FrameName, frameName));
                var plugin = extension?.Plugin;

                if (plugin != null)
                {
                    return displayErrorHtml ? plugin.ErrorHtml : plugin.FrameUrl;
                }
            }
            catch (System.Exception ex)
            {
                LcUError.LogWideString(string.Format("Exception during GetFrameContent call with frameName {0}: {1}", frameName, ex.Message));
            }

            return string.Empty;
        }
    }

    public class HomeScreen : INotifyPropertyChanged
    {
        #region Private data members

        /// <summary>
        /// TrueIf the window is visible.
        /// </summary>
        private Boolean m_visible = false;

        /// <summary>
        /// Gets or sets the owning main window.
        /// </summary>
        private MainWindow m_owner = null;

        /// <summary>
        /// Gets the UserControl that hosts the web browser.
        /// </summary>
        private UserControl m_tracking_win = null;

        /// <summary>
        /// Gets the control that hosts the web browser
        /// </summary>
        private Control m_host = null;

        /// <summary>
        /// Gets the margin of the hosting control that we use
        /// to dock and sit alongside the drawing area.
        /// </summary>
        private Padding m_browser_padding;

        /// <summary>
        /// Gets the web browser control
        /// </summary>
        private WebView2 m_browser = null;

        /// <summary>
        /// The current newly-created home screen extension.
        /// This class only handles one, as any subsequent extensions are
        /// loaded by the split-browser JavaScript.
        /// </summary>
        private CoreWebView2Frame m_frame = null;

        /// <summary>
        /// The object instance exposed to JavaScript.
        /// </summary>
        private HomeScreenBrowserHostObject m_home_screen_host_object;

        /// <summary>
        /// The name that the object instance is exposed as to JavaScript.
        /// </summary>
        private const String m_home_screen_host_object_name = "homeScreen";

        /// <summary>
        /// The message posted to JavaScript to indicate the home screen has been reloaded,
        /// so that the extension frame can be created again.
        /// </summary>
        private const String m_home_screen_reloaded = "HomeScreenReloaded";

        /// <summary>
        /// The message posted to JavaScript to indicate an extension frame failed to load.
        /// </summary>
        private const String m_extension_content_failed = "ExtensionContentFailed";

        /// <summary>
        /// The message received from JavaScript when files are dropped onto the page.
        /// </summary>
        private const String m_open_drag_drop_files_message = "OpenDragDropFiles";

        /// <summary>
        /// Indicator that the browser is using a temporary UserDataFolder.
        /// We will need to manually clean it up.
        /// </summary>
        private bool m_userDataFolderIsTemporary;

        #endregion

        #region APIs to support dragging and dropping in files

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int nIndex);


        #endregion // APIs to support dragging and dropping in files

        #region Public members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the visible state of the window
        /// </summary>
        public Boolean Visible
        {
            get { return m_visible; }
            set
            {
                if (m_visible != value)
                {
                    m_visible = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Visible"));

                    if (m_visible)
                    {
                        Show();
                    }
                    else
                    {
                        Hide();
                    }
                }
            }
        }

        /// <summary>
        /// Creates the home screen for the specified main window.
        /// </summary>
        /// <param name="owner"></param>
        public HomeScreen(MainWindow owner)
        {
            m_owner = owner;
            Api.Application.GuiCreated += Application_GuiCreated;
            HomeScreenCommands.Instance.SetHomeScreen(this);
        }

        #endregion

        #region Private methods

        private void Application_GuiCreated(object sender, EventArgs e)
        {
            Api.Application.Gui.SignedOut += Gui_SignedOut;
        }

        /// <summary>
        /// Reload the page so that it reflects the signed-out state.
        /// </summary>
        private void Gui_SignedOut(object sender, EventArgs e)
        {
            m_browser?.CoreWebView2?.Reload();
        }

        /// <summary>
        /// Show the window. This involves creating the embedded full screen web browser.
        /// </summary>
        private void Show()
        {
            m_owner.SetFloatingWindowsVisibility(false);

            if (m_host == null)
            {
                CreateControls();
            }
            else
            {
                // Let the web page know that we have refreshed.
                // Provide an opportunity for extension frames to be restored.
                if (m_browser?.CoreWebView2 != null)
                {
                    m_browser.CoreWebView2.PostWebMessageAsString(m_home_screen_reloaded);
                }
                if (m_frame != null)
                {
                    m_frame.PostWebMessageAsString(m_home_screen_reloaded);
                }
            }

            m_host.Visible = true;
        }

        /// <summary>
        /// Hide the window and restore the control states as they were before.
        /// </summary>
        private void Hide()
        {
            m_owner.SetFloatingWindowsVisibility(true);

            if (m_host != null)
            {
                m_host.Visible = false;
            }
        }

        private void CreateControls()
        {
            m_browser = new WebView2();
            m_host = m_browser;

            m_tracking_win = m_owner.DockingControl;

            if (m_tracking_win.Controls is Control.ControlCollection col)
            {
                if (col.Count > 0)
                {
                    var child = col[0];
                    m_browser_padding = child.Margin;
                    m_host.Margin += m_browser_padding;
                }
            }

            m_tracking_win.SizeChanged += TrackSize;
            m_tracking_win.LocationChanged += TrackSize;
            TrackSize(null, EventArgs.Empty); // called to set initial size

            // Configure the browser once its core has been initialised
            m_browser.CoreWebView2InitializationCompleted += (object s, CoreWebView2InitializationCompletedEventArgs e) =>
                {
                    var core = m_browser.CoreWebView2;
                    core.Settings.AreHostObjectsAllowed = true;
                    // Disable a lot of UI elements that aren't really needed
                    core.Settings.IsStatusBarEnabled = false;
                    core.Settings.AreDefaultContextMenusEnabled = false;
                    core.Settings.AreDevToolsEnabled = false;
                    core.Settings.IsBuiltInErrorPageEnabled = false;

                    m_home_screen_host_object = new HomeScreenBrowserHostObject(this);
                    core.AddHostObjectToScript(m_home_screen_host_object_name, m_home_screen_host_object);

                    // WebView2 doesn't let us explicitly disable individual controls so black-list
                    // using the relevant events
                    core.NewWindowRequested += OnNewWindow;

                    core.FrameCreated += OnFrameCreated;

                    // Message handling
                    core.WebMessageReceived += MessageReceived;
                };

            string exeLocation = Assembly.GetEntryAssembly().Location;
            string sourcePath = Path.Combine(Path.GetDirectoryName(exeLocation), "Resources", "HTML", "index.html");

            SetUserDataFolder();

            m_browser.Source = new Uri(sourcePath);

            // NOTE: The order in which we allocate the browser at start-up is relevant.
            m_owner.Controls.Add(m_host);
            m_host.BringToFront();
        }

        private string GetUserDataFolderRoot()
        {
            var localApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string productLine = LcUSession.ProductLineW();

            return Path.Combine(localApplicationData, "Autodesk", productLine, "HomeWebCache");
        }

        private void SetUserDataFolder()
        {
            // Slot 1 is preferred where available
            // 0 is considered an unreachable state, mainly because it doesn't really fit the naming convention employed by the other slots
            string rootPath = GetUserDataFolderRoot();

            int slot = 1;

            // If the UserDataFolder is already in use, move to the next one
            while(File.Exists(Path.Combine(rootPath, slot.ToString(), "EBWebView", "lockfile")))
            {
                slot++;
            }


            // Inform relevant function that a "cleanup" needs to be run on exit
            m_userDataFolderIsTemporary = slot != 1;

            m_browser.CreationProperties = new CoreWebView2CreationProperties
            {
                UserDataFolder = Path.Combine(rootPath, slot.ToString())
            };
        }

        private void DisposeWebView()
        {
            if (m_browser == null)
            {
                return;
            }

            if(m_userDataFolderIsTemporary)
            {
                try
                {
                    string rootPath = m_browser.CoreWebView2.Environment.UserDataFolder;
                    int pid = Convert.ToInt32(m_browser.CoreWebView2.BrowserProcessId);

                    // Retrieving the process before m_browser is disposed of
                    var process = System.Diagnostics.Process.GetProcessById(pid);
                    m_browser.Dispose();

                    // We need to wait for this process to release all handles to the relevant UserDataFolder
                    // Infinite wait is not really an option since this function is run during shutdown as a result.
                    // We will aim for a slightly generous upper bound
                    process.WaitForExit(3000);
                    Directory.Delete(rootPath, true);

                } catch(Exception ex)
                {
                    LcUError.LogWideString("HomeScreen: Exception occurred while deleting Temporary UserDataFolder: " + ex.Message + "\n");
                }
            }

            // Harmless if the call was executed before this point for temporary UserDataFolder
            if (!m_browser.IsDisposed)
            {
                m_browser.Dispose();
            }

        }


        #endregion

        #region Internal methods

        /// <summary>
        /// Called when the editor is about to shut down. The window should no longer be reachable afterwards.
        /// </summary>
        public void Shutdown()
        {
            Api.Application.Gui.SignedOut -= Gui_SignedOut;
            Api.Application.GuiCreated -= Application_GuiCreated;

            // The HomeScreenCommands singleton is alive beyond the lifetime of HomeScreen, so severing the
            // references the command handler has to the current instance of HomeScreen, is relevant
            HomeScreenCommands.Instance.SetHomeScreen(null);

            // To save a resource deallocation, we could call DisposeWebView only if m_userDataFolderIsTemporary is true,
            // but the cost of the Shutdown() function will likely already be dominated by process exit times
            DisposeWebView();

            m_host = null;
        }

        /// <summary>
        /// The connected control has been moved or resized, re-size the browser to fit.
        /// </summary>
        private void TrackSize(object sender, EventArgs e)
        {
            // CDH-22866 - Use exact bounds to fill window exactly to handle Show On Monitor feature.
            // Also includes margin of tracking control.
            var tracking_rect = m_tracking_win.Bounds;
            tracking_rect.Offset(m_browser_padding.Left, m_browser_padding.Top);
            tracking_rect.Width -= m_browser_padding.Horizontal;
            tracking_rect.Height -= m_browser_padding.Vertical;

            if (m_host != null)
            {
                m_host.SetBounds(tracking_rect.X, tracking_rect.Y, tracking_rect.Width, tracking_rect.Height);
            }
        }

        /// <summary>
        /// Opens the URL in the system browser.
        /// </summary>
        /// <param name="uri"></param>
        private void OpenUrlInBrowser(string uri)
        {
            try { System.Diagnostics.Process.Start(uri); }
            catch (Exception e) { LcUError.LogWideString("HomeScreen: Exception while invoking URI (ShellExecute): " + e.ToString() + "\n"); }
        }

        private void MessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs args)
        {
            var message = args.TryGetWebMessageAsString();
            if (message.Equals(m_open_drag_drop_files_message))
            {
                var paths = new List<string>();
                foreach (var file in args.AdditionalObjects)
                {
                    var coreFile = file as CoreWebView2File;
                    var path = coreFile?.Path;
                    if (!string.IsNullOrWhiteSpace(path))
                    {
                        paths.Add(path);
                    }
                }
                if (paths.Any())
                {
                    OdViewDll.Bridge.OpenFiles(string.Join("|", paths));
                }
            }
        }

        private void OnFrameCreated(object sender, CoreWebView2FrameCreatedEventArgs e)
        {
            try
            {
                // This callback can in theory be called multiple times, but since the logic in
                // slidebrowser.js disallows any further split window content being loaded, we don't
                // need to handle this
                if (m_home_screen_host_object == null)
                {
                    return;
                }

                if (m_frame != null)
                {
                    return;
                }

                var extension = m_home_screen_host_object.Extensions.FirstOrDefault((ext) => string.Equals(ext.FrameName, e.Frame.Name));

                if(extension == null)
                {
                    return;
                }

                var pluginObj = extension.Plugin.HostObject;

                if (pluginObj == null)
                {
                    return;
                }

                this.m_frame = e.Frame;

                // Allows the extension content to communicate with its corresponding web page
                m_frame.AddHostObjectToScript(extension.Plugin.HostObjectName, pluginObj, extension.Plugin.HostObjectOrigins);

                // Grants the extension content access to Pelvotor-provided functionality
                m_frame.AddHostObjectToScript(m_home_screen_host_object_name, m_home_screen_host_object, extension.Plugin.HostObjectOrigins);

                m_frame.NavigationCompleted += (object navS, CoreWebView2NavigationCompletedEventArgs navE) =>
                {
                    // A ConnectionAborted status is treated as irrelevant and is not reported as an
                    // error for the extension content

                    if (!navE.IsSuccess && navE.WebErrorStatus != CoreWebView2WebErrorStatus.ConnectionAborted)
                    {
                        HomeScreenErrorStatus mappedEnum;
                        if (!Enum.TryParse(navE.WebErrorStatus.ToString(), out mappedEnum))
                        {
                            LcUError.LogWideString("HomeScreen: Unknown web error status: " + navE.WebErrorStatus.ToString() + "\n");
                            mappedEnum = HomeScreenErrorStatus.Unknown;
                        }

                        extension.Plugin.Error = new HomeScreenError
                        {
                            ErrorStatus = mappedEnum,
                            HttpStatusCode = navE.HttpStatusCode
                        };

                        // Notify DarkSky page of failure so it knows to display error message
                        m_browser?.CoreWebView2?.PostWebMessageAsString(m_extension_content_failed);
                    }
                };

                // CoreWebView2Frame.Destroyed is the only way available for us to respond to a tab switch in split view.
                m_frame.Destroyed += FrameDestroyed;
            }
            catch (Exception ex)
            {
                LcUError.LogWideString("HomeScreen: Exception during OnFrameCreated event: " + ex.ToString() + "\n");
            }
        }

        private void FrameDestroyed(object sender, object e)
        {
            m_frame = null;
        }

        // Prevent popups entirely. URIs are to be handled by the calling page. This contrasts with failed navigation which
        // still occurs in the main window.
        private void OnNewWindow(object sender, CoreWebView2NewWindowRequestedEventArgs e)
        {
            try
            {
                var url = new Uri(e.Uri);
                // This is a file:// link, probably relative, suppress it
                if (url.Scheme == "file")
                {
                    e.Handled = true;
                }
                else if (url.Scheme.StartsWith("http"))
                {
                    e.Handled = true;
                    OpenUrlInBrowser(e.Uri);
                }
            }
            catch { }
        }
        #endregion
    }


    /// <summary>
    /// Custom command handler for home screen control commands.
    /// </summary>
    class HomeScreenCommands : NWCommandHandler
    {
        private static HomeScreenCommands s_instance = new HomeScreenCommands();
        public static HomeScreenCommands Instance { get { return s_instance; } }

        private HomeScreenCommands() { }

        private HomeScreen m_homeScreen = null;

        public void SetHomeScreen(HomeScreen s)
        {
            m_homeScreen = s;
        }

        public void RoamerGUI_HOME_OnExecute(ToggleCommand command)
        {
            if (m_homeScreen != null)
            {
                m_homeScreen.Visible = !m_homeScreen.Visible;
            }
        }

        public void RoamerGUI_HOME_CanExecute(ToggleCommand command)
        {
            command.Enabled = Interface.DarkSkyUI.AllowUploads_NoWait();
        }
    }
}
