// What the main window makes that no file made (the newer window is not in the files), written from
// the classes' own constructors and callers: the newer command handlers, added as the older window adds
// its own; the panel holders' dock windows, the ribbon and its quick access toolbar, made as the older
// window makes its dock windows; the WPF controls others put in the status bar. WPF does not run everywhere the window
// does (not under Mono): the WPF screens are made only where WPF can be hosted in the window.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Autodesk.Pelvotor.Gui.Roamer.AIRLook;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    public partial class MainWindow : Autodesk.Pelvotor.Api.IApplicationGui
    {
        /// <summary>The newer command handlers, added as the older window adds its own.</summary>
        private void AddRoamerCommandHandlers()
        {
            AddCommandHandler(new FileCommands(this));
            AddCommandHandler(new ViewCommands(this));
            AddCommandHandler(new EditCommands(this));
            AddCommandHandler(new ToolCommands(this));
            AddCommandHandler(new HelpCommands(this));
            AddCommandHandler(new MeasureCommands());
            AddCommandHandler(new RedlineCommands());
            AddCommandHandler(new AutoCAMCommands());
            AddCommandHandler(new GridsLevelCommands());
            AddCommandHandler(new MultiSheetCommands());
            if (CanHostWpf)
            {
                // Its view model (WPF) follows the document's models through the WPF dispatcher.
                AddCivilAlignmentCommands();
            }
            AddCommandHandler(new SavedViewpointCommands());
            AddCommandHandler(new ViewpointCommands());
            AddCommandHandler(new Autodesk.Pelvotor.Roamer.UI.QuickPropertiesCommands());
            AddCommandHandler(HomeScreenCommands.Instance);
            // A command for each of the recent files.
            MRUFileCommands.CreateDynamicMRUFileListCommands();
        }

        System.Windows.Forms.IWin32Window Autodesk.Pelvotor.Api.IApplicationGui.MainWindow
        {
            get { return this; }
        }

        // No sign-in service stands here: nothing raises these.
        public event EventHandler SignedIn;

        public event EventHandler SignedOut;

        /// <summary>Whether WPF can be hosted in the window (not under Mono).</summary>
        public static bool CanHostWpf
        {
            get
            {
                return Type.GetType("Mono.Runtime") == null
                    && Type.GetType("System.Windows.Forms.Integration.ElementHost, WindowsFormsIntegration, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") != null;
            }
        }

        /// <summary>The panel holders' dock windows and the ribbon.</summary>
        private void CreateRoamerDockWindows()
        {
            Autodesk.Pelvotor.Api.Application.Gui = this;
            Disposed += (sender, e) =>
            {
                if (Autodesk.Pelvotor.Api.Application.Gui == this)
                    Autodesk.Pelvotor.Api.Application.Gui = null;
            };
            new HomeScreen(this);
            if (CanHostWpf)
            {
                CreateWpfScreens();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddCivilAlignmentCommands()
        {
            AddCommandHandler(new CivilAlignmentCommands());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateWpfScreens()
        {
            // The program's WPF application (its theme and settings) and the shared resources its views read.
            if (System.Windows.Application.Current == null)
                new Autodesk.Pelvotor.Gui.Common.View.WPFApp();
            Autodesk.Pelvotor.Gui.Common.WPFResources.MergeCommonResources();
            Autodesk.Pelvotor.Gui.Roamer.AIRLook.NWRibbonUtil.MergeAIRLookResources();
            MeasurePanelHolder.Instance.CreateDockWindow(this);
            CivilAlignmentPanelHolder.Instance.CreateDockWindow(this);
            SectionPlaneSettingsDockWindow.Instance.CreateDockWindow(this);
            PropertiesPanelHolder.Instance.CreateDockWindow(this);
            Autodesk.Pelvotor.Roamer.UI.ViewpointsPanelHolder.Instance.CreateDockWindow(this);
            Autodesk.Pelvotor.Roamer.UI.SelectionSetsPanelHolder.Instance.CreateDockWindow(this);
            Autodesk.Pelvotor.Roamer.UI.FindItemsPanelHolder.Instance.CreateDockWindow(this);
            Autodesk.Pelvotor.Roamer.UI.CommentsPanelHolder.Instance.CreateDockWindow(this);
            Autodesk.Pelvotor.Roamer.UI.FindCommentsPanelHolder.Instance.CreateDockWindow(this);
            Autodesk.Pelvotor.Roamer.UI.SelectionInspectorPane.Instance.CreateDockWindow(this);
            Autodesk.Pelvotor.Roamer.UI.BasicUI.Initialise();
            var xref = new Autodesk.Pelvotor.Roamer.UI.ResolveXrefDialogState();
            Autodesk.Pelvotor.Api.Application.FileInteractiveResolving += (s, e) => { if (!e.Handled) Autodesk.Pelvotor.Roamer.UI.ResolveXrefDialog.ResolveInteractive(xref, e); };

            new NWRibbonControl();
            m_qat_bar = new NWQATBar();
            AddWPFStatusControl(new StatusBarControls());
        }

        // Kept untyped: the window's fields must load where WPF does not.
        private object m_qat_bar;

        /// <summary>The quick access toolbar; null where the ribbon is not shown.</summary>
        public NWQATBar QATBar
        {
            get { return m_qat_bar as NWQATBar; }
        }

        /// <summary>Adds a (WPF) control to the left of the status bar.</summary>
        public void AddWPFStatusControl(System.Windows.FrameworkElement control)
        {
            System.Windows.Forms.Integration.ElementHost host = new System.Windows.Forms.Integration.ElementHost();
            host.Child = control;
            host.AutoSize = true;
            host.Dock = DockStyle.Left;
            StatusBar = true;
            StatusBarControl.Controls.Add(host);
        }

        /// <summary>Whether the window shows its ribbon.</summary>
        public static bool RibbonVisible
        {
            get { return NWRibbonControl.Instance != null && NWRibbonControl.Instance.IsVisible; }
        }

        /// <summary>Brings the ribbon tab of an id to the front.</summary>
        public static void SetActiveTab(string id)
        {
            NWRibbonControl ribbon = NWRibbonControl.Instance;
            Autodesk.Windows.RibbonTab tab = ribbon == null ? null : ribbon.Tabs.FirstOrDefault(t => t.Id == id);
            if (tab != null)
            {
                tab.IsVisible = true;
                ribbon.ActiveTab = tab;
            }
        }

        /// <summary>Shows (and brings to the front) or hides a contextual ribbon tab.</summary>
        public static void ShowContextualTab(string id, bool show)
        {
            NWRibbonControl ribbon = NWRibbonControl.Instance;
            Autodesk.Windows.RibbonTab tab = ribbon == null ? null : ribbon.Tabs.FirstOrDefault(t => t.Id == id);
            if (tab == null)
            {
                return;
            }
            tab.IsVisible = show;
            if (show)
            {
                ribbon.ActiveTab = tab;
            }
        }
    }
}
