/*
 * WPF code-behind for a panel that shows saved viewpoints, animations, cuts and folders in a tree
 * and binds its routed commands to handlers. The constructor creates the view model, makes it the
 * DataContext and subscribes to its events. Those events keep the tree's selection, scrolling and
 * inline rename in step with the view model. Editing commands are bound only when the view model
 * allows editing. Most handlers build their target list with FullSelection, which merges the
 * command parameter (the right-clicked item) with the tree selection. The fields m_current_edit
 * and m_remove_after_edit hold the state of one inline edit between BeginEdit and EndEdit.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Roamer.Interop;
using Application = Autodesk.Pelvotor.Api.Application;


using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Practices.Prism.Commands;
using Syncfusion.UI.Xaml.TreeView;
using Syncfusion.UI.Xaml.TreeView.Engine;


namespace Autodesk.Pelvotor.Roamer.UI.Viewpoints {
	/// <summary>
	/// Interaction logic for Viewpoints.xaml
	/// </summary>   
	public partial class Viewpoints : UserControl {
		/// <summary>
		/// Static commands shared by every instance. A command only runs in an instance whose
		/// CommandBindings has a handler for it, and the constructor adds those handlers.
		/// </summary>
		public static RoutedCommand Save                   = MakeCommand("Save");
		public static RoutedCommand NewFolder              = MakeCommand("NewFolder");
		public static RoutedCommand RenameCurrent          = MakeCommand("RenameCurrent");
		public static RoutedCommand ShowLastRootItem       = MakeCommand("ShowLastRootItem");
		public static RoutedCommand AddAnimation           = MakeCommand("AddAnimation");
		public static RoutedCommand RenameCurrentAnimation = MakeCommand("RenameCurrentAnimation");
		public static RoutedCommand AddCut                 = MakeCommand("AddCut");
		public static RoutedCommand AddCopy                = MakeCommand("AddCopy");
		public static RoutedCommand AddComment             = MakeCommand("AddComment");
		public static RoutedCommand EditDlg                = MakeCommand("EditDlg");
		public static RoutedCommand Update                 = MakeCommand("Update");
		public static RoutedCommand Transform              = MakeCommand("Transform");
		public static RoutedCommand CopyName               = MakeCommand("CopyName");
		public static RoutedCommand Rename                 = MakeCommand("Rename");
		public static RoutedCommand Delete                 = MakeCommand("Delete");
		public static RoutedCommand Sort                   = MakeCommand("Sort");
		public static RoutedCommand Play                   = MakeCommand("Play");

		/// <summary>
		/// Created in the constructor and used as DataContext; most commands forward to it.
		/// </summary>
		private ViewpointsVM          m_vm;
		/// <summary>
		/// Tree node whose inline edit is open, or null when none is; CancelEdit checks it to
		/// decide whether there is anything to cancel.
		/// </summary>
		private TreeViewNode          m_current_edit;
		/// <summary>
		/// Item that was not in the tree selection when its rename started. EndEdit removes it from
		/// the selection and clears this field, so the rename does not leave it selected.
		/// </summary>
		private SavedItemRep<ViewpointItemVM> m_remove_after_edit;

		public Viewpoints() {
			m_vm = new ViewpointsVM();
			// DataContext is set before InitializeComponent, so bindings created while the XAML
			// loads resolve against the view model straight away.
			DataContext = m_vm;

			InitializeComponent();

			m_vm.EnsureVisible     += MakeVisible;
			m_vm.RenameRequested   += DoRename;
			m_vm.EndRename         += CancelEdit;
			m_vm.InternalViewpointChanged += ViewpointChanged;

			// Fake selection for the context menu
			u_tree.SelectedItems = new ObservableCollection<object>();
			// The tree reacts both to items added or removed and to property changes on the items
			// themselves.
			u_tree.NotificationSubscriptionMode = NotificationSubscriptionMode.CollectionChange | NotificationSubscriptionMode.PropertyChange;
			m_vm.SelectedItems.CollectionChanged += SelectedSavedItems_CollectionChanged;

			// With no binding, WPF reports these commands as unable to execute, so the editing
			// buttons and menu items stay disabled when the view model does not allow editing.
			if (m_vm.CanEdit)
            {
				CommandBindings.Add(new CommandBinding(Save       , m_vm.Save_OnExecute       , m_vm.Save_CanExecute));
				CommandBindings.Add(new CommandBinding(NewFolder  , m_vm.NewFolder_OnExecute  , m_vm.NewFolder_CanExecute));
				CommandBindings.Add(new CommandBinding(AddAnimation, m_vm.AddAnimation_OnExecute));
				CommandBindings.Add(new CommandBinding(RenameCurrentAnimation, m_vm.RenameCurrentAnimation_OnExecute));
				CommandBindings.Add(new CommandBinding(AddCut, m_vm.AddCut_OnExecute));
				CommandBindings.Add(new CommandBinding(ShowLastRootItem, m_vm.ShowLast));
				CommandBindings.Add(new CommandBinding(Sort, m_vm.Sort_OnExecute));
				CommandBindings.Add(new CommandBinding(Update     , m_vm.Update_OnExecute     , m_vm.Update_CanExecute));
				CommandBindings.Add(new CommandBinding(Rename     , m_vm.Rename_OnExecute     , m_vm.Rename_CanExecute));
				CommandBindings.Add(new CommandBinding(RenameCurrent, m_vm.RenameCurrent_OnExecute, m_vm.RenameCurrent_CanExecute));
				// These handlers live here rather than on the view model because they need the
				// tree's SelectedItems through FullSelection.
				CommandBindings.Add(new CommandBinding(AddComment, AddComment_OnExecute, AddComment_CanExecute));
				CommandBindings.Add(new CommandBinding(AddCopy    , AddCopy_OnExecute    , SomethingSelected_CanExecute));
				CommandBindings.Add(new CommandBinding(Delete     , Delete_OnExecute     , SomethingSelected_CanExecute));
				CommandBindings.Add(new CommandBinding(Transform  , Transform_OnExecute  , Transform_CanExecute));
				CommandBindings.Add(new CommandBinding(EditDlg    , Edit_OnExecute       , Edit_CanExecute));
			}
			// CopyName and Play are bound whether or not editing is allowed.
			CommandBindings.Add(new CommandBinding(CopyName   , CopyName_OnExecute));
			CommandBindings.Add(new CommandBinding(Play       , m_vm.PlayAnim_OnExecute, m_vm.PlayAnim_CanExecute));
			// Search-next is enabled only while a search filter is typed in.
			CommandBindings.Add(new CommandBinding(SearchBox.SearchNext, (_s, _e) => { m_vm.SearchNext(true); }, 
				(_s, e) => { e.CanExecute = !string.IsNullOrEmpty(m_vm.SearchFilter); e.Handled = true; }));

			// Losing keyboard focus anywhere outside the tree cancels an open inline edit.
			u_tree.IsKeyboardFocusWithinChanged += U_tree_IsKeyboardFocusWithinChanged;
		}

        private void U_tree_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
			// Stopping the edit if we click anywhere else.

			if (!u_tree.IsKeyboardFocusWithin)
			{
				// Cancels rather than commits, so text typed into the editor is discarded.
				CancelEdit(null, null);
			}
        }

		private static RoutedCommand MakeCommand(string cmdName) {
			return new RoutedCommand(cmdName, typeof(Viewpoints));
		}

		// Selection code for the 'context menu' below.

		private void SelectedSavedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			u_tree.SelectedItems.Clear();

			foreach (var obj in m_vm.SelectedSavedItems) {
				u_tree.SelectedItems.Add(obj);
			}
		}

		/// <summary>
		/// Replaces the tree selection with the single changed viewpoint, or leaves it empty when
		/// the argument is null.
		/// </summary>
		private void ViewpointChanged(object sender, SavedItemRep<ViewpointItemVM> args) {
			u_tree.SelectedItems.Clear();

			if (args != null) {
				u_tree.SelectedItems.Add(args);
			}
		}

		// Rename/visibility/selection/expansion related logic.

		private void MakeVisible(object sender, SavedItemEnsureVisibleEventArgs<ViewpointItemVM> e) {
			SfTreeView t = u_tree;

			foreach (var item_rep in e.PathToDataToSelect) {
				t.BringIntoView(item_rep, true, true);
			}
		}

		/// <summary>
		/// Searches only the given level, not descendants; DoRename calls it once per level of the
		/// path.
		/// </summary>
		TreeViewNode FindTreeNode(TreeViewNodeCollection nodes, SavedItemRep<ViewpointItemVM> vm_item) {
			foreach (var n in nodes) {
				if (n.Content == vm_item) {
					return n;
				}
			}
			return null;
		}

		/// <summary>
		/// Walks the path one level at a time, each time looking only among the children of the
		/// node found before. For example, the path [folder, vp] finds the folder among the root
		/// nodes, then vp among the folder's ChildNodes. If any level has no matching node, the
		/// rename does nothing.
		/// </summary>
		private void DoRename(object sender, SavedItemRenameEventArgs<ViewpointItemVM> e) {
			SfTreeView t = u_tree;

			if (t.Nodes != null && t.Nodes.Count > 0) {
				TreeViewNodeCollection nodes = t.Nodes;
				TreeViewNode edit_node = null;
				SavedItemRep<ViewpointItemVM> edit_item = null;

				foreach (var item in e.PathToDataToSelect) {
					edit_item = item;
					edit_node = FindTreeNode(nodes, item);
					if (edit_node == null) {
						return;
					}
					nodes = edit_node.ChildNodes;
				}

				// Still null only when the path was empty.
				if (edit_node != null) {
					if (e.IsNewItem) {
						// A new viewpoint/animation was just added, so clear all selected viewpoints
						//  because this new animation will be the only thing the user edits
						u_tree.SelectedItems.Clear();
					}
					else if (!t.SelectedItems.Contains(edit_item)) {
						// A rename of an unselected item is tracked so EndEdit can remove it from
						// the selection afterwards.
						m_remove_after_edit = edit_item;
					}

					if (e.IsNewItem) {
						// The label/edit of the new item should NOT be affected by AnimationBlock.
						u_tree.BeginEdit(edit_node);
					}
					else {
						// The lock is held only for the duration of the tree's BeginEdit call and
						// is released when the using block ends.
						using (m_vm.SelectedItemBlock.Lock()) {
							u_tree.BeginEdit(edit_node);
						}
					}

					// The local edit state is recorded after the tree has opened its editor.
					BeginEdit(edit_node);
				}
			}
		}

		// Edit (not rename) mode - allows dragging the item instead of highlighting text

		private void BeginEdit(TreeViewNode editNode) {
			// Any earlier edit is cancelled first, so at most one node is being edited at a time.
			CancelEdit(null, null); // Alternative: EndEdit but will likely cause some edits to be lost

			m_current_edit = editNode;
			m_vm.BeginEdit();
		}

		/// <summary>
		/// Event-handler overload that takes the node from the tree's begin-edit arguments.
		/// </summary>
		private void BeginEdit(object sender, TreeViewItemBeginEditEventArgs e) {
			BeginEdit(e.Node);
		}

		/// <summary>
		/// Clears the local edit state, tells the view model, then removes an item that was added
		/// to the selection only for the rename.
		/// </summary>
		private void EndEdit(object sender, EventArgs e) {
			m_current_edit = null;
			m_vm.EndEdit();

			if (m_remove_after_edit != null) {
				u_tree.SelectedItems.Remove(m_remove_after_edit);
				m_remove_after_edit = null;
			}
		}

		/// <summary>
		/// Does nothing when no edit is open, so it is safe to call from the focus handler and from
		/// the view model's EndRename with null arguments. The item's changes are reverted before
		/// the tree closes its editor.
		/// </summary>
		private void CancelEdit(object sender, EventArgs e) {
			if (m_current_edit != null) {
				var cancelable = m_current_edit.Content as IEditableObject;
				if (cancelable != null) {
					cancelable.CancelEdit();
				}
				u_tree.EndEdit(m_current_edit);
				EndEdit(null, null);
			}
		}

		/// <summary>
		/// Only resets the view model flag; m_current_edit and m_remove_after_edit are left as they
		/// are.
		/// </summary>
		private void EndEditMode(object sender, EventArgs e) {
			m_vm.IsEditing = false;
		}

		/// <summary>
		/// Drags that start outside this tree are refused. Within the tree, a drop is refused on a
		/// node that is not a SavedItemVM, or onto a non-group as a child. Dropping before or after
		/// a viewpoint or animation is still allowed.
		/// </summary>
		private void OnDragging(object sender, TreeViewItemDragOverEventArgs e) {
			if (e.DragSource != u_tree) {
				e.DropPosition = DropPosition.None; //Disallow dropping to other APIs
			}
			else {
				var target = e.TargetNode?.Content as SavedItemVM;
				//Disallow dropping an item 'inside' an animation
				if (target == null || (!target.IsGroup && e.DropPosition == DropPosition.DropAsChild)) {
					e.DropPosition = DropPosition.None;
				}
			}
		}

		/// <summary>
		/// Repeats the OnDragging test when the drop happens and marks the event handled for a drop
		/// the rules refuse.
		/// </summary>
		private void OnDropping(object sender, TreeViewItemDroppingEventArgs e) {
			if (e.DragSource != u_tree) {
				e.Handled = true; //Disallow dropping to other APIs
			}
			else {
				var target = e.TargetNode?.Content as SavedItemVM;
				//Disallow dropping an item 'inside' an animation
				if (target == null || (!target.IsGroup && e.DropPosition == DropPosition.DropAsChild)) {
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// With no resolved context item, returns the tree selection without duplicates. A context
		/// item that is already selected returns the whole selection. A folder, when expand_folders
		/// is true, returns its filtered children, each passed through the same rules, so nested
		/// folders are flattened. Any other item returns only that item. For example,
		/// right-clicking an unselected viewpoint while two others are selected targets only that
		/// viewpoint. The folder case returns a lazy sequence.
		/// </summary>
		private IEnumerable<SavedItemRep<ViewpointItemVM>> FullSelection(SavedItemRep<ViewpointItemVM> current_item, bool expand_folders) {
			var selected = u_tree.SelectedItems.Cast<SavedItemRep<ViewpointItemVM>>().Distinct().ToList();

			if (current_item != null && current_item.ResolvedSavedItem != null) {
				//Include the 'context menu' selection, but avoid duplicates
				if (selected.Contains(current_item)) {
					return selected;
				}
				//Retrieve everything if we include a folder in the selection
				else if (expand_folders && current_item.IsGroup && current_item.ResolvedSavedItem is FolderItem) {
					return (current_item as SavedItemNodeVM<ViewpointItemVM>).FilteredChildren.SelectMany(c => FullSelection(c, true));
				}
				else {
					return new List<SavedItemRep<ViewpointItemVM>> { current_item };
				}
			}

			return selected;
		}

		/// <summary>
		/// The target is the parameter, or the view model's SelectedItem when no parameter is
		/// given.
		/// </summary>
		private void AddComment_OnExecute(object sender, ExecutedRoutedEventArgs e) {
			SavedItemRep<ViewpointItemVM> item = e.Parameter as SavedItemRep<ViewpointItemVM>;
			if (e.Parameter == null) {
				item = m_vm.SelectedItem as SavedItemRep<ViewpointItemVM>;
			}

			SavedItemRep<ViewpointItemVM> prev_vp = null;

			//Setting the current viewpoint for adding a Comment is unintuitive:
			//Comment.Add assumes that it is being called for the current VP!
			if (item != m_vm.SelectedItem) {
				// The previous current item is saved so it can be restored once the dialog closes;
				// restoring happens only when there was a selected item to save.
				prev_vp = m_vm.SelectedItem as SavedItemRep<ViewpointItemVM>;
				Interop.Viewpoints.SetCurrentForComments(item.ResolvedSavedItem, Application.MainDocument);
			}

			//Launch the dialog
			CommentUtils.DisplayAddCommentDialog();

			//Need to recolor, because of SetCurrentForComments
			item.TriggerSavedItemChanged();

			//Restore current
			if (prev_vp != null) {
				Interop.Viewpoints.SetCurrentForComments(prev_vp.ResolvedSavedItem, Application.MainDocument);
			}
		}

		/// <summary>
		/// Disabled while an inline edit is open; otherwise it follows the same rule as Copy and
		/// Delete.
		/// </summary>
		private void AddComment_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			if (m_vm.IsEditing) {
				e.CanExecute = false;
			}
			else {
				SomethingSelected_CanExecute(sender, e);
			}
			e.Handled = true;
		}

		/// <summary>
		/// Enabled for a parameter that resolves to a saved item, or, with no usable parameter,
		/// whenever the view model has a selected item.
		/// </summary>
		private void SomethingSelected_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			SavedItemRep<ViewpointItemVM> item = e.Parameter as SavedItemRep<ViewpointItemVM>;
			if (item != null && item.ResolvedSavedItem != null) {
				e.CanExecute = true;
			}
			else {
				e.CanExecute = m_vm.SelectedItem != null;
			}
			e.Handled = true;
		}

		/// <summary>
		/// Folders are not expanded, so a right-clicked folder is duplicated as one item.
		/// </summary>
		private void AddCopy_OnExecute(object sender, ExecutedRoutedEventArgs e) {
			var item = e.Parameter as SavedItemRep<ViewpointItemVM>;
			var to_copy = FullSelection(item, false);
			m_vm.Duplicate(to_copy);
		}

		private void Delete_OnExecute(object sender, ExecutedRoutedEventArgs e) {
			var item = e.Parameter as SavedItemRep<ViewpointItemVM>;
			var to_delete = FullSelection(item, false);
			m_vm.Delete(to_delete);
		}

		/// <summary>
		/// Only items whose saved item resolves and reports CanTransform are kept; the rest of the
		/// selection is skipped without notice.
		/// </summary>
		private void Transform_OnExecute(object sender, ExecutedRoutedEventArgs e) {
			
			var item = e.Parameter as SavedItemRep<ViewpointItemVM>;
			var actual_selected = FullSelection(item, false).Where(i =>
				                           {
					                           SavedItem saved_item = i.ResolvedSavedItem;
					                           return saved_item != null && saved_item.CanTransform();
			                           }).ToList();


			// Passes the view model whether more than one item will be transformed.
			var trans_vm = new ViewpointTransformVM(actual_selected.Count > 1);
			var trans_dlg = new UnitsAndTransformDialog(trans_vm);
			// ShowModal returns a nullable bool, so a closed or cancelled dialog and a null
			// Transform both leave the items unchanged.
			if (trans_dlg.ShowModal() == true && trans_vm.Transform != null) {
				foreach (var selected_item in actual_selected) {
					selected_item.Impl.Modify(delegate (SavedItem i) {
						i.Transform(trans_vm.Transform);
					});
				}
			}
		}

		/// <summary>
		/// Enabled when at least one saved item in the selection can be transformed.
		/// </summary>
		private void Transform_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			var item = e.Parameter as SavedItemRep<ViewpointItemVM>;
			var to_transform = FullSelection(item, false);
			e.CanExecute = SavedItemTreeVM<ViewpointItemVM>.GetSavedItems(to_transform).Any(i => i.CanTransform());
			e.Handled = true;
		}

		/// <summary>
		/// Uses only the parameter, with no fallback to the selected item.
		/// </summary>
		private void CopyName_OnExecute(object sender, ExecutedRoutedEventArgs e) {
			var item = e.Parameter as SavedItemRep<ViewpointItemVM>;
			ClipboardUtils.SetText(item.Name);
		}

		/// <summary>
		/// Folders are expanded, so editing a folder edits the items inside it. A single item opens
		/// a dialog chosen by its type. Several items open one dialog that edits only the
		/// viewpoints among them.
		/// </summary>
		private void Edit_OnExecute(object sender, ExecutedRoutedEventArgs e) {
			var item      = e.Parameter as SavedItemRep<ViewpointItemVM>;
			var to_edit   = FullSelection(item, true).ToList();

			if (to_edit.Count == 1) {
				var resolved_item = to_edit.First().ResolvedSavedItem;
				item = to_edit.First();

				if (resolved_item is SavedViewpointAnimation) {
					var vm = new EditVPAnimationVM();
					vm.Load((SavedViewpointAnimation)resolved_item);
					var dlg = new EditVPAnimationDialog { VM = vm };

					if (dlg.ShowModal() == true)
                    {
						// Changes are written through Modify on the single item in to_edit.
						item.Impl.Modify(delegate (SavedItem saved_item) {
							vm.Save((SavedViewpointAnimation)saved_item);
						});
					}
				} else if (resolved_item is SavedViewpointAnimationCut) {
					// The cut dialog is itself the value holder: Delay is filled in before showing
					// it and read back after.
					var vm = new EditCutDialog();
					var t = resolved_item as SavedViewpointAnimationCut;
					vm.Delay = t.Delay;
					
					if (vm.ShowModal() == true) {
						item.Impl.Modify(delegate (SavedItem saved_item) {
							(saved_item as SavedViewpointAnimationCut).Delay = vm.Delay;
						});
					}
				} else {
					var vm = new EditViewpointVM();
					vm.Load(resolved_item as SavedViewpoint);
					// The view model's ModelIs3D decides between the 3D and 2D viewpoint dialogs.
					var dlg = vm.ModelIs3D ? (Window)new EditViewpointDialog { VM = vm } : (Window)new Edit2DViewpointDialog { VM = vm };

					if (dlg.ShowModal() == true) {
					    // The viewpoint as it was before editing is captured outside Modify and
					    // passed to Save together with the item being modified.
					    var old_vp = resolved_item as SavedViewpoint;
						item.Impl.Modify(delegate(SavedItem saved_item) {
							vm.Save(saved_item as SavedViewpoint, old_vp);
						});
					}
				}
			}
			else {
				// Lazy query, evaluated again each time it is enumerated below.
				var vp_sel     = to_edit.Where(i => i.ResolvedSavedItem is SavedViewpoint);
				var multiple_vm = new EditMultipleViewpointsVM();

				// The first viewpoint seeds the dialog's shared values.
				multiple_vm.Load(vp_sel.First().ResolvedSavedItem as SavedViewpoint);
				// Each override checkbox is three-state: checked when every viewpoint has
				// overrides, unchecked when none has, indeterminate when they differ.
				multiple_vm.VisibilityOverrides = BuildCheckState(vp_sel.Select(i =>
				                                                                (
					                                                                i.ResolvedSavedItem as
					                                                                SavedViewpoint)
				                                                                .ContainsVisibilityOverrides));
				multiple_vm.AppearanceOverrides = BuildCheckState(vp_sel.Select(i =>
				                                                                (
					                                                                i.ResolvedSavedItem as
					                                                                SavedViewpoint)
				                                                                .ContainsAppearanceOverrides));
				var multiple = new EditMultipleViewpointsDialog { VM = multiple_vm };

				// Every selected viewpoint is saved only if the dialog is accepted.
				if (multiple.ShowModal() != true) {
					return;
				}

				foreach (var v_item in vp_sel) {
					var old_vp = v_item.ResolvedSavedItem as SavedViewpoint;
					v_item.Impl.Modify(delegate (SavedItem saved_item) {
						multiple_vm.Save(saved_item as SavedViewpoint, old_vp);
					});
				}
			}
		}

		/// <summary>
		/// Follows the same selection as Edit_OnExecute: nothing gives disabled; exactly one item
		/// is allowed unless it is a folder; several items need at least one viewpoint. A folder
		/// that holds a single viewpoint expands to that viewpoint and is therefore editable.
		/// </summary>
		private void Edit_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			var item      = e.Parameter as SavedItemRep<ViewpointItemVM>;
			var to_edit   = FullSelection(item, true);

			if(!to_edit.Any()) {
				e.CanExecute = false;
			}
			else if (to_edit.Exactly(1)) {
				e.CanExecute = !((to_edit.First() as SavedItemVM).ResolvedSavedItem is FolderItem);
			}
			else {
				e.CanExecute = to_edit.Where(i => (i as SavedItemVM).ResolvedSavedItem is SavedViewpoint).Any();
			}
			e.Handled = true;
		}

		/// <summary>
		/// Folds the values into a nullable bool. [true, true] gives true, [false, false] gives
		/// false, and [true, false] leaves all false and some true, giving null. An empty sequence
		/// gives true.
		/// </summary>
		private static bool? BuildCheckState(IEnumerable<bool> values) {
			var all  = true;
			var some = false;

			foreach (var v in values) {
				all  &= v;
				some |= v;
			}

			return all ? true : some ? (bool?)null : false;
		}

		/// <summary>
		/// Collapsing is left to the view model.
		/// </summary>
		private void CollapseAll(object sender, RoutedEventArgs e) {
			m_vm.CollapseAll();
		}
	}
}
