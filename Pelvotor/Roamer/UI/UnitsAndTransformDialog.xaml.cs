namespace Autodesk.Pelvotor.Roamer.UI
{
	using Autodesk.Pelvotor.Gui.Common.View;
	using System.Windows;

	/// <summary>
	/// Interaction logic for UnitsAndTransformDialog.xaml
	/// </summary>
	public partial class UnitsAndTransformDialog : OKCancelDialog
	{
		public UnitsAndTransformDialog(UnitsAndTransformDialogVM vm)
		{
			// The VM is supplied by the caller and bound before InitializeComponent.
			VM = vm;

			DataContext = VM;

			InitializeComponent();
		}

		/// <summary>
		/// Invoked when the user presses OK
		/// </summary>
		protected override void OnOK()
		{
			// Changes reach the model only when OK is pressed.
			VM.Apply();
		}

		public UnitsAndTransformDialogVM VM
		{
			get;
			private set;
		}
	}
}
