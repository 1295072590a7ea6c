// The program's own missing class AutoAppearanceVM (no file held it), written from its callers (the
// appearance profiler's dock pane, its command handler and its loader): the one view model of the
// appearance profiler. It holds the profiles (RuleSets) that the ribbon's profile combo lists, in
// the same order, and the current one; running a profile's rules (RunRules) colours and hides the main
// document's items that each rule selects, in the rules' order. AppearanceProfileVM is a profile: a
// named list of rules (its Specification) kept in an XML file.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.AutoAppearancePlugin.ViewModel
{
    public class AutoAppearanceVM : BaseVM
    {
        private static AutoAppearanceVM s_instance;

        private readonly ObservableCollection<AppearanceProfileVM> m_rule_sets = new ObservableCollection<AppearanceProfileVM>();
        private AppearanceProfileVM m_current;

        public static AutoAppearanceVM Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = new AutoAppearanceVM();
                return s_instance;
            }
        }

        private AutoAppearanceVM()
            : base("AutoAppearanceVM")
        {
            m_rule_sets.CollectionChanged += OnRuleSetsChanged;
            Application.MainDocument.Models.CollectionChanged += OnModelsChanged;
        }

        /// <summary>The profiles, as the ribbon's combo lists them.</summary>
        public ObservableCollection<AppearanceProfileVM> RuleSets
        {
            get { return m_rule_sets; }
        }

        /// <summary>The profile chosen in the pane or the ribbon's combo (the combo follows it).</summary>
        public AppearanceProfileVM CurrentAppearanceProfile
        {
            get { return m_current; }
            set
            {
                if (m_current == value)
                    return;
                m_current = value;
                OnPropertyChanged(nameof(CurrentAppearanceProfile));
                var combo = AutoAppearanceDockPane.RibbonCombo;
                if (combo != null && value != null)
                    combo.CurrentItem = m_rule_sets.IndexOf(value);
            }
        }

        /// <summary>Whether the main document has a model to run rules on.</summary>
        public bool HasModels
        {
            get { return Application.MainDocument.Models.Count > 0; }
        }

        /// <summary>Loads the profile in the file, adds it to the profiles and makes it the current one; null when it cannot be read.</summary>
        public AppearanceProfileVM Load(string filename)
        {
            var profile = AppearanceProfileVM.LoadFrom(filename, 0);
            if (profile != null)
            {
                m_rule_sets.Add(profile);
                CurrentAppearanceProfile = profile;
            }
            return profile;
        }

        /// <summary>
        /// Runs the rules on the main document's items, in order: the items a rule selects are hidden
        /// when the rule hides, else they take its colour and transparency.
        /// </summary>
        public void RunRules(IEnumerable<SelectorListItemVM> spec)
        {
            Api.DocumentParts.DocumentModels models = Application.MainDocument.Models;
            List<ModelItem> items = models.RootItemDescendantsAndSelf.ToList();
            foreach (SelectorListItemVM rule in spec)
            {
                List<ModelItem> selected = items.Where(rule.Matches).ToList();
                if (selected.Count == 0)
                    continue;
                var hiding = rule as SelectorListItemVM2;
                if (hiding != null && hiding.IsHidden)
                {
                    models.SetHidden(selected, true);
                }
                else
                {
                    models.OverridePermanentColor(selected, rule.OverrideColor);
                    models.OverridePermanentTransparency(selected, rule.Transparency / 100.0);
                }
            }
        }

        private void OnRuleSetsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var combo = AutoAppearanceDockPane.RibbonCombo;
            if (combo == null)
                return;
            combo.Clear();
            foreach (var profile in m_rule_sets)
                combo.AddItem(profile.Name);
            if (m_current != null)
                combo.CurrentItem = m_rule_sets.IndexOf(m_current);
        }

        private void OnModelsChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(HasModels));
        }

        /// <summary>
        /// An appearance profile: a name and its rules, kept in an XML file (an AppearanceProfile
        /// element with one Selector element per rule). A profile found in a folder other than the
        /// user's (Source not 0) is read-only.
        /// </summary>
        public class AppearanceProfileVM : BaseVM
        {
            private string m_name;

            public AppearanceProfileVM(string name)
                : base("AppearanceProfileVM")
            {
                m_name = name;
                Specification = new ObservableCollection<SelectorListItemVM>();
            }

            public string Name
            {
                get { return m_name; }
                set
                {
                    if (m_name != value)
                    {
                        m_name = value;
                        OnPropertyChanged(nameof(Name));
                    }
                }
            }

            /// <summary>The file the profile was loaded from or saved to; null before.</summary>
            public string Filename { get; private set; }

            public LcUResourceSearchDir Source { get; private set; }

            public bool IsReadOnly
            {
                get { return Source != 0; }
            }

            /// <summary>The profile's rules, in the order they run.</summary>
            public ObservableCollection<SelectorListItemVM> Specification { get; private set; }

            /// <summary>The profile in the file; null (the failure logged) when it cannot be read.</summary>
            public static AppearanceProfileVM LoadFrom(string filename, LcUResourceSearchDir source)
            {
                try
                {
                    XElement root = XDocument.Load(filename).Root;
                    var profile = new AppearanceProfileVM((string)root.Attribute("name") ?? Path.GetFileNameWithoutExtension(filename));
                    profile.Filename = filename;
                    profile.Source = source;
                    foreach (XElement e in root.Elements("Selector"))
                        profile.Specification.Add(ReadSelector(e));
                    return profile;
                }
                catch (Exception ex)
                {
                    PelvoTor.clr.LcUError.LogWideString(filename + ": Failed to load appearance profile: " + ex.Message + "\n");
                    return null;
                }
            }

            /// <summary>Writes the profile to the file, which it then belongs to.</summary>
            public void SaveTo(string filename)
            {
                var root = new XElement("AppearanceProfile", new XAttribute("name", Name ?? string.Empty),
                    Specification.Select(WriteSelector));
                new XDocument(root).Save(filename);
                Filename = filename;
            }

            private static XElement WriteSelector(SelectorListItemVM s)
            {
                var c = s.OverrideColor;
                var hiding = s as SelectorListItemVM2;
                return new XElement("Selector",
                    new XAttribute("name", s.Name),
                    s.Category == null ? null : new XAttribute("category", s.Category.Name),
                    s.Category == null ? null : new XAttribute("categoryDisplay", s.Category.DisplayName),
                    s.Property == null ? null : new XAttribute("property", s.Property.Name),
                    s.Property == null ? null : new XAttribute("propertyDisplay", s.Property.DisplayName),
                    new XAttribute("condition", s.Condition),
                    new XAttribute("valueType", s.Value == null ? VariantDataType.None : s.Value.DataType),
                    new XAttribute("value", SelectorListItemVM.ValueToString(s.Value)),
                    new XAttribute("units", s.Units),
                    new XAttribute("color", string.Format("#{0:X2}{1:X2}{2:X2}", c.GetClampedByteValue(0), c.GetClampedByteValue(1), c.GetClampedByteValue(2))),
                    new XAttribute("transparency", s.Transparency),
                    new XAttribute("hidden", hiding != null && hiding.IsHidden),
                    new XAttribute("readOnly", s.IsReadOnly));
            }

            private static SelectorListItemVM ReadSelector(XElement e)
            {
                var s = new SelectorListItemVM2();
                s.Name = (string)e.Attribute("name");
                if (e.Attribute("category") != null)
                    s.Category = new NamedConstant((string)e.Attribute("category"), (string)e.Attribute("categoryDisplay"));
                if (e.Attribute("property") != null)
                    s.Property = new NamedConstant((string)e.Attribute("property"), (string)e.Attribute("propertyDisplay"));
                s.Condition = (SearchConditionComparison)Enum.Parse(typeof(SearchConditionComparison), (string)e.Attribute("condition"));
                s.Value = SelectorListItemVM.ValueFromString((VariantDataType)Enum.Parse(typeof(VariantDataType), (string)e.Attribute("valueType")), (string)e.Attribute("value"));
                s.Units = (Units)Enum.Parse(typeof(Units), (string)e.Attribute("units"));
                int rgb = Convert.ToInt32(((string)e.Attribute("color")).TrimStart('#'), 16);
                s.OverrideColor = Autodesk.Pelvotor.Api.Color.FromByteRGB((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
                s.Transparency = (int)e.Attribute("transparency");
                // Only a hiding rule sets the flag (the flag's change notification names a WPF type).
                if ((bool)e.Attribute("hidden"))
                    s.IsHidden = true;
                s.IsReadOnly = (bool)e.Attribute("readOnly");
                return s;
            }
        }
    }
}
