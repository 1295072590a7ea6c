using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Roamer.Interop;
using Syncfusion.Windows.Shared;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Navigation;
using System.Text.RegularExpressions;

namespace Autodesk.Pelvotor.Roamer.UI
{
    using PelvoTor.clr;
    /// <summary>
    /// About box dialog.
    /// </summary>
    public partial class AboutBoxDialog : OKCancelDialog
    {
        public AboutBoxDialog()
        {
            InitializeComponent();
            Title = String.Format(LcUResource.FindString("RoamerUI_AboutBox_Title"),
                LcUSession.ReleaseNameW());
            // A null or empty path means this code never sets Logo.Source.
            string image_path = GetImagePath();
            if (!String.IsNullOrEmpty(image_path))
            {
                Logo.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(image_path));
            }
            // The build details format receives, in order: the release name, the flavour prefix,
            // two fixed numbers, a fixed build string, then build date, extensions text and
            // licence text. Reordering these arguments means changing the resource string to
            // match.
            VersionText.Text = String.Format(LcUResource.FindString("RoamerUI_AboutBox_BuildDetails"),
                LcUSession.ReleaseNameW(), GetFlavourPrefix(), 24u, 0u,
                "145324", AboutBox.GetBuildDate(), AboutBox.GetExtensionsText(), AboutBox.GetLicenseText());
            WebHomeUri.NavigateUri = new Uri(LcUSession.GetWideString("URL"));
            WebHomeUriText.Text = LcUSession.GetWideString("URL");
            // The link is clickable only when DarkSky.AllowDownloads_Wait returns true.
            WebHomeUri.IsEnabled = DarkSky.AllowDownloads_Wait();
            ManageLicenseButton.Content = LcUResource.FindString("RoamerUI_AboutBox_ManageLicense");
            String licence_mode = LcUSession.GetWideString("licensing.mode");
            // Hidden rather than Collapsed keeps the button's layout space, so the dialog does not
            // shift in these two licensing modes.
            if (licence_mode == "unlocked" || licence_mode == "development")
            {
                ManageLicenseButton.Visibility = Visibility.Hidden;
            }
            ViewTrademarksAndCreditsButton.Content = LcUResource.FindString("RoamerUI_AboutBox_ViewTrademarksAndCredits");
            Copyrights.Text = String.Format(LcUResource.FindString("odview_about_copyrights"), GetYear(AboutBox.GetBuildDate()));
        }

        /// <summary>
        /// Always returns an empty string, so the build details carry no prefix.
        /// </summary>
        private string GetFlavourPrefix()
        {
            string flavour_prefix = "";
            return flavour_prefix;
        }

        /// <summary>
        /// Returns null when no about image is configured or the data file is not found; the
        /// constructor then leaves the logo unset.
        /// </summary>
        private string GetImagePath()
        {
            string image_path = null;
            string image_file = LcUSession.GetWideString("gui.about.image");
            if (!image_file.IsNullOrWhiteSpace())
            {
                LcUResource.FindDataFile("images", image_file, out image_path, 62u);
            }
            return image_path;
        }

        private string GetYear(string buildDate)
        {
            Match m = Regex.Match(buildDate, @"\d\d\d\d$");
            if (m.Success)
            {
                return m.Value;
            }
            return "";
        }

        /// <summary>
        /// Opens the URL from the session setting, the same value the constructor used for
        /// NavigateUri, rather than the one in the event arguments. Any exception is discarded.
        /// </summary>
        private void WebHomeUri_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(LcUSession.GetWideString("URL"));
            }
            catch (Exception)
            {
            }
        }

        private void ManageLicenseButton_Click(object sender, RoutedEventArgs e)
        {
            // The handle is read before Hide and passed to InvokeSecurityGUI together with the
            // dialog's centre point.
            Window this_window = Window.GetWindow(this);
            var hwndSource = new WindowInteropHelper(this_window);
            IntPtr hwnd = hwndSource.Handle;
            Hide();
            // The centre comes from the window's own size and position: Left 100 and Width 400
            // give x = 300. The double result is truncated to int.
            int x = (int) (this_window.Width / 2 + this_window.Left);
            int y = (int) (this_window.Height / 2 + this_window.Top);
            AboutBox.InvokeSecurityGUI(hwnd, x, y);
            // Close runs only after InvokeSecurityGUI returns, so the about box does not reappear
            // once the licence UI ends.
            Close();
        }

        private void ViewTrademarksAndCreditsButton_Click(object sender, RoutedEventArgs e)
        {
            String fileName = "";
            // The document is opened only when FindDataFile reports it found; errors from
            // Process.Start are ignored.
            if (LcUResource.FindDataFile("", "PelvotorAbout.docx", out fileName, 32u))
            {
                try
                {
                    System.Diagnostics.Process.Start(fileName);
                }
                catch (Exception)
                {
                }
            }
        }

        private void OKCancelDialog_Loaded(object sender, RoutedEventArgs e)
        {
            KeyDown += AboutBoxDialog_KeyDown;
        }

        private void AboutBoxDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // Modifiers must equal Control alone, so Ctrl+Shift+C does not copy; presses of the
            // Ctrl keys themselves are ignored.
            if ((Keyboard.Modifiers == ModifierKeys.Control) && (e.Key != Key.LeftCtrl) && (e.Key != Key.RightCtrl))
            {
                if (e.Key == Key.C || e.Key == Key.X)
                {
                    ClipboardUtils.SetText(VersionText.Text);
                }
            }
        }

        private void OKCancelDialog_Unloaded(object sender, RoutedEventArgs e)
        {
            KeyDown -= AboutBoxDialog_KeyDown;
        }
    }
}
