using System.Windows.Controls;

namespace Autodesk.Pelvotor.Roamer.UI
{
	/// <summary>
	/// Interaction logic for FindCommentsDateModifiedTab.xaml
	/// </summary>
	public partial class FindCommentsDateModifiedTab : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FindCommentsDateModifiedTab"/> class.
		/// </summary>
		public FindCommentsDateModifiedTab()
		{
			InitializeComponent();

			// The pane reads this view model through DataContext when building search params.
			DataContext = new FindCommentsDateModifiedTabVM(); 
		}
	}
}
