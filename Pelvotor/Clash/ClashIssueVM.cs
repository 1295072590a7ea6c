using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Utilities;
using Microsoft.Practices.Prism.Events;

namespace Autodesk.Pelvotor.Clash
{
  using LcOaUnit = PelvoTor.clr.LcOaUnit;
  using LcUOptionSet = PelvoTor.clr.LcUOptionSet;
	/// <summary>
	/// Clash result view model class encapsulates
	/// a single individual result issue item and provides access
	/// to its data
	/// </summary>
	/// 
	public class ClashIssueVM : ClashHierarchyVM

	{
		#region Fields and nested classes
		/// <summary>
		/// Built once per type load. Status and Priority setters compare entries by reference, so
		/// every status must come from this list through LookupStatus.
		/// </summary>
		private static List<LocalisedEnum<ClashResultStatus>> s_localisedStatus = BuildLocalisedStatus();
		private static List<LocalisedEnum<ClashTestType>> s_localisedTestType = BuildLocalisedTestType();
		public static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		private static string m_clash_time_format;
		private static string m_animator_time_format;

		private int m_cached_comment_count;
		private string m_cached_name;
		private LocalisedEnum<ClashResultStatus> m_cached_status;
		private LocalisedEnum<ClashPriority.Value> m_cached_priority;
		private string m_cached_grid_level;
		private double? m_cached_grid_level_elevation;
		private string m_cached_grid_intersection;
		private LinearUnitVm m_distance_vm;
		private Point3DUnitVm m_center_vm = new Point3DUnitVm(true);
		private bool m_cached_created_time_varies;
		private DateTime? m_cached_created_time;
		private ClashResult m_cached_representative_result;
		private ModelItemCollection m_cached_representative_selection1;
		private ModelItemCollection m_cached_representative_selection2;
		private ModelItem m_cached_representative_item1;
		private ModelItem m_cached_representative_item2;
		private string m_cached_simulation_name;
		private DateTime? m_cached_simulation_end_time;
		private SimulationType? m_cached_simulation_type;
		private DateTime? m_cached_simulation_start_time;
		private Assignee m_cached_approved_by;
		private bool m_cached_approved_time_varies;
		private DateTime? m_cached_approved_time;
		private Assignee m_cached_resolved_by;
		private bool m_cached_resolved_time_varies;
		private DateTime? m_cached_resolved_time;
		private Assignee m_cached_assigned_to;
		private string m_cached_description;
		private bool m_self_updating;
		private bool m_has_viewpoint;
		private LocalisedEnum<ClashTestType> m_cached_test_type;
		private ClashIssueExtraData m_issue_data;

		#endregion

		#region Localised ENUM manipulation
		/// <summary>
		/// Create the Localised Values
		/// </summary>
		static List<LocalisedEnum<ClashResultStatus>> BuildLocalisedStatus()
		{
			return new List<LocalisedEnum<ClashResultStatus>>()
				  {
					  new LocalisedEnum<ClashResultStatus>(ClashDockPane.GetLocalisedString("clash_result_status_new"), ClashResultStatus.New),
					  new LocalisedEnum<ClashResultStatus>(ClashDockPane.GetLocalisedString("clash_result_status_active"), ClashResultStatus.Active),
					  new LocalisedEnum<ClashResultStatus>(ClashDockPane.GetLocalisedString("clash_result_status_reviewed"), ClashResultStatus.Reviewed),
					  new LocalisedEnum<ClashResultStatus>(ClashDockPane.GetLocalisedString("clash_result_status_approved"), ClashResultStatus.Approved),
					  new LocalisedEnum<ClashResultStatus>(ClashDockPane.GetLocalisedString("clash_result_status_resolved"), ClashResultStatus.Resolved)
				  };
		}

		public static IEnumerable<LocalisedEnum<ClashResultStatus>> StatusList { get { return s_localisedStatus; } }

		public static LocalisedEnum<ClashResultStatus> LookupStatus(ClashResultStatus status)
		{
			return LocalisedEnum<ClashResultStatus>.Find(status, s_localisedStatus);
		}

		static List<LocalisedEnum<ClashTestType>> BuildLocalisedTestType()
		{
			return new List<LocalisedEnum<ClashTestType>>()
				  {
					  LocalisedEnum<ClashTestType>.Create("lcodclash_test_type", ClashTestType.Hard),
					  LocalisedEnum<ClashTestType>.Create("lcodclash_test_type", ClashTestType.HardConservative),
					  LocalisedEnum<ClashTestType>.Create("lcodclash_test_type", ClashTestType.Clearance),
					  LocalisedEnum<ClashTestType>.Create("lcodclash_test_type", ClashTestType.DuplicatesSelf),
					  LocalisedEnum<ClashTestType>.Create("lcodclash_test_type", ClashTestType.DuplicatesCollection)
				  };
		}

