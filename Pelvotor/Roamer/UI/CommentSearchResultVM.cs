/*
 * Holds the display fields for one row of comment search results, along with the search result
 * object that the find pane calls MakeCurrent on when the row is selected.
 */
using System;
using System.Windows.Media;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.UI
{
	/// <summary>
	/// Comment search result view model.
	/// </summary>
	public class CommentSearchResultVM
	{
		public ImageSource Icon { get; set; }
		public string Name { get; set; }
		public string Body { get; set; }
		public DateTime Date { get; set; }
		public string Author { get; set; }
		public ulong CommentId { get; set; }
		/// <summary>
		/// CommentStatusComparer parses this text back with Enum.Parse, so for sorting it must be a
		/// CommentStatus member name or number.
		/// </summary>
		public string Status { get; set; }
		public CommentSearchResult CommentSearchResult { get; set; }
	}
}
