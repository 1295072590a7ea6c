// Engine stand-in: LcTkConfigManager (partial), the project's global map rules, kept in the document's
// TK_PM_MappedItem table (DocumentTakeoff.MappedItems).
using System;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcTkConfigManager
    {
        public void GetGlobalMapRules(LcTkMapRuleDic rules)
        {
            MappedItemTable t = DocTakeoff.MappedItems;
            using (var cmd = DocTakeoff.Database.Value.CreateCommand())
            {
                cmd.CommandText = "SELECT " + t.RowId.Name + ", " + t.VariableName.Name + ", " + t.CategoryName.Name + ", " + t.CategoryDisplayName.Name + ", "
                    + t.PropertyName.Name + ", " + t.PropertyDisplayName.Name + ", " + t.Options.Name + " FROM " + t.DbTableName + " ORDER BY " + t.RowId.Name;
                using (var reader = cmd.ExecuteReader())
                {
                    Func<int, string> text = i => reader.IsDBNull(i) ? string.Empty : reader.GetString(i);
                    while (reader.Read())
                    {
                        var condition = new SearchCondition(new NamedConstant(text(2), text(3)), new NamedConstant(text(4), text(5)),
                            reader.IsDBNull(6) ? SearchConditionOptions.None : (SearchConditionOptions)Convert.ToInt32(reader.GetValue(6)),
                            SearchConditionComparison.Equal, VariantData.FromNone());
                        rules.AddItem(text(1), condition, Convert.ToInt64(reader.GetValue(0)));
                    }
                }
            }
        }

        public void DeleteGlobalMapRules()
        {
            using (var cmd = DocTakeoff.Database.Value.CreateCommand())
            {
                cmd.CommandText = "DELETE FROM " + DocTakeoff.MappedItems.DbTableName;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>Stores the rules; a rule with an id (not -1) keeps it, a new one gets the next.</summary>
        public void InsertGlobalMapRules(LcTkMapRuleDic rules)
        {
            MappedItemTable t = DocTakeoff.MappedItems;
            for (int i = 0; i < rules.NumItem; i++)
            {
                SearchCondition c = rules.GetItem(i);
                using (var cmd = DocTakeoff.Database.Value.CreateCommand())
                {
                    cmd.CommandText = "INSERT INTO " + t.DbTableName + " (" + t.RowId.Name + ", " + t.VariableName.Name + ", " + t.CategoryName.Name + ", "
                        + t.CategoryDisplayName.Name + ", " + t.PropertyName.Name + ", " + t.PropertyDisplayName.Name + ", " + t.Options.Name
                        + ") VALUES (@id, @variable, @category, @category_display, @property, @property_display, @options)";
                    Action<string, object> add = (name, value) =>
                    {
                        var p = cmd.CreateParameter();
                        p.ParameterName = name;
                        p.Value = value ?? DBNull.Value;
                        cmd.Parameters.Add(p);
                    };
                    add("@id", rules.GetId(i) < 0 ? null : (object)rules.GetId(i));
                    add("@variable", rules.GetVariableName(i));
                    add("@category", c.CategoryCombinedName.Name);
                    add("@category_display", c.CategoryCombinedName.DisplayName);
                    add("@property", c.PropertyCombinedName.Name);
                    add("@property_display", c.PropertyCombinedName.DisplayName);
                    add("@options", (int)c.Options);
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