		public static IEnumerable<LocalisedEnum<ClashTestType>> TestTypeList { get { return s_localisedTestType; } }

		public static LocalisedEnum<ClashTestType> LookupTestType(ClashTestType testType)
		{
			return LocalisedEnum<ClashTestType>.Find(testType, s_localisedTestType);
		}
		#endregion


		#region Properties and Constructors

		/// <summary>
		/// Constructor for ClashIssueVM - use this for issue and group results
		/// Do not use it for Composites.
		/// </summary>
		public ClashIssueVM(IClashResult issue, ClashTestVM test, ClashIssueVM group, IClashService service, IUIService uiService, IEventAggregator aggregator)
			: base(test, service, uiService, aggregator)

			{
			//Initialize key fields.
			ParentGroup = group;
			// Set before UpdateItem so Status never reads as null, even if loading does not assign
			// it.
			m_cached_status = LookupStatus(ClashResultStatus.New);

			//Update the values
			UpdateItem(issue as SavedItem, true);

			//Set statics for the display
			ClashTimeFormatOptions.OptionSet.GetWideString("clashtime", out m_clash_time_format);
			// These formats are static, so each new instance reads them again and overwrites the
			// values every other instance uses.
			ClashTimeFormatOptions.OptionSet.GetWideString("animatortime", out m_animator_time_format);
		}

		#region Movable methods
		/// <summary>
		/// Move an item to a new parent. This is heavily related to the following methods ToggleGroup, and UpdateGroups
		/// of ClashTestVM and specifically toggles the Parent property.
		/// </summary>
		/// <param name="old_parent"></param>
		/// <param name="new_parent"></param>
		public void UpdateParent(ClashIssueVM old_parent, ClashIssueVM new_parent)
		{
		    //Update the parent group accordingly.
		    ParentGroup = new_parent;

		    //Update BOTH groups and their children and status values.
		    if (old_parent != null)
		    {
				// The old group is reloaded from the API so that its status and children reflect
				// losing this item.
				old_parent.UpdateItem(old_parent.ApiItem, false);
		    }
            OnPropertyChanged(nameof(Status)); //Force message all children about change

			//Do the same for the new group
			if (new_parent != null)
		    {
				// The new group is reloaded last, after this item already points at it through
				// ParentGroup.
				new_parent.UpdateItem(new_parent.ApiItem, false);
		    }
		}
		#endregion

		#endregion

		#region Update Properties
		protected override void UpdateProperties(SavedItem item)
		{
			var issue = item as IClashResult;

			// The previous flag is saved and restored at the end rather than cleared, so a nested
			// update does not end self-updating early for an outer one.
			bool store = m_self_updating;
			// While this is set, the property setters only cache values and raise change events.
			// They never open transactions or write back to the API.
			m_self_updating = true;

			Name = issue.DisplayName;

			var extraData = issue.ExternalLink;
			if (extraData != null)
			{
				IssueData = new ClashIssueExtraData(extraData);
			}
			else
			{
				IssueData = null;
			}

			HasViewpoint = issue.HasSavedViewpoint;

			Status = ClashIssueVM.LookupStatus(issue.Status);
			Priority = ClashPriority.Lookup(issue.Priority);

			SetDistance(issue.Distance);
			Description = issue.Description;

			SetCreatedTime(issue.CreatedTime);
			m_cached_created_time_varies = issue.CreatedTimeVaries;

			// When the value varies across a group's children, a placeholder assignee with an
			// empty name and a localised "varies" label is shown instead.
			AssignedTo = issue.AssignedToVaries ? UserVaries : issue.AssignedTo;
			SetApprovedTime(issue.ApprovedTime, issue.ApprovedTimeVaries);
			ApprovedBy = issue.ApprovedByVaries ? UserVaries : issue.ApprovedBy;
			SetResolvedTime(issue.ResolvedTime, issue.ResolvedTimeVaries);
			ResolvedBy = issue.ResolvedByVaries ? UserVaries : issue.ResolvedBy;

			// The center must be set before RefreshGridsAndLevelInfo, because the grid strings are
			// computed from Center.Value.
			SetCenter(issue.Center);

			m_cached_simulation_type = issue.SimulationType;
			SetSimulationStartTime(issue.SimulationStartTime);
			SetSimulationEndTime(issue.SimulationEndTime);
			SimulationName = issue.SimulationEventNameVaries ? Varies : issue.SimulationName;

			CommentCount = issue.Comments.Count;

			// Stored directly because TestType has no setter and raises no change event.
			m_cached_test_type = LookupTestType(issue.TestType);
			
			//Refresh Grids and Levels of Interest
			RefreshGridsAndLevelInfo(issue);

			//Use the composite items when the current test merges composites.
			var merge = (this.UIService.CurrentTest != null) ? this.UIService.CurrentTest.MergeComposites : false;
			
			RepresentativeResult = issue.RepresentativeResult;

			RepresentativeSelection1 = merge ? issue.CompositeItemSelection1 : issue.Selection1;
			RepresentativeSelection2 = merge ? issue.CompositeItemSelection2 : issue.Selection2;
			
			// Without a representative result, both items are cleared so that stale items from an
			// earlier load do not remain.
			if (RepresentativeResult != null)
			{
				RepresentativeItem1 = merge ? issue.RepresentativeResult.CompositeItem1 : issue.RepresentativeResult.Item1;
				RepresentativeItem2 = merge ? issue.RepresentativeResult.CompositeItem2 : issue.RepresentativeResult.Item2;
			}
			else
			{
				RepresentativeItem1 = null;
				RepresentativeItem2 = null;
			}

			m_self_updating = store;
		}

