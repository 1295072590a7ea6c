/*
 * Keeps the properties panel's per-user options. SettingsStore is the serializable data contract:
 * it holds the default values and has its own XML load and save. Settings wraps one store for a
 * given option section, exposes the options with change notification and writes the whole store
 * back after each change. Settings also watches the global options. When the internal-names flag,
 * the internal-properties developer flag or the unit-options change id differs from what it last
 * saw, it raises Reset so that listeners can rebuild.
 */
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.InteropHelper;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Autodesk.Pelvotor.Roamer.UI.PropsPanel
{
    using Autodesk.Pelvotor.Api.Interop;
    using LcOaUnitProps = PelvoTor.clr.LcOaUnitProps;
    /// <summary>
    /// DataContractSerializer writes and reads the store as a whole, and only members marked
    /// DataMember take part.
    /// </summary>
    [DataContract]
    internal class SettingsStore
    {
        [DataMember]
        public bool SingleList
        {
            get;
            set;
        }

        [DataMember]
        public bool AutoZoom
        {
            get;
            set;
        }

        [DataMember]
        public bool SortCategories
        {
            get;
            set;
        }

        [DataMember]
        public bool Breadcrumbs
        {
            get;
            set;
        }

        [DataMember]
        public bool HighlightChanges
        {
            get;
            set;
        }

        /// <summary>
        /// Nested property-set settings, serialized together with the rest of the store.
        /// </summary>
        [DataMember]
        public PropSets.Settings PropertySets
        {
            get;
            set;
        }

        [DataMember]
        public bool EnableFavourites { get; set; }

        [DataMember]
        public bool WithQuickProperties { get; set; }

        [DataMember]
        public bool WithFindSpecs { get; set; }

        [DataMember]
        public Gui.Roamer.PropsPanel.FavouritesStore Favourites { get; set; }

        /// <summary>The panel's stored settings (one data contract, kept as XML in its option section), or the defaults.</summary>
        public static SettingsStore Load()
        {
            // A null or empty string gives a new store with the constructor defaults; any other
            // string is deserialized from XML.
            string xml = new PersistentOptionsStore("PropsPanel").ReadString("Settings");
            var settings = string.IsNullOrEmpty(xml) ? new SettingsStore()
                : (SettingsStore)new DataContractSerializer(typeof(SettingsStore)).ReadObject(System.Xml.XmlReader.Create(new System.IO.StringReader(xml)));
            settings.Favourites.FinishLoading();
            return settings;
        }

        public void Save()
        {
            // Writes the whole store as XML into the same "Settings" option of the "PropsPanel"
            // section that Load reads.
            var xml = new System.Text.StringBuilder();
            using (var writer = System.Xml.XmlWriter.Create(xml))
                new DataContractSerializer(typeof(SettingsStore)).WriteObject(writer, this);
            new PersistentOptionsStore("PropsPanel").WriteString("Settings", xml.ToString());
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public SettingsStore()
        {
            // Only SortCategories and Breadcrumbs start as true; the other flags are false.
            SortCategories = true;
            Breadcrumbs = true;
            HighlightChanges = false;
            PropertySets = new PropSets.Settings();
            Favourites = new Gui.Roamer.PropsPanel.FavouritesStore();
        }
    }

    /// <summary>
    /// Persisted per-user options of the properties panel
    /// </summary>
    public class Settings : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Option section chosen by the constructor. It is used both to read the first values and
        /// by OnModified to write them.
        /// </summary>
        private PersistentOptionsStore m_store;
        private SettingsStore m_settings;
        /// <summary>
        /// Last values seen for the internal-properties developer flag and the unit-options change
        /// id. DoOptionsChanged compares them on every call.
        /// </summary>
        private bool m_internal_properties;
        private int m_units_options_change_id;

        /// <summary>
        /// Called when we want to force everything to dump its state and reload from an external source.
        /// This can only be called from the main thread.
        /// </summary>
        public event EventHandler Reset;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="option_section">The XML section to use for these options</param>
        public Settings(string option_section)
        {
            // The store starts with its defaults and is then filled by ReadObject from the
            // section.
            m_store = new PersistentOptionsStore(option_section);
            m_settings = new SettingsStore();
            m_store.ReadObject(m_settings);

            // Records the current global values. No handler can be attached to Reset yet inside
            // the constructor, so this first call only stores the values.
            DoOptionsChanged();

            MainDocumentInteropExtensions.GlobalOptionsChanged += GlobalOptionsChanged;
        }

        private void GlobalOptionsChanged(object sender, EventArgs e)
        {
            DoOptionsChanged();
        }

        private void DoOptionsChanged()
        {
            bool internal_names = LcUOption.GetBoolean("interface.developer.show_property_internal_names");
            bool changed = false;

            // Example: if only the unit-options change id has moved, changed becomes true and
            // Reset fires once with null event args. If none of the three values differ, no event
            // is raised.
            if (WithInternalNames != internal_names)
            {
                WithInternalNames = internal_names;
                changed = true;
            }

            bool internal_props = LcUOption.GetBoolean("interface.developer.show_properties");
            if (internal_props != m_internal_properties)
            {
                m_internal_properties = internal_props;
                changed = true;
            }

            int unit_opt_id = LcOaUnitProps.GetChangeId();
            if (unit_opt_id != m_units_options_change_id)
            {
                m_units_options_change_id = unit_opt_id;
                changed = true;
            }

            if (changed)
            {
                Reset?.Invoke(this, null);
            }
        }

        /// <summary>
        /// Only display the current property tab (the one the user last looked at)
        /// </summary>
        public bool SingleList
        {
            get { return m_settings.SingleList; }
            set
            {
                // Each of the five stored setters follows this pattern. On a real change it
                // updates the store, raises PropertyChanged and saves. Setting the same value
                // again does nothing.
                if (m_settings.SingleList != value)
                {
                    m_settings.SingleList = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SingleList"));
                    OnModified();
                }
            }
        }

        /// <summary>
        /// Moves the view when the selection changes
        /// </summary>
        public bool AutoZoom
        {
            get { return m_settings.AutoZoom; }
            set
            {
                if (m_settings.AutoZoom != value)
                {
                    m_settings.AutoZoom = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("AutoZoom"));
                    OnModified();
                }
            }
        }

        /// <summary>
        /// Sort the category into alphabetical order
        /// </summary>
        public bool SortCategories
        {
            get { return m_settings.SortCategories; }
            set
            {
                if (m_settings.SortCategories != value)
                {
                    m_settings.SortCategories = value;

                    // Reset handlers run before PropertyChanged handlers see the new value.
                    Reset?.Invoke(this, null);  // a rare one we only rebuild the whole window for

                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SortCategories"));
                    OnModified();
                }
            }
        }

        public bool Breadcrumbs
        {
            get { return m_settings.Breadcrumbs; }
            set
            {
                if (m_settings.Breadcrumbs != value)
                {
                    m_settings.Breadcrumbs = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Breadcrumbs"));
                    OnModified();
                }
            }
        }

        public bool HighlightChanges
        {
            get { return m_settings.HighlightChanges; }
            set
            {
                if (m_settings.HighlightChanges != value)
                {
                    m_settings.HighlightChanges = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("HighlightChanges"));
                    OnModified();
                }
            }
        }

        /// <summary>
        /// Show display names or internal ones?
        /// </summary>
        public bool WithInternalNames
        {
            // Set only by DoOptionsChanged from a developer option, and not part of the stored
            // settings.
            get;
            private set;
        }

        public Autodesk.Pelvotor.Roamer.UI.PropSets.Settings PropertySets
        {
            // There is no setter; changes made inside the returned settings are written only when
            // OnModified runs.
            get { return m_settings.PropertySets; }
        }

        /// <summary>
        /// Should be called after each change of settings
        /// </summary>
        public void OnModified()
        {
            // Writes the whole store, not just the value that changed.
            m_store.WriteObject(m_settings);
        }
    }
}
