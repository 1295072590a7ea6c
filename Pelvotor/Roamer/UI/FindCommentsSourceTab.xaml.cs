using System.Windows.Controls;

namespace Autodesk.Pelvotor.Roamer.UI
{
	/// <summary>
	/// Interaction logic for FindCommentsSourceTab.xaml
	/// </summary>
	public partial class FindCommentsSourceTab : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FindCommentsSourceTab"/> class.
		/// </summary>
		public FindCommentsSourceTab()
		{
			InitializeComponent();
			// The plugin list is filled when the tab is selected, not here.
			DataContext = new FindCommentsSourceTabVM();
		}
	}
}
