/*
 * Recolors model items to match the takeoff items they are linked to.
 * ReapplyQuantificationAppearance reads object rows that pair a model instance guid with a parent
 * item id. It builds one color and transparency record per distinct item id and fills those
 * records from the items table. It then attaches the model items found by guid and applies each
 * record's color and transparency to its items. Progress moves from 0.1 to 1.0, and a cancel seen
 * by Update ends the run quietly, so items already recolored keep their new appearance.
 */
namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Takeoff;
    using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common;
    using Drawing = System.Drawing;
    using Lorravex = Autodesk.Pelvotor.Api;

    public class ApplyQuantificationAppearance
    {
        /// <summary>
        /// Because this is a struct, FillItemColorAndTransparency writes it in place through the
        /// owning object's field; copying it into a local first would update only the copy.
        /// </summary>
        private struct ColorAndTransparency
        {
            public int m_color;

            public double m_transparency;
        }

        /// <summary>
        /// A class, not a struct, so a record fetched from the dictionary can be changed and models
        /// added to it without writing it back. An item missing from the items table keeps color 0
        /// and transparency 0.
        /// </summary>
        private class ItemColorAndTransparency
        {
            public ColorAndTransparency m_color_transparency;

            public ModelItemCollection m_models = new ModelItemCollection();
        }

        public static void ReapplyQuantificationAppearance(Progress p)
        {
            try
            {
                // Get all (model guid, item id) mapping
                var modelItemMap = GetModelGuidAndItemPairs();
                // Returns before any progress is reported when no object row has a model item id.
                if(modelItemMap == null || modelItemMap.Count == 0)
                {
                    return;
                }
                Update(p, 0.1);


                // For each model, pick out its item and set its color and transparency.
                // 1. Setup the dictionary of item color and transparency info structure
                var itemColorAndTransparency = new Dictionary<long, ItemColorAndTransparency>();
                // Several guids can point at the same item id, so each id gets a single record.
                foreach (var itemId in modelItemMap.Values)
                {
                    if (!itemColorAndTransparency.ContainsKey(itemId))
                    {
                        itemColorAndTransparency.Add(itemId, new ItemColorAndTransparency());       
                    }
                }
                Update(p, 0.2);

                // 2. Fill the color and transparency value for each item
                FillItemColorAndTransparency(itemColorAndTransparency);
                Update(p, 0.3);

                // 3. Gather model items from the model guid
                var enumerable = Autodesk.Pelvotor.Api.Application.MainDocument.Models.RootItemDescendantsAndSelf.WhereInstanceGuid(modelItemMap.Keys);
                int model_number = modelItemMap.Count;
                int current = 0;

                foreach (var item in enumerable)
                {
                    ++current;
                    itemColorAndTransparency[modelItemMap[item.InstanceGuid]].m_models.Add(item);
                    // For example, with 4 guids the second matched item reports 0.3 + 0.2 * 2 / 4
                    // = 0.4.
                    Update(p, 0.3 + 0.2 * current / model_number);
                }

                // Marks the halfway point directly, without the cancellation check that Update
                // adds.
                p.Update(0.5);

                // 4. Go over all the pairs and apply the color and transparency value on model items
                var item_number = itemColorAndTransparency.Count;
                var item_current = 0;
                foreach (var item in itemColorAndTransparency.Values)
                {
                    ++item_current;

                    // Items that matched no model are skipped but still counted, so progress still
                    // reaches 1.0.
                    if (item.m_models.Count > 0)
                    { 
                        // The stored int is read as ARGB, but only R, G and B are passed on;
                        // transparency is applied separately.
                        Drawing.Color color = Drawing.Color.FromArgb(item.m_color_transparency.m_color);
                        TakeoffUtilities.SetModelItemsColor(item.m_models, Lorravex.Color.FromByteRGB(color.R, color.G, color.B));
                        TakeoffUtilities.SetModelItemsTransparency(item.m_models, item.m_color_transparency.m_transparency);
                    }
                    Update(p, 0.5 + 0.5 * item_current / item_number);
                }
            }
            catch (ActionCancelled)
            {
                // User cancelled, do nothing
            }
        }
        /// <summary>
        /// Resolved again from the main document on every access.
        /// </summary>
        private static DocumentTakeoff DocTakeoff
        {
            get { return Lorravex.Takeoff.DocumentExtensions.GetTakeoff(Lorravex.Application.MainDocument); }
        }
        /// <summary>
        /// Maps each model item guid to its parent item id, taken only from object rows whose model
        /// item id is not null.
        /// </summary>
        private static Dictionary<Guid, long> GetModelGuidAndItemPairs()
        {
            Dictionary<Guid, long> dictionary = new Dictionary<Guid, long>();

            string sqlCmdText = string.Format("SELECT {0}, {1} FROM {2} WHERE  {0} IS NOT NULL",
                DocTakeoff.Objects.ModelItemId.Name,
                DocTakeoff.Objects.Parent.Name,
                DocTakeoff.Objects.DbTableName);

            using (var cmd = Lorravex.Application.MainDocument.Database.Value.CreateCommand())
            {
                cmd.CommandText = sqlCmdText;
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Unboxing needs exact column types of Guid and long. When a guid appears
                        // in several rows, the last row read wins.
                        dictionary[(Guid)reader[0]] = (long)reader[1];
                    }
                }
            }
            return dictionary;
        }
        /// <summary>
        /// With exactly one key, the query is narrowed to that row id. Otherwise every items row is
        /// read, and ids that are not in the dictionary are ignored.
        /// </summary>
        private static void FillItemColorAndTransparency(Dictionary<long, ItemColorAndTransparency> itemColorAndTransparency)
        {
            string filterSql = string.Empty;
            if (itemColorAndTransparency.Keys.Count == 1)
            {
                // Single item, only get the item we want.
                filterSql = string.Format(" WHERE {0} = {1}", DocTakeoff.Items.RowId.Name, new List<long>(itemColorAndTransparency.Keys)[0]);
            }
            string sqlCmdText = string.Format("SELECT {0},{1},{2} FROM {3} {4}",
                DocTakeoff.Items.RowId.Name,
                DocTakeoff.Items.Color.Name,
                DocTakeoff.Items.Transparency.Name,
                DocTakeoff.Items.DbTableName,
                filterSql);
            using (var cmd = Lorravex.Application.MainDocument.Database.Value.CreateCommand())
            {
                cmd.CommandText = sqlCmdText;
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var id  = (Int64)reader[0];
                        if (itemColorAndTransparency.ContainsKey(id))
                        {
                            var color_transparency = itemColorAndTransparency[id];
                            // The boxed value must be unboxed as Int64, its exact type, before it
                            // can be narrowed to int.
                            color_transparency.m_color_transparency.m_color = ((int)(Int64)reader[1]);
                            color_transparency.m_color_transparency.m_transparency = (double)reader[2];
                        }
                    }
                }
            }
            
        }
        /// <summary>
        /// Reports progress, then throws ActionCancelled if the user cancelled.
        /// ReapplyQuantificationAppearance catches it to stop the run.
        /// </summary>
        private static void Update(Progress p, double fraction)
        {
            p.Update(fraction);
            if (p.IsCanceled)
            {
                throw new ActionCancelled(string.Empty);
            }
        }
    }
}
