/*
 * Persists the selection inspector's property-set settings under the options key "SelInsp".
 * Settings creates a default SettingsStore and lets the persistent store fill it during
 * construction. Callers change the object returned by PropertySets and must call OnModified to
 * write the whole store back.
 */
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Roamer.UI.PropSets;
using System.Runtime.Serialization;

namespace Autodesk.Pelvotor.Roamer.UI.SelectionInspector
{
    /// <summary>
    /// Only PropertySets is serialized, because it is the only DataMember.
    /// </summary>
    [DataContract]
    internal class SettingsStore
    {
        [DataMember]
        public PropSets.Settings PropertySets { get; set; }
        public SettingsStore()
        {
            // Gives PropertySets a value before ReadObject fills the object in.
            PropertySets = new PropSets.Settings();
        }
    }

    public class Settings
    {
        /// <summary>
        /// Returns the live object, so changes made through it are what OnModified writes.
        /// </summary>
        public PropSets.Settings PropertySets { get { return m_settings.PropertySets; } }
        public Settings()
        {
            m_store = new PersistentOptionsStore("SelInsp");
            m_settings = new SettingsStore();
            m_store.ReadObject(m_settings);
        }
        public void OnModified()
        {
            m_store.WriteObject(m_settings);
        }
        private PersistentOptionsStore m_store;
        private SettingsStore m_settings;
    }
}