		protected override ClashIssueVM CreateChildVM(SavedItem item)
		{
			// Each child gets this instance as its ParentGroup.
			return new ClashIssueVM(item as IClashResult, OwningTest, this, Service, this.UIService, Aggregator);
		}
		#endregion

		#region Public Utility Methods
		/// <summary>
		/// The group that holds this result (if any)
		/// </summary>
		internal ClashIssueVM ParentGroup { get; private set; }

		public bool IsExpanded
		{
			get
			{
				// The expanded state is kept by the service, keyed by ApiGuid, not in this object,
				// so it survives view model recreation.
				return Service.Tests.IsItemExpanded(ApiGuid);
			}
			set
			{
				if(Service != null)
				{
					Service.Tests.SetItemExpanded(ApiGuid, value);
					OnPropertyChanged(nameof(IsExpanded));
				}
			}
		}

		public IClashResult ApiResult
		{
			get { return ApiItem as IClashResult; }
		}

		/// <summary>
		/// Exposed to allow for changing units while a session is running.
		/// </summary>
		internal void RefreshUnits()
		{
			//Do nothing if I'm no longer loaded or registered
			if (!PropertiesLoaded || IsDeregistered)
				return;

			//It's simple. Refresh grids and levels, refresh the distance value, and refresh the center point.
			RefreshGridsAndLevelInfo(ApiResult);
			// The unit view models convert their stored raw values again. The property events
			// below make the bindings read the new values.
			DistanceValue.RefreshUnits();
			OnPropertyChanged(nameof(Distance));
			OnPropertyChanged(nameof(DistanceRaw));
			Center.RefreshUnits();
			OnPropertyChanged(nameof(Center));

			//Refresh my children accordingly.
			foreach (var child in Children)
			{
				child.RefreshUnits();
			}
		}
		#endregion

		#region Grids and Levels
		private void RefreshGridsAndLevelInfo(IClashResult issue)
		{
			var group = issue as ClashResultGroup;
			// A group with no children has no location to look up. FirstOrDefault avoids counting
			// all the children.
			if (group != null && group.Children.FirstOrDefault() == null)
			{
				//An empty group has no grid or level.
				GridIntersection = string.Empty;
				GridLevel = string.Empty;
				m_cached_grid_level_elevation = null;
				return;
			}
			var result = Service.GetGridIntersection(issue);

			// With no intersection found, the previous grid strings and elevation are left
			// unchanged.
			if (result != null)
			{
				// Converts model units for display. The same center gives different strings in
				// metres and in feet.
				var scale = LcOaUnit.CurrentScaleFactor(Application.MainDocument.Units);
				GridIntersection = result.FormatIntersectionDisplayString(Center.Value, scale);
				GridLevel = result.FormatLevelDisplayString(Center.Value, scale);
				m_cached_grid_level_elevation = result.Level?.Elevation;
			}
		}
		#endregion

		#region Bound Properties

		#region General Tab & Tooltip
		public int CommentCount
		{
			get { LazyLoadProperties(); return m_cached_comment_count; }
			set 
			{ 
				if(m_cached_comment_count != value)
				{
					m_cached_comment_count = value;
					OnPropertyChanged(nameof(CommentCount));
				}
			}
		}

		/// <summary>
		/// Name of clash issue
		/// </summary>
		public string Name
		{
			get { LazyLoadProperties(); return m_cached_name; }
			set
			{
				if(m_cached_name != value)
				{
					if(m_self_updating)
					{
						m_cached_name = value;
						OnPropertyChanged(nameof(Name));
						return;
					}

					// Blank or whitespace-only names from the user are ignored, so the old name
					// stays.
					if(!string.IsNullOrWhiteSpace(value))
					{
						// The value is trimmed and compared again, so typing " A " over "A" causes
						// no edit and no transaction.
						value = value.Trim();

						if(m_cached_name != value)
						{
							if(EditResultName(value))
								OnPropertyChanged(nameof(Name));
						}
					}
				}
			}
		}

