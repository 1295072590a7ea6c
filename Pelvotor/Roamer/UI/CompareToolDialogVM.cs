/*
 * Holds the compare options for the dialog and runs the compare on the main document. Settings
 * start from the CompareToolSettings defaults and are overlaid by values saved under
 * "CompareTool". They are edited through pass-through properties and the tolerance unit callback.
 * PerformCompare copies them into a CompareToolSelections and calls CompareTool.PerformCompare. It
 * writes the settings back only when the status is OK, so a failed or canceled run leaves the
 * stored options unchanged.
 */
using System.Runtime.Serialization;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.Interop;

#nullable disable

namespace Autodesk.Pelvotor.Roamer.UI
{
    using LcUResource = PelvoTor.clr.LcUResource;
    public class CompareToolDialogVM : BaseVM
    {
        /// <summary>
        /// Persists m_settings under the "CompareTool" name; it is read once in the constructor and
        /// written only after a successful compare.
        /// </summary>
        private PersistentOptionsStore m_store;
        /// <summary>
        /// Single holder of every option; the bound properties and the tolerance callback all write
        /// into it.
        /// </summary>
        private CompareToolSettings m_settings;

        public CompareToolDialogVM() : base("CompareToolDialogVM")
        {
            m_store = new PersistentOptionsStore("CompareTool");
            m_settings = new CompareToolSettings();
            // ReadObject runs after the defaults are set, so whatever it loads replaces them.
            m_store.ReadObject(m_settings);
            // The callback copies every tolerance edit back into m_settings.LinearTolerance; no
            // separate property exposes it.
            LinearToleranceWithUnit = new LinearUnitVm("LinearToleranceWithUnit", false, null!, LinearToleranceWithUnitChanged);
            LinearToleranceWithUnit.SourceUnits = Units.Meters;
            // The stored tolerance is a meter value, which is why SourceUnits is set to Meters
            // before Value is assigned.
            LinearToleranceWithUnit.Value = m_settings.LinearTolerance;
        }

        /// <summary>
        /// Copies each setting one to one into the interop selections struct; a new option needs a
        /// field here as well as in CompareToolSettings and a bound property.
        /// </summary>
        private CompareToolSelections GetCompareToolSelections()
        {
            var selections = new CompareToolSelections();
            selections.compare_type = m_settings.CompareType;
            selections.unique_ids = m_settings.UniqueIds;
            selections.name = m_settings.Name;
            selections.properties = m_settings.Properties;
            selections.path = m_settings.Path;
            selections.geometry = m_settings.Geometry;
            selections.tree = m_settings.Tree;
            selections.overridden_material = m_settings.OverriddenMaterial;
            selections.overridden_transform = m_settings.OverriddenTransform;
            selections.save_as_sets = m_settings.SaveAsSets;
            selections.save_diffs = m_settings.SaveDiffs;
            selections.remove_old_results = m_settings.RemoveOldResults;
            selections.hide_matches = m_settings.HideMatches;
            selections.highlight_results = m_settings.HighlightResults;
            selections.ignore_filenames = m_settings.IgnoreFilenameProps;
            selections.linear_tolerance = m_settings.LinearTolerance;
            selections.max_details = m_settings.NumMaxDetails;

            return selections;
        }

        public void PerformCompare()
        {
            // The compare always runs against Application.MainDocument with a fresh copy of the
            // current settings.
            var compare_status = CompareTool.PerformCompare(Application.MainDocument, GetCompareToolSelections());
            // A status not matched by any case shows no message.
            switch (compare_status)
            {
                case CompareStatus.OK:
                    // Only save settings on success.
                    m_store.WriteObject(m_settings);
                    break;

                case CompareStatus.Failed:
                    NWMessageBox.Show(LcUResource.FindString("RoamerGUI_OperationFailed", "The operation failed*"));
                    break;

                case CompareStatus.Canceled:
                    NWMessageBox.Show(LcUResource.FindString("RoamerGUI_OperationCanceled", "The operation was canceled*"));
                    break;

                case CompareStatus.Na:
                    NWMessageBox.Show(LcUResource.FindString("RoamerGUI_OperationNA", "Nothing to be done*"));
                    break;
            }
        }

        // This is all stupid makework but is required by the way bindings have been hooked up on the dialog.
        // Done this way to facilitate testing.

        [DataContract]
        // CLcOpCompareTool
        private class CompareToolSettings
        {
            /// <summary>
            /// Every DataMember property is what m_store saves and restores; a property without the
            /// attribute would not be persisted.
            /// </summary>
            [DataMember]
            public bool CompareType { get; set; }

            [DataMember]
            public bool UniqueIds { get; set; }

            [DataMember]
            public bool Name { get; set; }

            [DataMember]
            public bool Properties { get; set; }

            [DataMember]
            public bool Path { get; set; }

            [DataMember]
            public bool Geometry { get; set; }

            [DataMember]
            public bool Tree { get; set; }

