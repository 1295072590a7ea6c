/*
 * Represents one saved view in the shared-views tree, holding its creator, creation date and a
 * list of markup versions rebuilt from the node data on creation and on each Update. Selecting the
 * item applies the view data to the active document's current view, and only if that succeeds does
 * the item become the static active view. Setting ActiveBim360View clears IsActive on the previous
 * item, sets it on the new one (expanding its folder path) and raises ActiveBim360ViewChanged with
 * the new view as sender. Edit and delete commands are built lazily and forward to the shared
 * command instance.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;

using Autodesk.Bim360.Entities;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Common.VM.Controls;
using Autodesk.Pelvotor.Gui.Core;
using Autodesk.Pelvotor.Gui.Roamer;

using Autodesk.Bim360.Glue.Entities;

using Microsoft.Practices.Prism.Commands;


namespace Autodesk.Pelvotor.Bim360.Views
{
	public class ViewVM : ViewTreeItemVM
	{
		//============================================================================================= ViewVM

		#region Creation

		public ViewVM(model_view_node_pelvotor glueViewNode, ViewFolderVM parentFolder)
			: this("ViewVM", glueViewNode, parentFolder)
		{
			CreatedBy = glueViewNode.created_by_first_name + " " + glueViewNode.created_by_last_name;
			m_creation_date_local = ParseToLocalDateTime(glueViewNode.created_date);

			Markups = new System.Collections.ObjectModel.ObservableCollection<Bim360MarkupVersion>();

			UpdateMarkups(glueViewNode);
		}

		protected ViewVM(string uid, model_view_node_pelvotor glueViewNode, ViewFolderVM parentFolder)
			: base(uid, glueViewNode, parentFolder)
		{
		}

		#endregion


		#region Bim360 actions

		internal override void Update(model_view_node_pelvotor glueViewNode)
		{
			base.Update(glueViewNode);

			UpdateMarkups(glueViewNode);
		}

		private void UpdateMarkups(model_view_node_pelvotor glueViewNode)
		{
			// Clearing first means an update replaces the markup list rather than appending to it;
			// a null markups list leaves it empty.
			Markups.Clear();
			if (glueViewNode.markups != null)
			{
			foreach (model_markup_pelvotor it in glueViewNode.markups)
				Markups.Add(new Bim360MarkupVersion(it, this));
			}
		}

		#endregion


		#region Data

		public ObservableCollection<Bim360MarkupVersion> Markups { get; protected set; }

		public string CreatedBy { get; protected set; }
		public string CreationDate
		{
			get { return DateTimeToDisplayString(m_creation_date_local); }
		}

		private DateTime m_creation_date_local = DateTime.UtcNow;

		#endregion


		#region View (Object) Properties

		public override bool IsSelected
		{
			set
			{
				// Skipping unchanged values keeps a repeated true from reapplying the view.
				if (IsSelected == value) return;
				base.IsSelected = value;

				if (value)
					ActivateView();
			}
		}

		public bool IsActive
		{
			get { return (ActiveBim360View == this); }
			// The value passed in is not stored: IsActive is derived from the static active view,
			// so this setter only expands the folder path on activation and raises the change
			// notification.
			private set
			{
				if (value) ExpandFolderPath();

				OnPropertyChanged(() => IsActive);
			}
		}

		#endregion


		#region Commands

		private DelegateCommand<ViewTreeItemVM> m_edit_view_command = null;
		public DelegateCommand<ViewTreeItemVM> EditSharedViewCommand
		{
			get
			{
				// Returns null while no command instance exists, and builds the command only once
				// one does; the delete command below follows the same pattern.
				if (Bim360ViewsCommands.GetInstance() == null) return null;
				
				if (m_edit_view_command == null)
					m_edit_view_command = new DelegateCommand<ViewTreeItemVM>(
						o => { Bim360ViewsCommands.GetInstance().EditSharedView(this); },
						o => { return Bim360ViewsCommands.GetInstance().CanEditSharedView(this); });

				return m_edit_view_command;
			}
		}

		private DelegateCommand<ViewTreeItemVM> m_delete_view_command = null;
		public DelegateCommand<ViewTreeItemVM> DeleteSharedViewCommand
		{
			get
			{
				if (Bim360ViewsCommands.GetInstance() == null) return null;

				if (m_delete_view_command == null)
					m_delete_view_command = new DelegateCommand<ViewTreeItemVM>(
						o => { Bim360ViewsCommands.GetInstance().DeleteSharedView(this); },
						o => { return Bim360ViewsCommands.GetInstance().CanDeleteSharedView(this); });

				return m_delete_view_command;
			}
		}
		#endregion


		#region Public Methods related to the active view

		private void ActivateView()
		{
			// A wait cursor is shown while the view is applied; if TryApplyView fails, the active
			// view stays as it was.
			if (Data != null)
				using (new Autodesk.Pelvotor.Gui.Utilities.WaitCursor())
					if (Bridge.TryApplyView(Autodesk.Pelvotor.Api.Application.ActiveDocument
											, Autodesk.Pelvotor.Api.Application.ActiveDocument.ActiveView
											, Data))
						ActiveBim360View = this;
		}

		public static event EventHandler ActiveBim360ViewChanged;

        internal static ViewVM ActiveBim360View
		{
			get { return s_active_bim360_view; }
			set
			{
				if (s_active_bim360_view == value) return;

				ViewVM last_active_view = null;
				if (s_active_bim360_view != null)
					last_active_view = s_active_bim360_view;

				s_active_bim360_view = value;

				// The old view is told after the static field changes, so its IsActive getter
				// already reads false when it notifies.
				if (last_active_view != null) last_active_view.IsActive = false;
				if (s_active_bim360_view != null) s_active_bim360_view.IsActive = true;

                if (ActiveBim360ViewChanged != null)
                    ActiveBim360ViewChanged(s_active_bim360_view, new EventArgs());
			}
		}
		private static ViewVM s_active_bim360_view = null;
		#endregion


		#region Date helpers

		internal static DateTime ParseToLocalDateTime(string UTCString)
		{
			// The string is read as UTC when it carries no offset and returned as local time; for
			// example 23:30 UTC on a machine at UTC+2 becomes 01:30 the next day.
			return DateTime.Parse(UTCString, CultureInfo.InvariantCulture,
								  DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.AssumeUniversal).ToLocalTime();
		}

		internal static string DateTimeToDisplayString(DateTime localDateTime)
		{
			string date_text = localDateTime.ToShortDateString();
			string time_text = localDateTime.ToShortTimeString();

			DateTime now = DateTime.Now;
			// Dates on today's or yesterday's calendar day swap the date part for a localized word
			// and keep the time, so yesterday at 14:05 shows as the Yesterday text, a comma and
			// space, then the short time.
			if (now.Date == localDateTime.Date)
				date_text = Bim360ViewsPane.GetLocalisedString("Bim360Views_Today", "Today*");
			else if (now.Date.AddDays(-1) == localDateTime.Date)
				date_text = Bim360ViewsPane.GetLocalisedString("Bim360Views_Yesterday", "Yesterday*");

			return date_text + ", " + time_text;
		}

		#endregion

	}
}
