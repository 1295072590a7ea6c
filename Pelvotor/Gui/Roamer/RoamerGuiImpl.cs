/*
 * Routes GUI requests from the API layer to the Roamer main window, the native Bridge and modal
 * dialogs. Print and Benchmark hand their arguments to Bridge through AbortOnException.CallAction,
 * and Print first checks that the main window exists and is visible. The publish and password
 * prompts show modal dialogs and turn their nullable results into progress responses through
 * ToProgressResponse. ResolveInteractive passes the active document's state, or null, to the
 * native reference-resolution GUI.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Interop.Roamer;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.OdViewDll;
using Autodesk.Pelvotor.Roamer.UI;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Command;

using System.Security;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Roamer
{
	using LcOwDocument = PelvoTor.clr.LcOwDocument;
	public class RoamerGuiImpl : GuiImpl
	{
		public RoamerGuiImpl() : base()
		{
		}
		public override void Print(string printer, string driver, string port) {
			MainWindow instance = MainWindow.GetInstance();
			// Print throws InvalidOperationException when there is no main window or it is hidden,
			// so the GUI must be shown before printing.
			if ((instance == null) || !instance.Visible) {
				throw new System.InvalidOperationException("Gui must be visible in order to Print");
			}
			Autodesk.Pelvotor.Api.Interop.AbortOnException.CallAction<string, string, string>(new Autodesk.Pelvotor.Api.Interop.AbortOnException.Action3<string, string, string>(Bridge.Print), printer, driver, port);
		}
		
		public override void Benchmark(string output) {
			Autodesk.Pelvotor.Api.Interop.AbortOnException.CallAction<string>(new Autodesk.Pelvotor.Api.Interop.AbortOnException.Action1<string>(Bridge.RunBenchmark), output);
		}
		
		public override bool IsAutomated()
		{
			return Bridge.IsAutomated();
		}
		
		public override void DisableProgressWhenAutomated()
		{
			Bridge.DisableProgressWhenAutomated();
		}
		
		public override void EnableProgressWhenAutomated()
		{
			Bridge.EnableProgressWhenAutomated();
		}
		
		private LcOpProgressUserDialogResponse ToProgressResponse(bool? response)
		{
			// A dialog closed without a result returns null, which counts as false: null or false
			// give eProgressCancel, and only true gives eProgressYes.
			return (response ?? false) ?
				LcOpProgressUserDialogResponse.eProgressYes :
				LcOpProgressUserDialogResponse.eProgressCancel;
		}
		
		public override LcOpProgressUserDialogResponse ShowPublishInformation(PublishProperties attrib, string filename)
		{
			var dialog = new PublishDialog(PublishDialogMode.View, attrib);
			bool? response = DialogHelper.ShowModal(dialog);
			return ToProgressResponse(response);
		}
		
		public override LcOpProgressUserDialogResponse PromptUserForPassword(out SecureString password, PublishProperties attrib, string filename)
		{
			// The publish dialog in password-prompt mode is used only when attrib asks for it.
			// Otherwise, including when attrib is null, a plain password dialog is shown. Either
			// way, password is read from the dialog even after a cancel.
			if (attrib != null && attrib.DisplayAtPassword) {
				var dialog = new PublishDialog(PublishDialogMode.PasswordPrompt, attrib);
				bool? response = DialogHelper.ShowModal(dialog);
				password = dialog.SecurePassword;
				return ToProgressResponse(response);
			}

			var passwordDialog = new PasswordDialog();
			bool? responsePasswordDialog = DialogHelper.ShowModal(passwordDialog);
			password = passwordDialog.SecurePassword;
			return ToProgressResponse(responsePasswordDialog);
		}
			
		
		public override FileResolutionResponse ResolveInteractive(FileReferenceResolver resolver, string file, out string resolved_to_open)
		{
			LcOwDocument scene = null;
			// scene stays null when no document is active and is passed on as null.
			if(Autodesk.Pelvotor.Api.Application.ActiveDocument != null)
				scene = Autodesk.Pelvotor.Api.Application.ActiveDocument.State;

			return LcOwDocument.ShowResolveXRefGui(resolver, file, out resolved_to_open, scene);
		
		}
	}
	
}