		/// <summary>
		/// Current clash issue status
		/// </summary>
		public LocalisedEnum<ClashResultStatus> Status
		{
			get { LazyLoadProperties() ; return m_cached_status; }
			set
			{
				// A reference check works because every status comes from the shared localised
				// list.
				if(ReferenceEquals(m_cached_status, value))
					return;

				//Intercept and modify the change IF we're a group AND we have no children
				if(IsGroup && !Children.Any())
				{
					var stash = m_cached_status;
					// The revert is queued at Render priority so it runs after the current binding
					// update has finished. A synchronous revert would be overwritten by the
					// control.
					System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(
						delegate
						{
							// The item may have been removed before the queued revert runs.
							if(IsDeregistered)
								return;

							m_cached_status = stash;
							OnPropertyChanged(nameof(Status));
						}), System.Windows.Threading.DispatcherPriority.Render);
					m_cached_status = value;
					OnPropertyChanged(nameof(Status));
					return;
				}

				var parent = ParentGroup;
				if (parent != null)
				{
					var status = parent.Status;
				}

				if(m_self_updating)
				{
					m_cached_status = value;
					OnPropertyChanged(nameof(Status));
					return;
				}

				var issue = ApiResult;
				if (issue != null)
				{
					var title = ClashDockPane.GetLocalisedString("changed_status_transaction");
					// The edit is wrapped in a named transaction so it becomes one undo step. The
					// cached value is refreshed later from the API, not here.
					using(var trn = Application.MainDocument.BeginTransaction(title))
					{
						PrivateUpdateStatus(value.Value);
						trn.Commit();
					}
				}
			}
		}

		/// <summary>
		/// Unlike the Status setter, this updates the cache first and then writes to the API. It
		/// opens no transaction, so the caller is expected to provide one.
		/// </summary>
		internal void InternalUpdateStatus(ClashResultStatus newStatus)
		{
			//Intercept and modify the change IF we're a group AND we have no children
			if (IsGroup && !Children.Any())
				return;

			if (m_cached_status?.Value != newStatus)
			{
				m_cached_status = LookupStatus(newStatus);
				OnPropertyChanged(nameof(Status));
				// Name is notified as well because bound displays of the name depend on status.
				OnPropertyChanged(nameof(Name));
				this.PrivateUpdateStatus(newStatus);
			}
		}

		private void PrivateUpdateStatus(ClashResultStatus newStatus)
		{
			//Intercept and modify the change IF we're a group AND we have no children
			if (IsGroup && !Children.Any())
			{
				return;
			}

			// The current user is passed along so the API can record who changed the status.
			Service.TestsEditResultStatus(ApiResult, newStatus, CurrentUsername);
		}

		/// <summary>
		/// Current clash issue priority/criticality
		/// </summary>
		public LocalisedEnum<ClashPriority.Value> Priority
		{
			get { LazyLoadProperties() ; return m_cached_priority; }
			set
			{
				if(ReferenceEquals(m_cached_priority, value))
					return;

				if(m_self_updating)
				{
					m_cached_priority = value;
					OnPropertyChanged(nameof(Priority));
					return;
				}

				var issue = ApiResult;
				if(issue != null)
				{
					var title = ClashDockPane.GetLocalisedString("changed_result_priority_transaction");
					using(var trn = Application.MainDocument.BeginTransaction(title))
					{
						// Like Status, the cache is not set here. It changes when the item is
						// reloaded from the API.
						Service.TestsEditResultPriority(issue, value.Value);
						trn.Commit();
					}
				}
			}
		}

		/// <summary>
		/// Do we have a viewpoint stored to go with this result?
		/// </summary>
		public bool HasViewpoint
		{
			get { LazyLoadProperties(); return m_has_viewpoint; }
			set
			{
				if(m_has_viewpoint != value)
				{
					m_has_viewpoint = value;
					OnPropertyChanged(nameof(HasViewpoint));
				}
			}
		}

		/// <summary>
		/// Checks for extra data availability WITHOUT lazy loading.
		/// </summary>
		public bool HasIssueData
		{
			get 
			{
				// Once loaded, the cached value is used. Before that, the API is asked directly so
				// no full lazy load is triggered.
				if(PropertiesLoaded)
					return m_issue_data != null;

				return ApiResult?.ExternalLink != null;
			}
		}

		/// <summary>
		/// Extra data linked to this issue (if any).
		/// </summary>
		public ClashIssueExtraData IssueData
		{
			get { LazyLoadProperties(); return m_issue_data; }
			private set
			{
				if(m_issue_data != value)
				{
					m_issue_data = value;
					OnPropertyChanged(nameof(IssueData));
				}
			}
		}

		/// <summary>
		/// Display name of the grid level the issue is at (if any).
		/// </summary>
		public string GridLevel
		{
			get { LazyLoadProperties(); return m_cached_grid_level; }
			private set
			{
				if(m_cached_grid_level != value)
				{
					m_cached_grid_level = value;
					OnPropertyChanged(nameof(GridLevel));
				}
			}
		}

