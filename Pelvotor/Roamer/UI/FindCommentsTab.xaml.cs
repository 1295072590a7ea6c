using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Autodesk.Pelvotor.Roamer.UI
{
	/// <summary>
	/// Interaction logic for FindCommentsTab.xaml
	/// </summary>
	public partial class FindCommentsTab : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FindCommentsTab"/> class.
		/// </summary>
		public FindCommentsTab()
		{
			InitializeComponent();

			// Each tab owns its view model; the pane reads it back through DataContext.
			DataContext = new FindCommentsTabVM();
		}

		/// <summary>
		/// Checks if the text for comment id is valid by checking if it can be parsed as int.
		/// This is called from text evaluation and pasting.
		/// </summary>
		/// <param name="commentId">The comment Id text to check.</param>
		/// <returns>true: yes - it's a valid id</returns>
		private bool IsValidCommentId(string commentId)
		{
			// Checks each typed chunk separately, so "-" or "+" alone is rejected, and a pasted
			// value above int range fails even though ids are ulong.
			return int.TryParse(commentId, out _);
		}

		/// <summary>
		/// Checks if the text within the text box is valid by checking if it can be parsed as int
		/// </summary>
		/// <param name="sender">The textbox.</param>
		/// <param name="e">The event args.</param>
		private void CommentId_Validation(object sender, TextCompositionEventArgs e)
		{
			e.Handled = !IsValidCommentId(e.Text);
		}

		/// <summary>
		/// Checks if the pasted text of the text box is valid by checking if it can be parsed as int
		/// </summary>
		/// <param name="sender">The textbox.</param>
		/// <param name="e">The event args.</param>
		private void CommentId_Pasting(object sender, DataObjectPastingEventArgs e)
		{
			if (e.DataObject.GetDataPresent(typeof(string)))
			{
				string text = (string)e.DataObject.GetData(typeof(string));

				if (IsValidCommentId(text))
				{
					return;
				}
			}

			// Pastes that are not text or fail the check are cancelled.
			e.CancelCommand();
		}
	}
}
