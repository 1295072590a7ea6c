/*
 * Drives the smart tag list from a chosen property name set. The handler mirrors the store's sets
 * in m_psets and restores m_current from the filename saved under "QuickProperties". ApplySettings
 * rebuilds the tags from m_current, falling back to the first set or to item name and type. Set
 * changes raise a refresh flag for the combo, and selecting a combo item saves the chosen set's
 * filename.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Roamer.Interop;

#nullable enable

namespace Autodesk.Pelvotor.Roamer.UI
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Roamer.Interop;
    [DataContract]
    internal class QuickPropertiesSettings
    {
        [DataMember]
        public string? SetFilename { get; set; }
    }

    public class QuickPropertiesCommands
        : NWCommandHandler
    {
        /// <summary>
        /// Set by PropertySetsChanged and cleared by the combo CanExecute, so the combo is rebuilt
        /// only after the set list changes.
        /// </summary>
        private bool m_refresh;
        private List<PropertyNameSet> m_psets;
        private PropertyNameSet m_current;
        private PersistentOptionsStore m_store;
        private QuickPropertiesSettings m_settings;

        // This is to work around bugs in the legacy registry reading/writing code. {8} is weird and
        // shows up for no apparent reason - this function checks and removes it.
        // String value is delimited by non-space string which is also its length (see the legacy
        // CLcOptionString::WriteString). A successful return assumes we are reading back output
        // of the legacy code.
        public static NamedConstant? NameFromRegistryString(string? reg_str)
        {
            // Example: "8 3:FooBar" gives groups "8", "3" and "FooBar"; the first 3 characters,
            // "Foo", become the user name and "Bar" the rest. The pattern is not anchored, so it
            // can match inside a longer string.
            var match = System.Text.RegularExpressions.Regex.Match(reg_str ?? "", @"(\d+)\s+(\d+):(.+)");
            if (!match.Success)
                return null;

            if (match?.Groups[1].Value != "8")
                return null;

            var len = 0;
            // A parse failure or overflow leaves len at 0, which is rejected below like an
            // explicit zero length.
            int.TryParse(match?.Groups[2].Value, out len);
            if (len == 0)
                return null;

            var mangled_name = match?.Groups[3].Value.ToString();

            // A length longer than the text after the colon means the string is not in the
            // expected form.
            if (len > mangled_name?.Length)
                return null;

            var user_name = mangled_name?.Substring(0, len);
            if (string.IsNullOrWhiteSpace(user_name))
                return null;

            // May be empty when len equals the full length; for example "8 3:Foo" yields "Foo" and
            // an empty remaining name.
            var demangled_name = mangled_name?.Substring(len);
            return new NamedConstant(user_name!, demangled_name!);
        }

        public QuickPropertiesCommands()
        {
            m_store = new PersistentOptionsStore("QuickProperties");
            m_settings = new QuickPropertiesSettings();
            PropertyNameSetStore.Instance.NamedSetsChanged += PropertySetsChanged;
            // Called directly so m_psets is filled before anything below reads it; null arguments
            // are passed because the handler uses neither.
            PropertySetsChanged(null, null!);
            if (PropertyNameSetStore.Instance.NamedSets.Count() == 0)
            {
                PropertyNameSet pset = MakeDefaultPropertySet();
                m_current = pset;
                PropertyNameSetStore.Instance.Add(pset);
            }

            m_store.ReadObject(m_settings);

            // A saved filename that no longer matches any set is cleared, leaving ApplySettings to
            // pick the first set.
            if (!string.IsNullOrEmpty(m_settings.SetFilename))
            {
                m_current = m_psets.Where(pset => pset.Filename == m_settings.SetFilename).FirstOrDefault();
                // If the read-back PropertyNameSet has gone away exclude it.
                if (m_current == null)
                {
                    m_settings.SetFilename = null;
                }
            }

            ApplySettings();
        }


        private void PropertySetsChanged(object? sender, EventArgs e)
        {
            m_refresh = true;
            m_psets = PropertyNameSetStore.Instance.NamedSets.ToList();
            // If the current set was removed, both the selection and its saved filename are
            // dropped, and ApplySettings then falls back.
            if (!m_psets.Contains(m_current))
            {
                m_current = null!;
                m_settings.SetFilename = string.Empty;
            }
            ApplySettings();
        }

        public void RoamerGUI_OM_SMARTTAGS_OnExecute(ToggleCommand cmd)
        {
            // Flips the enabled state from the command's current On value, then reads the state
            // back so the toggle shows what the document reports.
            LcRmQuickProperties.Enable(Application.MainDocument.State, !cmd.On);
            cmd.On = LcRmQuickProperties.IsEnabled(Application.MainDocument.State);
        }

        public void RoamerGUI_OM_SMARTTAGS_CanExecute(ToggleCommand cmd)
        {
            cmd.Enabled = true;
            cmd.On = LcRmQuickProperties.IsEnabled(Application.MainDocument.State);
        }

        private void ApplySettings()
        {
            // Tags are cleared first, so each call replaces the whole list rather than adding to
            // it.
            LcOpSmartTags.ClearSmartTags();
            if (m_current == null && m_psets.Count > 0)
                m_current = m_psets[0];
            if (m_current != null)
            {
                foreach (PropertyName pname in m_current.ExplicitProperties)
                    LcOpSmartTags.AddSmartTag(pname.Category, pname.Property);
                foreach (NamedConstant category in m_current.ImplicitCategories)
                    LcOpSmartTags.AddSmartTagCategory(category);
            }
            else
            {
                // Used only when no property name set exists: shows item name and item type.
                LcOpSmartTags.AddSmartTag(new NamedConstant(PropertyCategoryNames.Item), new NamedConstant(DataPropertyNames.ItemName));
                LcOpSmartTags.AddSmartTag(new NamedConstant(PropertyCategoryNames.Item), new NamedConstant(DataPropertyNames.ItemType));
            }
        }

        private PropertyNameSet MakeDefaultPropertySet()
        {
            // Rather than rely on string resources, we hardcode this 'initial' property set as it is now.
            
            PropertyNameSet default_pset = new PropertyNameSet(LcUResource.FindString("lcuopt.interface.smart_tags", "Quick Properties*"));

            NamedConstant node = new NamedConstant("LcOaNode");
            NamedConstant scene_base_name = new NamedConstant("LcOaSceneBaseUserName");
            NamedConstant scene_base_class_name = new NamedConstant("LcOaSceneBaseClassUserName");

            default_pset.ExplicitProperties.Add(new PropertyName(node, scene_base_name));
            default_pset.ExplicitProperties.Add(new PropertyName(node, scene_base_class_name));
            return default_pset;
        }

        public void RoamerGUI_QuickProperties_Select_OnExecute(ComboCommand command, ComboCommandEventArgs e)
        {
            // Item 0 and an empty list both store no filename; ApplySettings then uses m_psets[0],
            // so the first set is shown but not saved by name.
            if (e.NewValue == 0 || m_psets.Count == 0)
            {
                m_current = null!;
                m_settings.SetFilename = string.Empty;
            }
            else
            {
                // Combo item indexes match m_psets positions because CanExecute adds one item per
                // set in list order.
                m_current = m_psets[e.NewValue];
                m_settings.SetFilename = m_current.Filename;
            }

            m_store.WriteObject(m_settings);
            ApplySettings();
            command.CurrentItem = e.NewValue;
        }

        public void RoamerGUI_QuickProperties_Select_CanExecute(ComboCommand command)
        {
            command.Enabled = m_psets.Any();
            if (m_refresh)
            {
                m_refresh = false;
                command.Clear();
                foreach (var pset in m_psets)
                {
                    command.AddItem(pset.Name);
                }
                command.CurrentItem = m_current != null ? m_psets.IndexOf(m_current) : 0;
            }
        }
    }
}