		/// <summary>
		/// Elevation of this issue
		/// </summary>
		public double? GridLevelElevation
		{
			get { LazyLoadProperties(); return m_cached_grid_level_elevation; }
		}
		/// <summary>
		/// Display name of the grid intersection this issue is at (if any).
		/// </summary>
		public string GridIntersection
		{
			get { LazyLoadProperties(); return m_cached_grid_intersection; }
			private set
			{
				if(m_cached_grid_intersection != value)
				{
					m_cached_grid_intersection = value;
					OnPropertyChanged(nameof(GridIntersection));
				}
			}
		}

		#endregion

		#region Tooltip
		/// <summary>
		/// Sets both approver and approval time as one pair, with the current user name wrapped as
		/// an Assignee.
		/// </summary>
		private void EditApproved(string currentUsername, DateTime time)
		{
			Service.TestsEditResultApprovedBy(ApiResult, new Assignee(currentUsername));
			Service.TestsEditResultApprovedTime(ApiResult, time);
		}

		private Assignee CurrentUsername
		{
			get
			{
				return UIService.CurrentUsername;
			}
		}

		/// <summary>
		/// Specialist get-only access to the distance double
		/// </summary>
		public double DistanceRaw { get { return DistanceValue.ConvertedValue; } }

		/// <summary>
		/// Distance from clash resides in Unit VM
		/// This is for normal display.
		/// </summary>
		public double Distance { get { return Math.Round(DistanceValue.ConvertedValue, UnitWatcher.NumDecimalPlaces); } }

		/// <summary>
		/// Unit VM related to the raw value of the distance component
		/// </summary>
		public UnitVm DistanceValue
		{
			get 
			{ 
				LazyLoadProperties();

				// Created on first access, so Distance and DistanceRaw never see a null unit view
				// model.
				if(m_distance_vm == null)
				{
					m_distance_vm = new LinearUnitVm("Distance", true);
				}

				return m_distance_vm; 
			}
		}

		/// <summary>
		/// Distance between clash items
		/// </summary>
		private void SetDistance(double value)
		{
			// Compares the raw model value, not the converted one, so a unit change alone does not
			// count as a change here.
			if(DistanceValue.Value != value)
			{
				DistanceValue.Value = value;
				OnPropertyChanged(nameof(Distance));
				OnPropertyChanged(nameof(DistanceRaw));

				OnPropertyChanged(nameof(DistanceValue));
			}
		}

		public string Description
		{
			get { LazyLoadProperties() ; return m_cached_description; }
			set
			{
				if(m_cached_description != value)
				{
					// Values loaded from the API are cached as they are. User edits are trimmed
					// and written through EditResultDescription, which caches the value itself.
					if(m_self_updating)
					{
						m_cached_description = value;
					}
					else
					{
						EditResultDescription(value.Trim());
					}

					OnPropertyChanged(nameof(Description));
				}
			}
		}

		/// <summary>
		/// Type of the test that produced this result
		/// </summary>
		public LocalisedEnum<ClashTestType> TestType
		{
			get { LazyLoadProperties(); return m_cached_test_type; }
		}
		#endregion

		#region History
		/// <summary>
		/// Clash issue creation time - if not varied
		/// </summary>
		public DateTime? CreatedTime
		{
			// A stored time equal to the Unix epoch counts as no time, like null. When the value
			// varies, the result is null as well. Otherwise the UTC value is converted to local
			// time.
			get { LazyLoadProperties() ; return !m_cached_created_time_varies && !(m_cached_created_time.HasValue && m_cached_created_time.Value == ClashIssueVM.UnixEpoch)
					                                                            ? (m_cached_created_time.HasValue ? m_cached_created_time.Value.ToLocalTime() : (DateTime?)null)
					                                                            : (DateTime?)null; }
		}

		/// <summary>
		/// Clash issue creation time display string - varies or actual value
		/// </summary>
		public string CreatedTimeString
		{
			get { return CreateTimeString(CreatedTime, m_cached_created_time_varies); }
		}

		private void SetCreatedTime(DateTime? value)
		{
			if (m_cached_created_time != value)
			{
				m_cached_created_time = value;
				OnPropertyChanged(nameof(CreatedTime));
				OnPropertyChanged(nameof(CreatedTimeString));
			}
		}

		/// <summary>
		/// Who is this clash assigned to
		/// </summary>
		public Assignee AssignedTo
		{
			get { LazyLoadProperties() ; return m_cached_assigned_to; }
			private set
			{
				// A change from null to a non-null value always counts as a change, so the first
				// assignment is published.
				if((m_cached_assigned_to == null && value != null)
					|| m_cached_assigned_to != value)
				{
					m_cached_assigned_to = value;
					OnPropertyChanged(nameof(AssignedTo));
				}
			}
		}

