/*
 * Modal dialog that asks how to resolve a referenced file. ResolveInteractive is the entry point:
 * if the shared state already says ignore all, it answers without showing anything. Otherwise it
 * builds the dialog with its view model, shows it inside the application's modal state with
 * progress hidden, and copies the resolved name and the chosen response back into the event
 * arguments. Each button stores a response and closes the window.
 */
namespace Autodesk.Pelvotor.Roamer.UI
{
	using Autodesk.Pelvotor.Api;
	using Autodesk.Pelvotor.Gui.Common;
	using Autodesk.Pelvotor.OdViewDll;
	using Microsoft.Win32;
	using System;
	using System.IO;
	using System.Windows;

	/// <summary>
	/// Interaction logic for ResolveXrefDialog.xaml
	/// </summary>
	public partial class ResolveXrefDialog : Window
	{
		/// <summary>
		/// Stays at the enum's default value if the window is closed without using one of the
		/// buttons.
		/// </summary>
		FileResolutionResponse m_response;

		ResolveXrefDialogVM VM { get; set; }

		public ResolveXrefDialog()
		{
			InitializeComponent();

			this.SourceInitialized += ResolveXrefDialog_SourceInitialized;

			this.SizeChanged += ResolveXrefDialog_SizeChanged;
		}

		void ResolveXrefDialog_SourceInitialized(object sender, EventArgs e)
		{
			DialogHelper.HideMinimizeAndMaximizeBoxes(this);

			// Both limits are pinned to the initial height, so the user can resize the width only.
			this.MinHeight = this.ActualHeight;

			this.MaxHeight = this.ActualHeight;
		}

		void ResolveXrefDialog_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Scrolling to the far offset keeps the end of a long path, with the file name, in
			// view.
			u_ref_text.ScrollToHorizontalOffset(u_ref_text.ActualWidth);

			u_res_text.ScrollToHorizontalOffset(u_res_text.ActualWidth);
		}

		private void CloseWithResponse(FileResolutionResponse response)
		{
			m_response = response;

			this.Close();
		}

		private void OnOK(object sender, RoutedEventArgs e)
		{
			VM.OnOK();

			CloseWithResponse(FileResolutionResponse.Ok);
		}

		private void OnIgnore(object sender, RoutedEventArgs e)
		{
			CloseWithResponse(FileResolutionResponse.Ignore);
		}

		private void OnIgnoreAll(object sender, RoutedEventArgs e)
		{
			// The flag lives in the shared state, so later ResolveInteractive calls answer
			// IgnoreAll without opening the dialog.
			VM.State.IgnoreAll = true;

			CloseWithResponse(FileResolutionResponse.IgnoreAll);
		}

		private void OnCancel(object sender, RoutedEventArgs e)
		{
			CloseWithResponse(FileResolutionResponse.Cancel);
		}

		public static void ResolveInteractive(ResolveXrefDialogState state, FileInteractiveResolvingEventArgs args)
		{
			if (state.IgnoreAll)
			{
				args.Response = FileResolutionResponse.IgnoreAll;
			}
			else
			{
				ResolveXrefDialog dlg = new ResolveXrefDialog();

				dlg.VM = new ResolveXrefDialogVM(state, args);

				dlg.DataContext = dlg.VM;

				// The modal state and progress are restored in reverse order once the dialog
				// closes.
				AppFrameBridge.EnterModalState();

				Bridge.HideProgress();

				DialogHelper.ShowModal(dlg);

				Bridge.ShowProgress();

				AppFrameBridge.ExitModalState();

				// The resolved name is copied back whatever the response was.
				args.ResolvedFileReference = dlg.VM.ResolvedFileName;

				args.Response = dlg.m_response;
			}

			// Set in both branches, so every call marks the event as handled.
			args.Handled = true;
		}

		void Browse(object sender, RoutedEventArgs e)
		{
			string res_file_ext = System.IO.Path.GetExtension(VM.ResolvedFileName);

			OpenFileDialog dlg = new OpenFileDialog();

			dlg.Multiselect = false;
			dlg.CheckFileExists = true;
			dlg.FileName = System.IO.Path.GetFileName(VM.ResolvedFileName);
			dlg.DefaultExt = res_file_ext;
			// For a ".dwg" path the filter becomes "(.dwg)|*.dwg" followed by the all-files entry.
			dlg.Filter = "(" + res_file_ext + ")|*" + res_file_ext + "|" + UIStrings.FilterAllFiles + "|*.*";

			// Path.GetDirectoryName can throw on a malformed path; any failure leaves
			// InitialDirectory unset. The resolved file's folder is preferred over the referring
			// file's.
			try
			{
				if (!string.IsNullOrWhiteSpace(VM.ResolvedFileName) && Directory.Exists(System.IO.Path.GetDirectoryName(VM.ResolvedFileName)))
				{
					dlg.InitialDirectory = System.IO.Path.GetDirectoryName(VM.ResolvedFileName);
				}
				else if (!string.IsNullOrWhiteSpace(VM.ReferringFileName) && Directory.Exists(System.IO.Path.GetDirectoryName(VM.ReferringFileName)))
				{
					dlg.InitialDirectory = System.IO.Path.GetDirectoryName(VM.ReferringFileName);
				}
			}
			catch
			{
				// Ignored.
			}

			// ShowDialog returns a nullable bool, and null counts as cancelled.
			if (dlg.ShowDialog().GetValueOrDefault())
			{
				VM.ResolvedFileName = dlg.FileName;
			}
		}
	}
}
