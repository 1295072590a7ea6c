/*
 * Edits an option whose value is one of a list of named constants and shows it as a combo box.
 * EnumValues reads the (internal name, display name) pairs from the option's parent set. Refresh
 * fills the combo with these pairs and selects the current value, while m_is_updating keeps the
 * resulting selection events from being sent back. When the user picks an item, SelectionUpdated
 * passes its NamedConstant to Submit, which writes through ChangeManager only if the value
 * differs, and the control is marked invalid if that write fails.
 */
using System.Collections.Generic;
using System.Linq;
using Drawing = System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.WinformsWrappers;
using Autodesk.Pelvotor.Gui.Common;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    using PelvoTor.clr;
    public class EnumControl : OptionDataHandle<LogCombo>
    {
        public EnumControl(Option data, CreateSettings settings)
            : base(data, settings)
        {
            MyControl.SelectionUpdated += SelectionUpdated;
        }

        public override bool ShouldStretch()
        {
            return false;
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            // The flag is set before the combo is cleared and its selection changed, because those
            // changes raise SelectionUpdated; without the flag, refreshing would submit the value
            // it had just read.
            m_is_updating = true;
            NamedConstant curName = Option.GetAsData(settings.Lock, stateSettings).ToNamedConstant();
            List<KeyValuePair<string, string>> enumValues = EnumValues(Option);

            var combo_box = MyControl;
            combo_box.Clear();

            int count = enumValues.Count;
            var font = DisplaySettings.DialogFont;

            // Work out how big we must make the dialog. Note that we need to take account of the combo dropdown. 
            // Common Controls have a DC_Padding item to take account of this but that's not available here so we
            // apply an appriximation here.

            int maxLength = 0;
            List<IListItem> items = new List<IListItem>();
            //default the selected index to -1, as we have no knowledge at this point
            int selectedIndex = -1;
            for (int i = 0; i != count; ++i)
            {
                var vp = enumValues[i];
                NamedConstant item = new NamedConstant(vp.Key, vp.Value);
                IListItem newItem = new NWListItem(vp.Value, item);
                items.Add(newItem);

                //find the index of the item selected
                try
                {
                    // Internal names match without regard to case. If the current value carries a
                    // display name, that must match too; otherwise the name alone decides. The
                    // loop does not stop at a match, so if two entries match, the later index
                    // wins.
                    if (string.Equals(curName.Name, vp.Key, System.StringComparison.OrdinalIgnoreCase))
                    {
                        if (!string.IsNullOrEmpty(curName.DisplayName))
                        {
                            if (curName.DisplayName.Equals(vp.Value, System.StringComparison.OrdinalIgnoreCase))
                            {
                                selectedIndex = i;
                            }
                        }
                        else
                        {
                            selectedIndex = i;
                        }
                    }
                }
                catch (System.InvalidCastException)
                {

                }                

                // Tracks the widest display text in the dialog font so the combo can be sized to
                // fit it.
                int length = TextRenderer.MeasureText(vp.Value, font).Width;
                if (length > maxLength)
                {
                    maxLength = length;
                }
            }

            // E.g. a widest text of 130 px gives a 150 px combo, and the existing height is kept.
            combo_box.Size = new Drawing.Size(maxLength + 20, combo_box.Size.Height); // add a bit for the dropdown

            combo_box.InsertRange(items, 0);
            // An index of -1 leaves nothing selected when no entry matched, which includes an
            // empty list.
            combo_box.SelectedIndex = selectedIndex;

            //if this is set to 1, lock the control
            bool toLock = count == 1;
            Locked = toLock;
            // With zero entries the control is neither locked nor disabled.
            if (toLock)
            {
                //prevent combobox spinning all the way down to nothing
                combo_box.SelectedIndex = 0;

                if (stateSettings != null)
                    stateSettings.Enabled = false;
            }

            // End flag, so we allow changes again
            m_is_updating = false;
        }

        /// <summary>
        /// Reads the allowed values under the option lock, in the order the parent set enumerates
        /// them for this option's index, as (internal name, display name) pairs.
        /// </summary>
        public static List<KeyValuePair<string, string>> EnumValues(Option key)
        {
            List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();

            LcUNameRefPtrVector nameValues = new LcUNameRefPtrVector();
            using (LcUOptionLock lock_ = new LcUOptionLock())
            {
                LcUOptionSet parent_set = key.GetParentSet(lock_);
                int currentNameId = parent_set.EnumerateNameValues(key.Index, nameValues);
                string displayName = null;
                for (int n = 0, cn = nameValues.Size(); n != cn; ++n)
                {
                    NamedConstant item = nameValues.ItemAt(n);
                    try
                    {
                        string internalName = item.Name; // force conversion now
                        displayName = item.DisplayName;
                        if (string.IsNullOrEmpty(displayName))
                            displayName = internalName;
                        values.Add(new KeyValuePair<string, string>(internalName, displayName));
                    }
                    catch (System.InvalidCastException exception)
                    {
                        // An entry whose name cannot be converted is logged with its owner path,
                        // index and setting path, then skipped, so the returned list can be
                        // shorter than the enumerated vector and its positions can differ from it.
                        string optionName = key.OwnerPath;
                        optionName += "." + n.ToString() + ", Setting: " + key.GetMyPath(lock_);

                        //only add the displayName if it's valid
                        if (!string.IsNullOrEmpty(item.DisplayName))
                        {
                            optionName += ", DisplayName = " + item.DisplayName;
                        }
                        
                        LcUError.LogWideString(string.Format("Global option contains invalid UTF8 string in internal name: {0}: \n{1}\n", optionName, exception.Message));
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Returns true without writing when new_name equals the current value; otherwise it
        /// returns the result of ChangeManager.SetDataAt.
        /// </summary>
        public static bool Submit(Option opt, NamedConstant new_name, ChangeManager manager, LogControl control)
        {
            bool retValue = true;
            using(LcUOptionLock locked_options = new LcUOptionLock())
            {
                var cnts = new LcUNameRefPtrVector();
                var parentSet = opt.GetParentSet(locked_options);
                int currentIndex = parentSet.EnumerateNameValues( opt.Index, cnts );
                var currentName = opt.GetAsData( locked_options );
                VariantData newName = VariantData.FromNamedConstant( new_name );
                if( !newName.Equals( currentName ) )
                    retValue = manager.SetDataAt( opt, newName, control );
            }
            return retValue;
        }

        /// <summary>
        /// Deselection events are ignored; only a newly selected item triggers a submit.
        /// </summary>
        private void SelectionUpdated(IListItem listItem, bool selected)
        {
            if (m_is_updating)
                return; // Prevent it updating and sending another message

            NamedConstant name = null;
            if (selected)
            {
                // The cast holds because Refresh stores a NamedConstant as each list item's Data.
                name = (NamedConstant)listItem.Data;
                var retValue = Submit(Option, name, ChangeManager, Control);
                // A failed submit marks this control invalid, and a successful one clears that
                // mark.
                ChangeManager.SetIsInvalid(this, !retValue );
            }
        }

        /// <summary>
        /// True only while Refresh is repopulating the combo.
        /// </summary>
        private bool m_is_updating;
    }
}