		/// <summary>
		/// Clash issue approved time - if not varied
		/// </summary>
		public DateTime? ApprovedTime
		{
			get { LazyLoadProperties() ; return !m_cached_approved_time_varies && !(m_cached_approved_time.HasValue && m_cached_approved_time.Value == ClashIssueVM.UnixEpoch)
					                                                            ? (m_cached_approved_time.HasValue ? m_cached_approved_time.Value.ToLocalTime() : (DateTime?)null)
					                                                            : (DateTime?)null; }
		}

		/// <summary>
		/// Clash issue approved time display string - varies or actual value
		/// </summary>
		public string ApprovedTimeString
		{
			get { return CreateTimeString(ApprovedTime, m_cached_approved_time_varies); }
		}

		private void SetResolvedTime(DateTime? value, bool varies)
		{
			if (m_cached_resolved_time != value
				|| m_cached_resolved_time_varies != varies)
			{
				m_cached_resolved_time = value;
				m_cached_resolved_time_varies = varies;
				OnPropertyChanged(nameof(ResolvedTime));
				OnPropertyChanged(nameof(ResolvedTimeString));
			}
		}

		private void SetApprovedTime(DateTime? value, bool varies)
		{
			if (m_cached_approved_time != value
				|| m_cached_approved_time_varies != varies)
			{
				m_cached_approved_time = value;
				m_cached_approved_time_varies = varies;
				OnPropertyChanged(nameof(ApprovedTime));
				OnPropertyChanged(nameof(ApprovedTimeString));
			}
		}
		
		/// <summary>
		/// Who last approved this result
		/// </summary>
		public Assignee ApprovedBy
		{
			get { LazyLoadProperties() ; return m_cached_approved_by; }
			private set
			{
				if((m_cached_approved_by == null && value != null)
					|| m_cached_approved_by != value)
				{
					m_cached_approved_by = value;
					OnPropertyChanged(nameof(ApprovedBy));
				}
			}
		}

		/// <summary>
		/// Who resolved this result.
		/// </summary>
		public Assignee ResolvedBy
		{
			get 
			{
				LazyLoadProperties();
				return m_cached_resolved_by; 
			}
			private set
			{
				if
					(
					(m_cached_resolved_by == null && value != null)
					|| m_cached_resolved_by != value
					)
				{
					m_cached_resolved_by = value;
					OnPropertyChanged(nameof(ResolvedBy));
				}
			}
		}

		/// <summary>
		/// The time that this result was resolved (or Varies).
		/// </summary>
		public DateTime? ResolvedTime
		{
			get
			{
				LazyLoadProperties();
				return !m_cached_resolved_time_varies && !(m_cached_resolved_time.HasValue && m_cached_resolved_time.Value == ClashIssueVM.UnixEpoch)
					? (m_cached_resolved_time.HasValue ? m_cached_resolved_time.Value.ToLocalTime() : (DateTime?)null)
					: (DateTime?)null;
			}
		}

		/// <summary>
		/// The time string of this result, or boilerplate varies constant.
		/// </summary>
		public string ResolvedTimeString
		{
			get { return CreateTimeString(ResolvedTime, m_cached_resolved_time_varies); }
		}

		private string CreateTimeString(DateTime? time, bool varies)
		{
			// "Varies" takes precedence over any stored time.
			if (varies)
				return Varies;

			// The epoch is treated as unset here too, so it shows as empty instead of as 1970.
			if (!time.HasValue || time.Value == ClashIssueVM.UnixEpoch)
				return string.Empty;

			return time.Value.ToString(m_clash_time_format);
		}

		/// <summary>
		/// Real center of clash (if distance is 0), or midpoint between nearest points of clash
		/// </summary>
		/// <remarks>Attempts to be unit aware.</remarks>
		public Point3DUnitVm Center
		{
			get { LazyLoadProperties(); return m_center_vm; }
		}

		private void SetCenter(Point3D value)
		{
			if(Center.Value != value)
			{
				Center.Value = value;
				OnPropertyChanged(nameof(Center));
			}
		}
		#endregion

		#region Simulation
		public DateTime? SimulationStartTime
		{
			get { LazyLoadProperties(); return m_cached_simulation_start_time; }
		}

		public string SimulationStartTimeString
		{
			get { return MakeSimulationTime(SimulationStartTime); }
		}

		string MakeSimulationTime(DateTime? time)
		{
			if (!time.HasValue)
				return String.Empty;

			// A null simulation type falls through to the default case and gets the ordinary clash
			// time format.
			switch (m_cached_simulation_type.GetValueOrDefault())
			{
				case SimulationType.Timeliner:
					// Timeliner times are real calendar dates, so they are shown in local time.
					return TimelinerFormatting.GetFormattedDateTime(time.Value.ToLocalTime());
				case SimulationType.Animator:
					// Animator times are offsets stored as dates after the epoch. For example,
					// 1970-01-01 00:01:30 UTC becomes a 00:01:30 span. No local time conversion is
					// applied, because that would shift the offset.
					var ts = time.Value - UnixEpoch;
					return ts.ToString(m_animator_time_format);
				default:
				   	return time.Value.ToLocalTime().ToString(m_clash_time_format);
			}
		}

