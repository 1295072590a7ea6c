/*
 * Dialog that gathers publish settings: a file format version picked from a combo box, a password
 * with a confirmation box, and a warning shown in Publish mode. Each constructor builds the view
 * model from the mode, optional properties and the list of file versions, then calls Initialize,
 * which binds it and selects the combo entry. The first layout pass with a measured combo box
 * sizes the text and password boxes to match it. OnOK writes the chosen format, saves the view
 * model and then copies the password into it.
 */
namespace Autodesk.Pelvotor.Roamer.UI
{
	using Autodesk.Pelvotor.Api;
	using Autodesk.Pelvotor.Api.Interop;
	using Autodesk.Pelvotor.Gui.Common.View;
	using Syncfusion.Data.Extensions;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Security;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;

	/// <summary>
	/// Interaction logic for PublishDialog.xaml
	/// </summary>
	public partial class PublishDialog : OKCancelDialog
	{
		public PublishDialog(PublishDialogMode mode)
		{
			List<Tuple<DocumentFileVersion, string>> file_versions = LcOpDBExtensions.GetFileVersions();

			VM = new PublishDialogVM(mode, null, file_versions);

			// VM.Load runs before Initialize, so the combo selection computed there reads the
			// export options after loading.
			VM.Load();

			Initialize();
		}

		public PublishDialog(PublishDialogMode mode, PublishProperties publish_props)
		{
			List<Tuple<DocumentFileVersion, string>> file_versions = LcOpDBExtensions.GetFileVersions();

			VM = new PublishDialogVM(mode, publish_props, file_versions);

			Initialize();

			// u_PasswordBox exists only after Initialize has run InitializeComponent, so focusing
			// it must come after that call.
			if (mode == PublishDialogMode.PasswordPrompt)
			{
				u_PasswordBox.Focus();
			}

			// The confirmation field is shown only in Publish mode, matching PasswordChanged,
			// which checks the two boxes only in that mode.
			if (mode != PublishDialogMode.Publish)
			{
				Visibility collapsed = Visibility.Collapsed;

				u_ConfirmPasswordLabel.Visibility = collapsed;
				u_ConfirmPasswordBox.Visibility = collapsed;
			}
		}

		private void Initialize()
		{
			// DataContext is set before InitializeComponent so the XAML bindings find the view
			// model as they load.
			DataContext = VM;

			InitializeComponent();

			// UpdateAccWarningMessageVisibility returns early until this flag is set, so a handler
			// that fires before the named controls exist does nothing.
			m_ui_initialized = true;

			FileFormatVersionsCombo.SelectedIndex = CurrentFileFormatComboIndex(VM);

			UpdateAccWarningMessageVisibility();
		}

		int CurrentFileFormatComboIndex(PublishDialogVM vm)
		{
			// Projects each version to its int value and finds the export file version among them:
			// with values 3, 5, 7 and an export version of 5 the index is 1, while 9 gives -1 and
			// falls back to the first entry.
			int idx = vm.FileFormatVersions.Select(ffv => (int)ffv.Item1).IndexOf(VM.ExportOptions().FileVersion);
			return idx < 0 ? 0 : idx;
		}

		/// <summary>
		/// Gets a SecureString representing the cleanser password entered
		/// </summary>
		public SecureString SecurePassword
		{
			get
			{
				return this.u_PasswordBox.SecurePassword;
			}
		}

		/// <summary>
		/// Invoked when the user presses OK
		/// </summary>
		protected override void OnOK()
		{
			Tuple<DocumentFileVersion, string> item = FileFormatVersionsCombo.SelectedItem as Tuple<DocumentFileVersion, string>;

			// With no selected entry the format is written as 0.
			VM.ExportSettings.Format = (item != null ? (int)item.Item1 : 0);

			VM.Save();

			VM.Password = u_PasswordBox.Password;
		}

		public PublishDialogVM VM
		{
			get;
			private set;
		}

		private void OKCancelDialog_Initialized(object sender, EventArgs e)
		{
			// Only allow selection from now on.
			u_ExpiresDate.DisplayDateStart = DateTime.Today;
		}

		private void OKCancelDialog_LayoutUpdated(object sender, EventArgs e)
		{
			if (!m_done_update)
			{
				// Until the reference combo has been measured its height is NaN or 0, so the pass
				// is skipped and a later layout pass tries again.
				if (double.IsNaN(BlankCombo.ActualHeight) || BlankCombo.ActualHeight == 0.0)
				{
					return;
				}

				// Set first so the resizing below runs once only, although LayoutUpdated keeps
				// firing.
				m_done_update = true;

				foreach (Syncfusion.Windows.Controls.Input.SfTextBoxExt box in u_PublishPane.FindVisualChildren<Syncfusion.Windows.Controls.Input.SfTextBoxExt>())
				{
					box.Height = BlankCombo.ActualHeight;

					box.VerticalContentAlignment = VerticalAlignment.Center;
				}

				foreach (PasswordBox box in u_PublishPane.FindVisualChildren<PasswordBox>())
				{
					box.Height = BlankCombo.ActualHeight;

					box.VerticalContentAlignment = VerticalAlignment.Center;
				}

				// Hidden rather than Collapsed, so the reference combo keeps its space in the
				// layout.
				BlankCombo.Visibility = Visibility.Hidden;

				// Captured after layout so PasswordChanged can restore this background once the
				// passwords match again.
				m_default_textbox_background = u_ConfirmPasswordBox.Background;
			}
		}

		private void u_PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
		{
			if (VM.Mode == PublishDialogMode.Publish)
			{
				SolidColorBrush red = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));

				red.Opacity = 0.15;

				// OK is enabled only while both entries are identical, which includes both being
				// empty.
				OKIsEnabled = (u_PasswordBox.Password == u_ConfirmPasswordBox.Password);

				u_ConfirmPasswordBox.Background = OKIsEnabled ? m_default_textbox_background : red;

				UpdateAccWarningMessageVisibility();
			}
		}

		private void u_MayBeResaved_CheckChanged(object sender, RoutedEventArgs e)
		{
			UpdateAccWarningMessageVisibility();
		}

		private void UpdateAccWarningMessageVisibility()
		{
			if (!m_ui_initialized)
			{
				return;
			}

			u_AccWarning.Visibility = Visibility.Collapsed;

			if (VM.Mode == PublishDialogMode.Publish)
			{
				// The warning shows when the resave box is unchecked or a password has been
				// entered.
				if (!u_MayBeResaved.IsChecked.Value || !string.IsNullOrEmpty(u_PasswordBox.Password))
				{
					u_AccWarning.Visibility = Visibility.Visible;
				}
			}
		}

		private bool m_ui_initialized;

		private bool m_done_update;

		private Brush m_default_textbox_background;
	}
}
