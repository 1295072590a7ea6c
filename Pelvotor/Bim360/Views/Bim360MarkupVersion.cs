/*
 * Wraps one markup record for display under its parent view, joining the modifier's first and last
 * names with a space and turning the stored UTC date string into local time, which
 * ModificationDate shows as Today, Yesterday or a short date plus the time.
 */
using System;

using Autodesk.Bim360.Entities;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Common.VM.Controls;

using Autodesk.Bim360.Glue.Entities;


namespace Autodesk.Pelvotor.Bim360.Views
{
	public class Bim360MarkupVersion : BaseVM
	{
		public Bim360MarkupVersion(model_markup_pelvotor markup_info, ViewVM parentView)
			: base("Bim360MarkupVersion")
		{
			MarkupView = parentView;
			ModifiedBy = markup_info.modified_by_first_name + " " + markup_info.modified_by_last_name;
			// The date is parsed here, so a malformed date string makes the constructor throw.
			m_modification_date_local = ViewVM.ParseToLocalDateTime(markup_info.modified_date);
			Data = markup_info;
		}

		public ViewVM MarkupView		{ get; private set; } // the parent view

		#region Data

		public string ModifiedBy		{ get; private set; }
		public string ModificationDate
		{
			get { return ViewVM.DateTimeToDisplayString(m_modification_date_local); }
		}

		private DateTime m_modification_date_local = DateTime.UtcNow;

		public model_markup_pelvotor Data { get; private set; }

		#endregion
	}
}