		private void SetSimulationStartTime(DateTime? value)
		{
			if (m_cached_simulation_start_time != value)
			{
				m_cached_simulation_start_time = value;
				OnPropertyChanged(nameof(SimulationStartTime));
				OnPropertyChanged(nameof(SimulationStartTimeString));
			}
		}

		public DateTime? SimulationEndTime
		{
			get { LazyLoadProperties(); return m_cached_simulation_end_time; }
		}

		public string SimulationEndTimeString
		{
			get { return MakeSimulationTime(SimulationEndTime); }
		}

		private void SetSimulationEndTime(DateTime? value)
		{
			if (m_cached_simulation_end_time != value)
			{
				m_cached_simulation_end_time = value;
				OnPropertyChanged(nameof(SimulationEndTime));
				OnPropertyChanged(nameof(SimulationEndTimeString));
			}
		}

		public string SimulationName
		{
			get { LazyLoadProperties(); return m_cached_simulation_name; }
			private set
			{
				if(m_cached_simulation_name != value)
				{
					m_cached_simulation_name = value;
					OnPropertyChanged(nameof(SimulationName));
				}
			}
		}
		#endregion

		#region Representative Results
		/// <summary>
		/// Compare two ModelItemCollections for equality and handle nulls.
		/// </summary>
		private bool MICCompare(ModelItemCollection a, ModelItemCollection b)
		{
			// Two nulls are equal, and null is never equal to a non-null value. Collections are
			// compared by content, not by reference.
			if(a == null)
				return b == null;

			return a.ValueEquals(b);
		}

		/// <summary>
		/// Compare two ModelItems for equality and handle nulls.
		/// </summary>
		private bool MICompare(ModelItem a, ModelItem b)
		{
			if(a == null)
				return b == null;

			return a.Equals(b);
		}

		/// <summary>
		/// Helper selection for the representative results.
		/// </summary>
		public ModelItemCollection RepresentativeSelection1
		{
			get
			{
				LazyLoadProperties();
				return m_cached_representative_selection1;
			}
			private set
			{
				if(MICCompare(m_cached_representative_selection1, value))
					return;
				m_cached_representative_selection1 = value;
				OnPropertyChanged(nameof(RepresentativeSelection1));
			}
		}

		/// <summary>
		/// Helper selection for the representative results.
		/// </summary>
		public ModelItemCollection RepresentativeSelection2
		{
			get
			{
				LazyLoadProperties();
				return m_cached_representative_selection2;
			}
			private set
			{
				if(MICCompare(m_cached_representative_selection2, value))
					return;
				m_cached_representative_selection2 = value;
				OnPropertyChanged(nameof(RepresentativeSelection2));
			}
		}

		/// <summary>
		/// Helper selection for the representative results.
		/// </summary>
		public ModelItem RepresentativeItem1
		{
			get
			{
				LazyLoadProperties();
				return m_cached_representative_item1;
			}
			private set
			{
				if(MICompare(m_cached_representative_item1, value))
					return;
				m_cached_representative_item1 = value;
				OnPropertyChanged(nameof(RepresentativeItem1));
			}
		}

		/// <summary>
		/// Helper selection for the representative results.
		/// </summary>
		public ModelItem RepresentativeItem2
		{
			get 
			{
				LazyLoadProperties();
				return m_cached_representative_item2; 
			}
			private set
			{
				if(MICompare(m_cached_representative_item2, value))
					return;
				m_cached_representative_item2 = value;
				OnPropertyChanged(nameof(RepresentativeItem2));
			}
		}

		/// <summary>
		/// Store the representative (either implicit or explicitly defined) result as a data holder.
		/// </summary>
		public ClashResult RepresentativeResult
		{
			get 
			{
				LazyLoadProperties();

				return m_cached_representative_result; 
			}
			private set
			{
				// A reference check. A new result object with the same data still counts as a
				// change.
				if(m_cached_representative_result == value)
					return;

				m_cached_representative_result = value;
				OnPropertyChanged(nameof(RepresentativeResult));
			}
		}

		#endregion

		#endregion

		#region API Interface
		/// <summary>
		/// Add a new comment to this result
		/// </summary>
		public void AddComment(string comment)
		{
			// The API replaces the whole comment list, so the existing comments are copied first
			// and the new one is added at the end.
			var comments = new CommentCollection();
			comments.CopyFrom(ApiResult.Comments);
			comments.Add(new Comment(comment, CommentStatus.New));
			Service.TestsEditResultComments(ApiResult, comments);

			// Notify the UI that the comments of the current issue changed
			ClashCurrentIssue.RefreshComment();
		}

