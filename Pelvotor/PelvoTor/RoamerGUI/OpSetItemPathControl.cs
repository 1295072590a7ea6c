/*
 * Edits an option whose value is the path of a saved item, shown in a saved-items combo.
 * OpSetItemRoot presents the option's saved-items tree to the combo, finding the root through
 * OpSetItemEnumerator again on each lookup. Refresh reads the stored path under the caller's lock,
 * selects the matching item and installs the tree interface only on success. A selection change
 * then takes a fresh option lock, writes the selected item's path back into the option set and
 * notifies the change manager. m_refreshing keeps the selection that Refresh sets from being
 * written back.
 */
using System;
using System.Linq;
using PelvoTor.ControlsDll.Trees;
using PelvoTor.clr;
using System.Windows.Forms;
using System.Drawing;
using PelvoTor.CommonGUI;

namespace PelvoTor.RoamerGUI
{
    public class OpSetItemPathControl : OptionsEditor.OptionDataHandle<SavedItemsCombo<LcOpSavedItem>>
    {
        public OpSetItemPathControl(OptionsEditor.Option opt,
                                    OptionsEditor.CreateSettings settings)
            : base(opt, settings)
        {
            this.MyControl.SelectionChanged += new EventHandler(MyControl_SelectionChanged);
        }

        /// <summary>
        /// Every item is shown, expandable and selectable, and no icons are supplied.
        /// </summary>
        class OpSetItemRoot : ISavedItemsTree<LcOpSavedItem>
        {
            OptionsEditor.Option m_option;
            public OpSetItemRoot(OptionsEditor.Option option)
            {
                m_option = option;
            }

            public SavedItemEnumerator<LcOpSavedItem> GetRootItems()
            {
                return new OpSetItemEnumerator(m_option);
            }

            public SavedItemPathInt MakeItemPath(LcOpSavedItem item)
            {
                // A null item yields an empty path rather than null.
                SavedItemPathInt path = new SavedItemPathInt();
                if (item != null)
                {
                    item.MakePath(path);
                }
                return path;
            }

            public string GetItemName(SavedItemPathInt itemPath)
            {
                // An unresolved path gives an empty name rather than null.
                LcOpSavedItem item = GetElementItem(itemPath);
                if (item != null)
                {
                    return item.GetName();
                }

                return string.Empty;
            }

            public bool DisplayItem(LcOpSavedItem item)
            {
                return true;
            }

            public bool DisplayChildren(LcOpSavedItem item)
            {
                return true;
            }

            public bool CanSelectItem(LcOpSavedItem item)
            {
                return true;
            }

            public LcOpSavedItem GetElementItem(SavedItemPathInt path)
            {
                // A new enumerator is used on each lookup, so the root reflects the option set as
                // it is now; with no root the item is null.
                OpSetItemEnumerator enumerator = new OpSetItemEnumerator(m_option);
                LcOpGroupItem root = enumerator.GetRoot();
                if (root != null)
                {
                    return root.GetChild(path);
                }

                return null;
            }

            public Icon GetImage(LcOpSavedItem.CommentImage imageEnum)
            {
                return null;
            }
        }


	    /// <summary>
	    /// Resolves the option's root folder item under its own LcUOptionLock, which is released
	    /// when the using block ends.
	    /// </summary>
	    public class OpSetItemEnumerator : SavedItemEnumerator<LcOpSavedItem>
	    {
		    OptionsEditor.Option m_option;
    		
		    public OpSetItemEnumerator(OptionsEditor.Option option)
		    {
			    this.m_option=option;
		    }
    		
            // Gets the root item.
		    public override LcOpFolderItem GetRoot()
		    {
			    using(LcUOptionLock ulock = new LcUOptionLock())
			    {
				    LcOpOptionSet optionSet = m_option.GetParentSet(ulock) as LcOpOptionSet;
				    // Returns null when the parent set is not an LcOpOptionSet or there is no
				    // saved-items element at the option's index.
				    if (optionSet==null) return null;
    				
				    LcOpSavedItemsElement root = GetRootFrom(optionSet, m_option.Index);
				    if (root==null) return null;
				    LcOpFolderItem item = root.Get();
    				
				    return item;
			    }
		    }
	    }