            [DataMember]
            public bool OverriddenMaterial { get; set; }

            [DataMember]
            public bool OverriddenTransform { get; set; }

            [DataMember]
            public bool SaveAsSets { get; set; }

            [DataMember]
            public bool SaveDiffs { get; set; }

            [DataMember]
            public bool RemoveOldResults { get; set; }

            [DataMember]
            public bool HideMatches { get; set; }
            [DataMember]
            public bool HighlightResults { get; set; }

            [DataMember]
            public bool IgnoreFilenameProps { get; set; }

            /// <summary>
            /// Tolerance in meters, matching the SourceUnits given to LinearToleranceWithUnit; 0.0
            /// by default.
            /// </summary>
            [DataMember]
            public double LinearTolerance { get; set; }

            /// <summary>
            /// Passed on as max_details; no property in this class changes it, so it holds 50
            /// unless the store supplies another value.
            /// </summary>
            [DataMember]
            public int NumMaxDetails { get; set; }

            /// <summary>
            /// The nine comparison flags take their defaults from a new LcOpDiff, while the output
            /// options are fixed here.
            /// </summary>
            public CompareToolSettings()
            {
                LcOpDiff lcdiff = new LcOpDiff();

                this.CompareType = lcdiff.DiffType;
                this.UniqueIds = lcdiff.DiffUniqueIds;
                this.Name = lcdiff.DiffName;
                this.Properties = lcdiff.DiffProperties;
                this.Path = lcdiff.DiffPath;
                this.Geometry = lcdiff.DiffGeometry;
                this.Tree = lcdiff.DiffTree;
                this.OverriddenMaterial = lcdiff.DiffOverriddenMaterial;
                this.OverriddenTransform = lcdiff.DiffOverriddenTransform;

                // Output and display options all default to on.
                this.SaveAsSets = true;
                this.SaveDiffs = true;
                this.RemoveOldResults = true;
                this.HideMatches = true;
                this.HighlightResults = true;
                this.IgnoreFilenameProps = true;
                this.LinearTolerance = 0.0;
                this.NumMaxDetails = 50;
            }
        }

        /// <summary>
        /// Each bound property below reads and writes m_settings directly, so a dialog edit is seen
        /// by the next GetCompareToolSelections and by the save after a successful compare.
        /// </summary>
        public bool CompareType
        {
            get { return m_settings.CompareType; }
            set { m_settings.CompareType = value; }
        }
        public bool UniqueIds
        {
            get { return m_settings.UniqueIds; }
            set { m_settings.UniqueIds = value; }
        }
        public bool Name
        {
            get { return m_settings.Name; }
            set { m_settings.Name = value; }
        }
        public bool Properties
        {
            get { return m_settings.Properties; }
            set { m_settings.Properties = value; }
        }
        public bool Path
        {
            get { return m_settings.Path; }
            set { m_settings.Path = value; }
        }
        public bool Geometry
        {
            get { return m_settings.Geometry; }
            set { m_settings.Geometry = value; }
        }
        public bool Tree
        {
            get { return m_settings.Tree; }
            set { m_settings.Tree = value; }
        }
        public bool OverriddenMaterial
        {
            get { return m_settings.OverriddenMaterial; }
            set { m_settings.OverriddenMaterial = value; }
        }
        public bool OverriddenTransform
        {
            get { return m_settings.OverriddenTransform; }
            set { m_settings.OverriddenTransform = value; }
        }

        /// <summary>
        /// These govern what happens to results: saving as sets or diffs, removing earlier results,
        /// hiding matches and highlighting.
        /// </summary>
        public bool SaveAsSets
        {
            get { return m_settings.SaveAsSets; }
            set { m_settings.SaveAsSets = value; }
        }
        public bool SaveDiffs
        {
            get { return m_settings.SaveDiffs; }
            set { m_settings.SaveDiffs = value; }
        }
        public bool RemoveOldResults
        {
            get { return m_settings.RemoveOldResults; }
            set { m_settings.RemoveOldResults = value; }
        }
        public bool HideMatches
        {
            get { return m_settings.HideMatches; }
            set { m_settings.HideMatches = value; }
        }
        public bool HighlightResults
        {
            get { return m_settings.HighlightResults; }
            set { m_settings.HighlightResults = value; }
        }
        public bool IgnoreFilenameProps
        {
            get { return m_settings.IgnoreFilenameProps; }
            set { m_settings.IgnoreFilenameProps = value; }
        }

        /// <summary>
        /// Bound editor for the tolerance with unit handling; its changes arrive through
        /// LinearToleranceWithUnitChanged.
        /// </summary>
        public LinearUnitVm LinearToleranceWithUnit { get; set; }

        /// <summary>
        /// Receives the value from LinearToleranceWithUnit and stores it unchanged in m_settings,
        /// which is later saved and sent as linear_tolerance.
        /// </summary>
        public void LinearToleranceWithUnitChanged(double value)
        {
            m_settings.LinearTolerance = value;
        }
    }
}
