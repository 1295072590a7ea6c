/*
 * Keeps the two item panels for the current clash issue in step with it. Aggregator events for
 * issue or test changes call UpdateDetails, which rebuilds the smart tag text and both selection
 * trees, then recomputes which controls and switchback commands are enabled. A pending-update
 * counter makes the tree change handlers ignore the refills that UpdateSelectionTrees pushes.
 * After that, user edits in a tree recompute that side's smart tags and switchback state. Commands
 * track an item back, copy a tree's selection into the document's current selection, or gather
 * every result touching a tree's items into a new group inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Clash;
using System.Windows.Input;
using Unity;
using Autodesk.Pelvotor.Roamer.Interop;
using Autodesk.Pelvotor.Gui;
using System.Windows;
using System.Windows.Media;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Interface;
using ICommand = System.Windows.Input.ICommand;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.Clash
{
  using LcUResource = PelvoTor.clr.LcUResource;
  using LcOpState = PelvoTor.clr.LcOpState;
  using LcRmTrackBackSender = Autodesk.Pelvotor.Api.Interop.LcRmTrackBackSender;
  using LcOpSmartTags = PelvoTor.clr.LcOpSmartTags;
    public class ItemDetailsVM : SelectTreeBaseVM
	{

		/// <summary>
		/// Raised while UpdateSelectionTrees refills the trees, so m_tree_OnUpdateLeft/Right return
		/// early instead of replacing the issue-derived smart tags with ones from the refill.
		/// </summary>
		private int m_pending_tree_updates;
        private IEventAggregator m_event_aggregator;
        private bool m_enable_switchback_button_1;
        private bool m_enable_switchback_button_2;

		string m_item1_smart_tags;
		string m_item2_smart_tags;
		/// <summary>
		/// Representative items of the current issue, cached so GlobalPropsChanged can rebuild
		/// smart tags without rereading the issue; both are null when there is no live
		/// representative result.
		/// </summary>
		ModelItem m_item1;
		ModelItem m_item2;

        /// <summary>
        /// Start false and change only through the properties, which also raise notices for the
        /// dependent swatch visibility.
        /// </summary>
        bool m_left_tree_related_controls_enabled = false;
        bool m_right_tree_related_controls_enabled = false;

        public ItemDetailsVM(IClashService service,IUIService uiService,IEventAggregator eventAggregator)
            :base(service,uiService,"ResultsTab_Header", "Clash_Results_tab")
        {
            m_event_aggregator = eventAggregator;

			// A change of either the current issue or the current test rebuilds both panels
			// through the same UpdateDetails path.
			m_event_aggregator.GetEvent<CurrentIssueChanged>().Subscribe(x =>
			{
				UpdateDetails();
			});

			m_event_aggregator.GetEvent<CurrentTestChanged>().Subscribe(x =>
			{
                UpdateDetails();
            });

			m_event_aggregator.GetEvent<ObjectHighlightingChanged>().Subscribe(x =>
			{
                KickObjectHighlightProperties();
			});

			m_event_aggregator.GetEvent<GlobalPropsChanged>().Subscribe(x =>
			{
				GlobalPropsChanged();
			});

			// Runs before the commands below exist; the switchback setters use ?. on the commands,
			// so this first pass only sets the flags.
			UpdateDetails();

		    Action switchbackItem1Action = SwitchbackItem1;
		    // CanExecute reads the flag that DoEnableSwitchbackButton sets; the flag's setter
		    // calls RaiseCanExecuteChanged so bound buttons query it again.
		    Func<bool> switchbackItem1CanExecute = () => EnableSwitchbackButton1;
            SwitchbackItem1Command = new DelegateCommand(switchbackItem1Action, switchbackItem1CanExecute);

			Action switchbackItem2Action = SwitchbackItem2;
			Func<bool> switchbackItem2CanExecute = () => EnableSwitchbackButton2;
			SwitchbackItem2Command = new DelegateCommand(switchbackItem2Action, switchbackItem2CanExecute);
        
			SelectFromItem1Command = new DelegateCommand(SetSelectionFromItem1);
			SelectFromItem2Command = new DelegateCommand(SetSelectionFromItem2);

			GroupItem1Command = new DelegateCommand(GroupItem1);
			GroupItem2Command = new DelegateCommand(GroupItem2);

			// Both trees send group requests to one handler. DisposeManaged removes them with new
			// delegates, which works because delegates for the same instance method compare equal.
			m_tree_observers[0].OnGroupResultsByItem+= new EventHandler(m_tree_OnGroupResultsByItem);
			m_tree_observers[1].OnGroupResultsByItem += new EventHandler(m_tree_OnGroupResultsByItem);
		}

		public DelegateCommand SwitchbackItem1Command
		{
			get;
			set;
		}

		public DelegateCommand SwitchbackItem2Command
		{
			get;
			set;
		}

		public ICommand SelectFromItem1Command
		{
			get;
			set;
		}

		public ICommand SelectFromItem2Command
		{
			get;
			set;
		}

		public ICommand GroupItem1Command
		{
			get;
			set;
		}

		public ICommand GroupItem2Command
		{
			get;
			set;
		}

		private void UpdateDetails()
        {
            // smart tags
            UpdateSmartTagsFromIssue();

            // results item selection trees
            UpdateSelectionTrees();
        }



		/// <summary>
		/// Rebuilds the smart tags from the cached items rather than from the trees, and
		/// re-announces the brushes, which read the current colors on every get.
		/// </summary>
		private void GlobalPropsChanged()
		{
			Item1SmartTags = GenerateSmartTagsTest(m_item1);
			Item2SmartTags = GenerateSmartTagsTest(m_item2);

			OnPropertyChanged(() => CustomHighlightColorItem1);
			OnPropertyChanged(() => CustomHighlightColorItem2);
		}

		protected override void DisposeManaged()
		{
			m_tree_observers[0].OnGroupResultsByItem -= new EventHandler(m_tree_OnGroupResultsByItem);
			m_tree_observers[1].OnGroupResultsByItem -= new EventHandler(m_tree_OnGroupResultsByItem);

			base.DisposeManaged();
		}

		public void m_tree_OnGroupResultsByItem(object sender, EventArgs e)
			{
			// Events carrying any other args type are ignored.
			GroupResultsByItemEventArgs eargs = e as GroupResultsByItemEventArgs;

			if (eargs != null)
				{
				GroupResultsByItem(eargs.Selection);
				}

			}

		/// <summary>
		/// Walks every top-level issue of the current test and collects leaf results whose
		/// Selection1 or Selection2 overlaps sel. If any match sits inside an existing group, the
		/// user chooses: Yes takes all matches, No only the top-level ones, Cancel stops. Example:
		/// sel hits top-level result A and result B inside group G; Yes moves A and B, No moves
		/// only A.
		/// </summary>
		private void GroupResultsByItem(ModelItemCollection sel)
		{
			int indexOfNewGroup = 0;

			using (Gui.Utilities.WaitCursor wc = new Autodesk.Pelvotor.Gui.Utilities.WaitCursor())
			{
				Autodesk.Pelvotor.Api.Application.MainDocument.GetClash();

				bool groups_found = false;

				List<ClashResult> results_in_groups = new List<ClashResult>();
				List<ClashResult> results_ungrouped = new List<ClashResult>();

				foreach (ClashIssueVM issue in UIService.CurrentTest.Children)
					{
					groups_found |= FindResultsForSelection(sel, issue.ApiResult, issue.IsGroup, results_in_groups, results_ungrouped);
					}

				if (groups_found)
					{
					NWDialogResult result = NWMessageBox.Show(LcUResource.FindString("lcodpclash_take_from_existing_group", "lcodpclash_take_from_existing_group"), DialogButtons.YesNoCancel);

					if (result == NWDialogResult.Cancel)
						{
						return;
						}
					else if (result == NWDialogResult.No)
						{
						// The ungrouped list is a subset of the full match list, so grouped
						// matches stay where they are.
						results_in_groups = results_ungrouped;
						}

					}

					// Place selection into new group.

				string transactionText = Autodesk.Pelvotor.Clash.ClashDockPane.GetLocalisedString("add_group_action_transaction");
				// Each match is copied into the new group before its original is removed from its
				// parent. The commit runs only if the whole loop and the insertion finish.
				using (IDisposable test_command = Service.Tests.RunOperation(true, true))
				{
					using (Autodesk.Pelvotor.Api.Transaction transaction = Autodesk.Pelvotor.Api.Application.MainDocument.BeginTransaction(transactionText))
					{

						string name = ClashDockPane.GetLocalisedString("new_group_name");

						// This selection index is both where the group is inserted and what is
						// made current afterwards.
						indexOfNewGroup = UIService.GetSelectionIndex();

						ClashResultGroup new_group = new ClashResultGroup();

						new_group.DisplayName = name;
						new_group.MakeDisplayNameUnique(UIService.CurrentTest.ApiTest);

						foreach (ClashResult cr in results_in_groups)
						{
							new_group.Children.Add(cr.CreateCopy());
							Service.TestsRemove(cr.Parent, cr);
						}

						InsertNewGroup(new_group, indexOfNewGroup);

						transaction.Commit();
					}
				}

				// The group is made current before the events are published, so the expand and the
				// Name cell edit apply to it.
				UIService.SetCurrentIssueUsingIndex(indexOfNewGroup);


				// Expand the Item
				m_event_aggregator.GetEvent<ExpandCurrentItem>().Publish(null);

				// Set Name into edit mode.
				m_event_aggregator.GetEvent<StartCellEdit>().Publish("Name");
			}
			
			}

		/// <summary>
		/// An index at or past the child count appends. With 5 children, index 5 is added at the
		/// end and index 2 is inserted at position 2.
		/// </summary>
		private void InsertNewGroup(ClashResultGroup newGroup, int index)
			{
			ClashTest currentTest = ClashCurrentIssue.CurrentTest;

			// Assert the index is not past the last existing child
			if (index >= currentTest.Children.Count)
			{
				Service.TestsAddCopy(currentTest, newGroup);
				return;
			}

			Service.TestsInsertCopy(currentTest, index, newGroup);
			}

		/// <summary>
		/// A ClashResult is a leaf. Anything else is walked as a ClashResultGroup, with is_group
		/// true for its children, so any match below the top level counts as grouped. found_results
		/// gets every match, found_ungrouped_results only top-level ones. Returns true when at
		/// least one grouped match was found.
		/// </summary>
		private bool FindResultsForSelection(ModelItemCollection sel, IClashResult issue, bool is_group, List<ClashResult> found_results, List<ClashResult> found_ungrouped_results)
			{
			bool groups_found = false;

			ClashResult result = issue as ClashResult;

			if (result != null)
				{					// leaf node
				ModelItemCollection itemc1 = new ModelItemCollection() ;
				ModelItemCollection itemc2= new ModelItemCollection() ;

				// Both selections are copied into fresh collections before the overlap test.
				result.Selection1.CopyTo(itemc1) ;
				result.Selection2.CopyTo(itemc2);

				if ( sel.IsAnyContained (itemc1 ) || sel.IsAnyContained(itemc2) )
					{
					found_results.Add(result);

					if (is_group)
						{
						groups_found = true;
						}
					else
						{
						found_ungrouped_results.Add(result);
						}
					}
				}
			else
				{
				// Not leaf node
				foreach (SavedItem si in (issue as ClashResultGroup).Children)
				{
				IClashResult issue_result = (IClashResult)si;

				groups_found |= FindResultsForSelection(sel, issue_result, true, found_results, found_ungrouped_results);
				}
			}
			return groups_found ;
		}

		/// <summary>
		/// Returns when either tree is missing. A missing issue or null representative selection
		/// becomes an empty collection, so the enable logic below always has a collection to test.
		/// </summary>
		public void UpdateSelectionTrees()
        {
            if (m_trees.Left == null || m_trees.Right == null)
                return;

            ModelItemCollection leaf_mic1, leaf_mic2;

            ModelItem mi1 = null;
            ModelItem mi2 = null;

            // Get the results models for the current issue
            if (UIService.CurrentIssue != null)
            {
                leaf_mic1 = UIService.CurrentIssue.RepresentativeSelection1 ;
                leaf_mic2 = UIService.CurrentIssue.RepresentativeSelection2;

                if (leaf_mic1 == null)
                    leaf_mic1 = new ModelItemCollection();

                if (leaf_mic2 == null)
                    leaf_mic2 = new ModelItemCollection();

					// Representative items are read only from a live, undisposed representative
					// result; otherwise mi1 and mi2 stay null.
					if (UIService.CurrentIssue.RepresentativeResult != null && !UIService.CurrentIssue.RepresentativeResult.IsDisposed)
					{
						mi1 = UIService.CurrentIssue.RepresentativeItem1;
						mi2 = UIService.CurrentIssue.RepresentativeItem2;
					}
			}
            else
            {
                leaf_mic1 = new ModelItemCollection();
                leaf_mic2 = new ModelItemCollection();
            }

            // Ensure all children of the Results models are in the trees. This
            // is because the results can be partially collapsed, so some
            // children will be missing. To present the whole set of data,
            // make sure they are all present.


            m_pending_tree_updates++;
			// Both items are needed for the display-item copy; if either is null, both trees use
			// the plain copy.
			if (mi1 != null && mi2 != null)
			{
				m_trees.Left.CopyModelItemCollectionFromDisplayItem(leaf_mic1, mi1);
				m_trees.Right.CopyModelItemCollectionFromDisplayItem(leaf_mic2, mi2);
			}
			else
			{
				m_trees.Left.CopyModelItemCollectionFrom(leaf_mic1) ;

				m_trees.Right.CopyModelItemCollectionFrom(leaf_mic2);
			}

			// Each side's controls are enabled only when its collection has at least one item.
			DoEnableLeftTreeRelatedControls(leaf_mic1.IsEmpty == false );
            DoEnableRightTreeRelatedControls(leaf_mic2.IsEmpty == false );

            DoEnableSwitchbackButton(leaf_mic1, on => EnableSwitchbackButton1 = on);
            DoEnableSwitchbackButton(leaf_mic2, on => EnableSwitchbackButton2 = on);

            m_pending_tree_updates--;
        }

        /// <summary>
        /// Handles user changes to the left tree. Smart tags appear only for exactly one selected
        /// item; two items or none give an empty string.
        /// </summary>
        protected override void m_tree_OnUpdateLeft(object sender, EventArgs e)
        {
            if (m_pending_tree_updates > 0)
                return;

            ModelItemCollection mic = m_trees.Left.GetModelItemCollectionCopy( );
            
            Item1SmartTags = (mic.Count == 1 ? GenerateSmartTagsTest(mic[0]) : "");

            DoEnableSwitchbackButton(mic, on => EnableSwitchbackButton1 = on);
        }

        protected override void m_tree_OnUpdateRight(object sender, EventArgs e)
        {
            if (m_pending_tree_updates > 0)
                return;

			ModelItemCollection mic = m_trees.Right.GetModelItemCollectionCopy();
            
            Item2SmartTags = (mic.Count == 1 ? GenerateSmartTagsTest(mic[0]) : "");

            DoEnableSwitchbackButton(mic, on => EnableSwitchbackButton2 = on);
        }

		/// <summary>
		/// Returns an empty string for a null or disposed item; otherwise the tags are joined with
		/// CRLF.
		/// </summary>
		private string GenerateSmartTagsTest(ModelItem item)
		{ 
			string smartTags = "";
			if ((item != null) && (!item.IsDisposed))
			{
				LcOpSmartTags.FormatSmartTagsForPath((LcOpState)Autodesk.Pelvotor.Api.Application.MainDocument.State, item, "\r\n", out smartTags);
			}

			return smartTags;
		}

        private void UpdateSmartTagsFromIssue()
        {
            // An issue without a live representative result clears both cached items, so the smart
            // tags become empty.
            if (UIService.CurrentIssue != null && (UIService.CurrentIssue.RepresentativeResult != null) && !(UIService.CurrentIssue.RepresentativeResult.IsDisposed))
            {
				m_item1 = UIService.CurrentIssue.RepresentativeItem1;
                m_item2 = UIService.CurrentIssue.RepresentativeItem2;
            }
            else
            {
                m_item1 = m_item2 = null;
            }

			Item1SmartTags = GenerateSmartTagsTest(m_item1);

			Item2SmartTags = GenerateSmartTagsTest(m_item2);
		}

		public string Item1SmartTags
		{
			get
			{
				return m_item1_smart_tags;
			}

			// Skips the notice when nothing changed, whether null to null or equal strings. Null
			// to "" still counts as a change.
			set
			{
				if (m_item1_smart_tags == null && value == null)
					return;

				if (m_item1_smart_tags != null && m_item1_smart_tags == value)
					return;

				m_item1_smart_tags = value;

				OnPropertyChanged(() => Item1SmartTags);
			}
		}

		public string Item2SmartTags
		{
			get
			{
				return m_item2_smart_tags;
			}

			set
			{
				if (m_item2_smart_tags == null && value == null)
					return;

				if (m_item2_smart_tags != null && m_item2_smart_tags == value)
					return;

				m_item2_smart_tags = value;

				OnPropertyChanged(() => Item2SmartTags);
			}
		}

		private void GroupItem1()
		{
			GroupResultsByItem(m_trees.Left.GetModelItemCollectionCopy());
		}

		private void GroupItem2()
		{
			GroupResultsByItem(m_trees.Right.GetModelItemCollectionCopy());
		}

		/// <summary>
		/// Uses the first item in the left tree. If the tree is empty, it falls back to the
		/// representative result's Item1. Nothing happens when neither gives an item.
		/// </summary>
		private void SwitchbackItem1()
        {
			ModelItemCollection mic = m_trees.Left.GetModelItemCollectionCopy();
			ModelItem mi = null;

			if (mic.Count == 0)
            {
                if (UIService.CurrentIssue != null && (UIService.CurrentIssue.RepresentativeResult != null) && !(UIService.CurrentIssue.RepresentativeResult.IsDisposed))
                {
                    mi = UIService.CurrentIssue.RepresentativeResult.Item1;
                }
            }
            else
			{
                mi = mic[0];
            }

            if (mi != null)
			{
                LcRmTrackBackSender.TrackBack((LcOpState)Autodesk.Pelvotor.Api.Application.MainDocument.State, mi, LcUCIPExecutionContext.lcaTrcBckAccess_Internal);
            }
        }

        /// <summary>
        /// Mirrors SwitchbackItem1 for the right tree and the representative result's Item2.
        /// </summary>
        private void SwitchbackItem2()
        {
			ModelItemCollection mic = m_trees.Right.GetModelItemCollectionCopy();
			ModelItem mi = null;

			if (mic.Count == 0)
            {
                if (UIService.CurrentIssue != null && (UIService.CurrentIssue.RepresentativeResult != null) && !(UIService.CurrentIssue.RepresentativeResult.IsDisposed))
                {
                    mi = UIService.CurrentIssue.RepresentativeResult.Item2;
                }
            }
            else
            {
                mi = mic[0];
            }

            if (mi != null)
            {
                LcRmTrackBackSender.TrackBack((LcOpState)Autodesk.Pelvotor.Api.Application.MainDocument.State, mi, LcUCIPExecutionContext.lcaTrcBckAccess_Internal);
            }
        }

        private void SetSelectionFromItem1()
		{
			CopyToCurrentSelection(m_trees.Left);
		}

		private void SetSelectionFromItem2()
		{
			CopyToCurrentSelection(m_trees.Right);
		}

        /// <summary>
        /// Copies the tree's selection, not its model item collection, over the document's current
        /// selection.
        /// </summary>
        private void CopyToCurrentSelection(LcOdpClashSelectTreesProxy tree)
        {
            Autodesk.Pelvotor.Api.Application.MainDocument.CurrentSelection.CopyFrom(tree.GetSelectionCopy());
        }

        // left tree related controls

        public bool LeftTreeRelatedControlsEnabled
        {
            get
            {
                return m_left_tree_related_controls_enabled;
            }
            // Swatch visibility depends on this flag, so its notice is raised as well.
            set
            {
                if (m_left_tree_related_controls_enabled == value)
                    return;

                m_left_tree_related_controls_enabled = value;

                OnPropertyChanged(() => LeftTreeRelatedControlsEnabled);
                OnPropertyChanged(() => CustomHighlightColorsSwatchVisibilityItem1);
            }
        }

        // right tree related controls

        public bool RightTreeRelatedControlsEnabled
        {
            get
            {
                return m_right_tree_related_controls_enabled;
            }
            set
            {
                if (m_right_tree_related_controls_enabled == value)
                    return;

                m_right_tree_related_controls_enabled = value;

                OnPropertyChanged(() => RightTreeRelatedControlsEnabled);
                OnPropertyChanged(() => CustomHighlightColorsSwatchVisibilityItem2);
            }
        }

        private void DoEnableLeftTreeRelatedControls(bool enable)
        {
            LeftTreeRelatedControlsEnabled = enable;
        }

        private void DoEnableRightTreeRelatedControls(bool enable)
        {
            RightTreeRelatedControlsEnabled = enable;
        }

        /// <summary>
        /// Enabled only for exactly one item that CanTrackBack accepts. The callback is a Func
        /// because an assignment expression yields the assigned bool; that result is discarded.
        /// </summary>
        private void DoEnableSwitchbackButton(ModelItemCollection sel, Func<bool, bool> do_enable_func)
        {
            do_enable_func(sel.Count == 1 && LcRmTrackBackSender.CanTrackBack(sel[0]));
        }

        public bool EnableSwitchbackButton1
        {
            get => m_enable_switchback_button_1;
            set
            {
                // The guard keeps repeated equal values from raising notices or CanExecute
                // changes.
                if (value == m_enable_switchback_button_1) return;

                m_enable_switchback_button_1 = value;
                OnPropertyChanged(() => EnableSwitchbackButton1);
				SwitchbackItem1Command?.RaiseCanExecuteChanged();
			}
        }

        public bool EnableSwitchbackButton2
        {
            get => m_enable_switchback_button_2;
            set
            {
                if (value == m_enable_switchback_button_2) return;

                m_enable_switchback_button_2 = value;
                OnPropertyChanged(() => EnableSwitchbackButton2);
				SwitchbackItem2Command?.RaiseCanExecuteChanged();
			}
        }

        // highlighting availability

        public bool HighlightingItem1
        {
            get => Service.DisplaySettings.Object1Highlight;
            set
            {
                // Writes the shared display setting and publishes ObjectHighlightingChanged. This
                // instance's own subscription then re-raises the dependent highlight properties.
                if (Service.DisplaySettings.Object1Highlight != value)
                {
                    Service.DisplaySettings.Object1Highlight = value;
                    OnObjectHighlightingChanged();
                }
            }
        }

        public bool HighlightingItem2
        {
            get => Service.DisplaySettings.Object2Highlight;
            set
            {
                if (Service.DisplaySettings.Object2Highlight != value)
                {
                    Service.DisplaySettings.Object2Highlight = value;
                    OnObjectHighlightingChanged();
                }
            }
        }
        
        public SolidColorBrush CustomHighlightColorItem1
        {
            // A new brush is built from the current color on every read.
            get => LcOpClashElement.CustomHighlightColorObject1.AsBrush();
        }
        
        public SolidColorBrush CustomHighlightColorItem2
        {
            get => LcOpClashElement.CustomHighlightColorObject2.AsBrush();
        }
        
        public Visibility CustomHighlightColorsSwatchVisibilityItem1
        {
            get
            {
                // Visible only when the side's controls are enabled, custom colors are on and that
                // side is highlighted. Hidden keeps the swatch's layout space.
                if (LeftTreeRelatedControlsEnabled && Service.DisplaySettings.CustomHighlightColors && HighlightingItem1)
                    return Visibility.Visible;
                else
                    return Visibility.Hidden;
            }
        }
        
        public Visibility CustomHighlightColorsSwatchVisibilityItem2
        {
            get
            {
                if (RightTreeRelatedControlsEnabled && Service.DisplaySettings.CustomHighlightColors && HighlightingItem2)
                    return Visibility.Visible;
                else
                    return Visibility.Hidden;
            }
        }

        private void OnObjectHighlightingChanged()
        {
            // The payload is always true; subscribers here ignore it.
            m_event_aggregator.GetEvent<ObjectHighlightingChanged>().Publish(true);
        }

        private void KickObjectHighlightProperties()
        {
            // Both toggles and both swatches are re-announced whenever the event fires, whichever
            // side changed.
            OnPropertyChanged(() => HighlightingItem1);
            OnPropertyChanged(() => HighlightingItem2);

            OnPropertyChanged(() => CustomHighlightColorsSwatchVisibilityItem1);
            OnPropertyChanged(() => CustomHighlightColorsSwatchVisibilityItem2);
        }
    }

}
