using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// Editor for the item group configuration table; the base receives the table enum that selects
    /// which rows it edits.
    /// </summary>
    public class ItemGroupEditorVM : EntityEditorBaseVM
    {
        public ItemGroupEditorVM() : base(LcTkTableEnum.eITEM_GROUPS)
        { }

        /// <summary>
        /// Db column name and PilotDb column name mapping
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, string> ColumnNameMap
        {
            get {
                // A new dictionary is built on every read, so callers may change the result
                // without affecting later reads. Adding a duplicate key would throw
                // ArgumentException.
                System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();
                dict.Add("Name", LcTkUtility.ConfigTableNameColumnName);
                dict.Add("Description", LcTkUtility.ConfigTableDescriptionColumnName);
                dict.Add("WBS", LcTkUtility.ConfigTableWBSColumnName);
                return dict; 
            }
        }

        /// <summary>
        /// The STR_ID prefix before the column/column group name.
        /// </summary>
        public override string PreStringForCIP { get { return "Takeoff_ItemCatalog_ItemGroupEditor_"; } }
    }
}