		/// <summary>
		/// Request this issue to change its name in the API.
		/// Gets called manually or as a deferred write back to the database or API as the
		/// change event was triggered by the binding interface.
		/// Returns true if name is accepted and updated internally.
		/// </summary>
		protected bool EditResultName(string name)
		{
			var result = ApiResult;
			if(result != null)
			{
				// Store this value (this prevents weird recursion circulars, as well as the resultant slowdown or iterative optimization)
				m_cached_name = name;

				var title = ClashDockPane.GetLocalisedString("edit_result_name_transaction");
				using(var trn = Application.MainDocument.BeginTransaction(title))
				{
					Service.TestsEditDisplayName(result as SavedItem, name);
					trn.Commit();
				}

				// Force the selection to refresh
				Aggregator.GetEvent<ForceSelectionEvent>().Publish(this.AsEnumerable());
				return true;
			}

			return false;
		}

		/// <summary>
		/// Request this issue to change its description in the API.
		/// Gets called manually or as a deferred write back to the database or API as the
		/// change event was triggered by the binding interface.
		/// Returns true if description is accepted and updated internally.
		/// </summary>
		protected bool EditResultDescription(string desc)
		{
			var result = ApiResult;
			if (result != null)
			{
				// Store this value (this prevents weird recursion circulars, as well as the resultant slowdown or iterative optimization)
				m_cached_description = desc;

				var title = ClashDockPane.GetLocalisedString("edit_result_description_transaction");
				using(var trn = Application.MainDocument.BeginTransaction(title))
				{
					Service.TestsEditResultDescription(result, desc);
					trn.Commit();
				}

				// Force the selection to refresh
				Aggregator.GetEvent<ForceSelectionEvent>().Publish(this.AsEnumerable());
				return true;
			}

			return false;
		}

		/// <summary>
		/// Update the API's version of who this issue is assigned to
		/// </summary>
		private void EditAssignedTo(Assignee assignedTo)
		{
			// Empty groups are not assigned.
			if(this.IsGroup && !this.Children.Any())
				return;

			Service.TestsEditResultAssignedTo(ApiResult, assignedTo);
		}

		public void Assign(Assignee assignee, string notes)
		{
			// Assign me
			EditAssignedTo(assignee);

			var assignment = String.Format(ClashDockPane.GetLocalisedString("result_assigned_to_context_menu"), assignee.DisplayName);
			// The assignment line, a separator and the notes form one comment. Trim removes only
			// the outer whitespace, so empty notes still leave the separator line.
			var comment = (assignment + Environment.NewLine + "___________________________________" + Environment.NewLine + notes).Trim();

			// The same comment is written to each child and to this item, so for a group it
			// appears on every member as well as on the group.
			foreach(var item in this.Children)
			{
				item.AddComment(comment);
			}

			this.AddComment(comment);
		}

		public void Unassign()
		{
			// Unassign the parent
			EditAssignedTo(null);

			// Always record the unassignment in the comments
			var comment = ClashDockPane.GetLocalisedString("result_unassigned_context_menu");

			foreach(var item in this.Children)
			{
				item.AddComment(comment);
			}

			this.AddComment(comment);
		}
		#endregion

		#region Highlighting
		Autodesk.Pelvotor.Api.Interop.LcClClashResultHighlighter Highlighter { get; set; }
		#endregion

		#region Other Utilities
		/// <summary>
		/// The fallback text is used when the localised string is not available.
		/// </summary>
		private string Varies { get { return ClashDockPane.GetLocalisedString("varies_constant", "*VARIES*"); } }
		/// <summary>
		/// A new placeholder is built on each call, so assignee setters compare it against a
		/// different instance every time.
		/// </summary>
		private Assignee UserVaries { get { return new Assignee(String.Empty, ClashDockPane.GetLocalisedString("varies_constant", "*VARIES*")); } }
		#endregion

		#region MVVM

		public override void Deregister()
		{
			base.Deregister();

			//Kill the highlighter object to prevent it causing an access violation on destruct (which is what we're doing here).
			Highlighter = null;
			// The prefix marks the item as deregistered when its name is displayed or logged.
			m_cached_name = "Deregistered:" + m_cached_name;
		}

		private void OnPropertyChanged([CallerMemberName] string property_name = "")
		{
			// No events are raised during lazy loading, so the many setter calls in a load do not
			// each notify the bindings and subscribers.
			if(this.IsLazyLoading)
				return;

			base.OnPropertyChanged(property_name);
			// Every property change is also broadcast by name through the aggregator, so other
			// views can react without a reference to this object.
			Aggregator.GetEvent<PropsChanged>().Publish(property_name);
		}
		#endregion
	}
}
