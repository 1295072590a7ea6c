/*
 * Dialog that creates its view model and binds it before InitializeComponent; both OK and Apply
 * push the edited values through VM.Apply.
 */
namespace Autodesk.Pelvotor.Roamer.UI
{
	using Autodesk.Pelvotor.Gui.Common.View;

	/// <summary>
	/// Interaction logic for WindowSizeDialog.xaml
	/// </summary>
	public partial class WindowSizeDialog : OKCancelDialog
	{
		public WindowSizeDialog()
		{
			VM = new WindowSizeDialogVM();

			DataContext = VM;

			InitializeComponent();
		}

		protected override void OnOK()
		{
			VM.Apply();
		}

		protected override void OnApply()
		{
			VM.Apply();
		}

		public WindowSizeDialogVM VM { get; private set; }
	}
}