        // Gets a string that represents the shortened path elements of root.
        public static string TruncatedPathString(string path, int width, Font font)
        {
            // Path elements are separated by newlines and shown with backslashes, and the full
            // path is returned unchanged if it is narrower than width.
            string final_path = path.Replace('\n', '\\');
            Size normal_size = TextRenderer.MeasureText(final_path, font);
            if (normal_size.Width < width)
                return final_path;
            string[] elements = path.Split('\n');
            Size ellipsis_size = TextRenderer.MeasureText("...", font);
            int ellipsis_width = ellipsis_size.Width;
            string current_string = "";
            int original_len = elements.Length;
            // Elements are added from the last one backwards while they fit within width minus the
            // ellipsis; for example, for A\nB\nC, if "B\C\" fits but "A\B\C\" does not, the result
            // is "...B\C\".
            for (int i = original_len - 1; i >= 0; --i)
            {
                string string_piece = elements[i];            // add the next string
                string new_string = string_piece + '\\' + current_string;
                if (TextRenderer.MeasureText(new_string, font).Width > width - ellipsis_width)
                {
                    return "..." + current_string;
                }

                current_string = new_string;
            }

            // Reached only when every element fitted within the reduced width even though the full
            // path did not fit within width.
            return "..." + elements[original_len - 1];
        }

        // Update the item path on change
        void MyControl_SelectionChanged(object sender, EventArgs e)
        {
            // Refresh sets SelectedItem itself, and writing that back would store the value just
            // read.
            if (m_refreshing)
                return;

            using (LcUOptionLock ulock = new LcUOptionLock())
            {
                LcOpOptionSet optionSet = Option.GetParentSet(ulock) as LcOpOptionSet;
                // The option's slot is found by internal name, and that index addresses both the
                // path and the saved-items element.
                int index = optionSet.FindOption(Option.GetInternalName(ulock));

                // Set up the item path
                LcOpSavedItem saved_item = MyControl.SelectedItem;
                LcOpSavedItemsElement root = GetRootFrom(optionSet, index);
                if (root == null)
                    return;
				SavedItemPath item_path = new SavedItemPath();
                // The path of the selected item is built relative to the root element and stored
                // at the option's index.
                root.MakePath(saved_item, item_path);
                optionSet.SetElementItemPath(index, item_path);

                // Update
                ChangeManager.OptionUpdated(this.Option);
                // The option is marked as updated before the change manager applies the update.
                this.ChangeManager.Update();
            }
        }

        public override void Refresh(OptionsEditor.CreateSettings settings, OptionsEditor.RefreshState stateSettings)
        {
            m_refreshing = true;

            // call internal refresh
            bool bSuccess = RefreshI(settings, stateSettings);

            // Enable/disable the control
            if (stateSettings != null)
                stateSettings.Enabled = bSuccess;

            // On failure the interface is removed, so the combo shows no tree for an option
            // without a saved-items root.
            MyControl.Interface = bSuccess ? new OpSetItemRoot(Option) : null;

            m_refreshing = false;
        }


        private bool RefreshI(OptionsEditor.CreateSettings settings,
                                          OptionsEditor.RefreshState stateSettings)
        {
            // Uses the lock passed in settings instead of taking a new LcUOptionLock.
            LcOpOptionSet optionSet = Option.GetParentSet(settings.Lock) as LcOpOptionSet;
            int index = optionSet.FindOption(Option.GetInternalName(settings.Lock));

            LcOpElementItemPath itemPath = optionSet.GetElementItemPath(index);
            LcOpSavedItemsElement root = GetRootFrom(optionSet, index);
            if (root == null)
            {
                return false;
            }

            // Resolves the stored path to an item in the tree, which then becomes the combo's
            // selection.
            LcOpSavedItem saved_item = root.Get(itemPath);

            MyControl.SelectedItem = saved_item;

            return true;
        }

        // Gets the root from the option set at index.
        static LcOpSavedItemsElement GetRootFrom(LcOpOptionSet optset, int index)
        {
            LcUInt32Vector path = new LcUInt32Vector();
			// Returns the saved-items element for the option at index, or null, which callers
			// treat as no tree.
			LcOpSavedItemsElement root = optset.GetElementItemPathInfo(index, path);
            return root;
        }


        /// <summary>
        /// True only while Refresh runs, so selection events raised by Refresh are ignored.
        /// </summary>
        bool m_refreshing = false;
    }



}
