using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Utilities;
using Syncfusion.SfSkinManager;
using Syncfusion.Themes.SystemTheme.WPF;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    using PelvoTor.clr;
    /// <summary>
    ///     WPFApp class to set WPF properties on scaling, timing, hw acceleration etc.
    /// </summary>
    public partial class WPFApp : System.Windows.Application
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WPFApp"/> class.
        /// </summary>
        public WPFApp()
        {
            // Decouple the settings for ToolTip.ShowOnDisabled and Window.TopMost
            FrameworkPropertyMetadata showOnDisabledMetadata = (FrameworkPropertyMetadata)ToolTipService.ShowOnDisabledProperty.DefaultMetadata;

            // It's unexpected that changing the default value of this property will also change the value of Window.TopMost.
            // So mirror all the properties to ensure that only the DefaultValue changes.
            FrameworkPropertyMetadata metadata = new FrameworkPropertyMetadata();
            PropertyUtils.MirrorProperties(showOnDisabledMetadata, metadata);
            metadata.DefaultValue = true;

            // OverrideMetadata cannot be repeated for the same type in a process, so this
            // constructor must run only once. WPF already allows only one Application per
            // AppDomain.
            ToolTipService.ShowOnDisabledProperty.OverrideMetadata(typeof(FrameworkElement), metadata);

            // Licence and strings are set up before InitializeComponent and the theme
            // dictionaries, so Syncfusion resources created below see them.
            SyncfusionInt.InitialiseLicense();
            SyncfusionInt.InitialiseStrings();

            InitializeComponent();
            SystemThemeSkinHelper helper = new Syncfusion.Themes.SystemTheme.WPF.SystemThemeSkinHelper();

            foreach (string path in helper.GetDictionaries("ColorPickerPalette", string.Empty))
            {
                Resources.MergedDictionaries.Add(
                    new ResourceDictionary() { Source = new Uri(path, UriKind.RelativeOrAbsolute) });
            }

			//to enable theme in dynamically created window
            FrameworkElement.StyleProperty.OverrideMetadata(typeof(Window), new FrameworkPropertyMetadata(this.FindResource(typeof(Window))));
            // FindResource throws when no implicit style for the type exists in the application
            // resources or the dictionaries merged above, so these overrides must follow the
            // merge. The style becomes the default for Window and UserControl, and for derived
            // types that do not override it.
            FrameworkElement.StyleProperty.OverrideMetadata(typeof(UserControl), new FrameworkPropertyMetadata(this.FindResource(typeof(UserControl))));
        }
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Application.Startup"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.StartupEventArgs"/> that contains the event data.</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            // Call implementation in base class
            base.OnStartup(e);

            // Disable hardware acceleration if the option is disabled
            bool enable = true;
            // A missing option leaves enable true, which keeps hardware rendering.
            if (LcUOption.TryGetBoolean("interface.display.graphics.wpf_hw_accel", ref enable) && !enable)
            {
                // This applies to the whole process: every window renders in software.
                RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
            }
        }
    }
}
