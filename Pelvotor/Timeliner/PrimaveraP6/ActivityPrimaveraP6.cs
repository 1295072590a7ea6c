/*
 * Wraps either a Primavera P6 WBS node or a P6 activity as a timeline activity. Field values are
 * stored as strings keyed by ActivityFieldType, and user-defined field values are stored keyed by
 * UDF type ObjectId; the string indexer serves both. The WBS constructor stores only the name and
 * ObjectId. The activity constructor stores only the fields named in the list it receives. After
 * construction, AttachToParent links a node under the map entry whose key equals its stored parent
 * id. UpdateOutlineLevels, run from a root once parents are attached, then sets depths down the
 * tree. OutlineLevel stays 0 until that runs.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.Timeliner;
using Autodesk.Pelvotor.Api.DocumentParts;
using Primavera.Ws.P6.Activity;
using Primavera.Ws.P6.WBS;
using Primavera.Ws.P6.Project;
using Primavera.Ws.P6.UDFType;


namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    // ========================================================================================
    internal class ActivityPrimaveraP6 : BaseProjectActivity
    {
       // ---------------------------------------------------------------------------------------
        public ActivityPrimaveraP6(WBS wbs)
        {
            // Marks this object as built from a WBS node; the activity constructor sets "ACT"
            // instead.
            m_GUIDprefix = "WBS";
            m_fieldValues.Add(ActivityFieldType.Name, wbs.Name);
            m_fieldValues.Add(ActivityFieldType.ObjectId, wbs.ObjectId.ToString());
            // ParentObjectId is nullable, so .Value throws InvalidOperationException when the WBS
            // has no parent id.
            m_parentID = wbs.ParentObjectId.Value;
            m_activityID = wbs.ObjectId;

        }

       // ---------------------------------------------------------------------------------------
        public ActivityPrimaveraP6(Activity act, List<BaseProjectField> fields)
        {
            m_GUIDprefix = "ACT";

            
            // Maps each field type to the P6 Activity property it is read from; only the default
            // branch below uses it.
            Dictionary<ActivityFieldType, ProjectProviderPrimaveraP6.ActivityProperties> properties = ProjectProviderPrimaveraP6.ActivityPropertyPairs;

            // Only fields in this list are stored, so any other field reads back as an empty
            // string. A field type listed twice makes Add throw ArgumentException.
            foreach (BaseProjectField f in fields)
            {
                ProjectFieldPrimaveraP6 field = f as ProjectFieldPrimaveraP6;
                if (field != null)
                {
                    switch (field.FieldTypeP6)
                    {
                        case ActivityFieldType.Id:
                            // Id holds the activity GUID, not its numeric ObjectId.
                            m_fieldValues.Add(ActivityFieldType.Id, act.GUID);
                            break;

                        case ActivityFieldType.Name:
                            m_fieldValues.Add(ActivityFieldType.Name, act.Name);
                            break;
                        default:
                            ProjectProviderPrimaveraP6.ActivityProperties prop;
                            // Reads the mapped property from act through valueProperty and stores
                            // its ToString text. A field type with no mapping, no property or a
                            // null value is skipped.
                            if (properties.TryGetValue(field.FieldTypeP6, out prop) && (prop != null) && (null != prop.valueProperty))
                            {
                                object o = prop.valueProperty.GetValue(act, null);
                                if (o != null)
                                    m_fieldValues.Add(field.FieldTypeP6, o.ToString());
                            }
                            break;
                    }
                }
            }

            m_activityID = act.ObjectId;
            // The parent id of an activity is its WBS ObjectId, so activities hang under WBS nodes
            // in the parent map.
            m_parentID = act.WBSObjectId.Value;
        }

       // ---------------------------------------------------------------------------------------
        public void SetUDFValue( Primavera.Ws.P6.UDFValue.UDFValue udf, 
            Dictionary<int, UDFType> type_map)
        {

            // type_map is keyed by UDF type ObjectId and tells which typed member of udf holds the
            // value.
            UDFType udftype;
            //
            // We store the value as a string, but since we don't know the type until we do
            // the parse, we create the variable here.
            //
            String value = String.Empty;

            // When the type is unknown, or its data type is not handled below, value stays empty
            // but is still written.
            if (type_map.TryGetValue(udf.UDFTypeObjectId, out udftype))
            {
                switch (udftype.DataType)
                {
                    case UDFTypeDataType.COST:
                        // Numbers and dates are formatted with the current culture, so a cost of
                        // 12.5 may be stored as "12.5" or "12,5".
                        value = udf.Cost.HasValue ? udf.Cost.Value.ToString() : String.Empty;
                        break;

                    case UDFTypeDataType.INTEGER:
                        value = udf.Integer.HasValue ? udf.Integer.Value.ToString() : String.Empty;
                        break;
 
                    case UDFTypeDataType.DOUBLE:
                        value = udf.Double.HasValue ? udf.Double.Value.ToString() : String.Empty;
                        break;

                    case UDFTypeDataType.FINISH_DATE:
                        value = udf.FinishDate.HasValue ? udf.FinishDate.Value.ToString() : String.Empty;
                        break;
 
                    case UDFTypeDataType.START_DATE:
                        value = udf.StartDate.HasValue ? udf.StartDate.Value.ToString() : String.Empty;
                        break;

                    case UDFTypeDataType.TEXT:
                        value = udf.Text;
                        break;

                    default:
                        break;
                }
            }
            // Assigning through the indexer replaces an earlier value for the same UDF type
            // instead of throwing.
            m_udfValues[udf.UDFTypeObjectId] = value;
        }


       // ---------------------------------------------------------------------------------------
        public override string this[string key]
        {
            get
            {
                string val;

                // An empty key yields an empty string; a null key throws at Length.
                if (key.Length > 0)
                {
                    int intKey;
                    // A numeric key such as "42" looks up UDF type 42, so numeric text never
                    // reaches Enum.Parse.
                    if( int.TryParse(key, out intKey))
                    {
                        // Custom UDF: the key is the ObjectId of a UDFType
                        val = m_udfValues.ContainsKey(intKey) ? m_udfValues[intKey] : String.Empty;
                    }
                    else
                    {
                        // Enum.Parse is case-sensitive here and throws ArgumentException for a
                        // name that is not an ActivityFieldType member.
                        ActivityFieldType fieldTypeKey = (ActivityFieldType)Enum.Parse(typeof(ActivityFieldType), key);
                        val = m_fieldValues.ContainsKey(fieldTypeKey) ? m_fieldValues[fieldTypeKey] : String.Empty;
                    }
                }
                else
                {
                    val = String.Empty;
                }
                return val;
            }
        }

       // ---------------------------------------------------------------------------------------
        public override int OutlineLevel
        {
            get
            {
                // Remains 0 until UpdateOutlineLevels has run for this node.
                return m_outlineLevel;
            }
        }

       // ---------------------------------------------------------------------------------------
        public bool AttachToParent(SortedDictionary<int, ActivityPrimaveraP6> mapParents)
        {
            bool found = false;

            // Detaches from any earlier parent first, so a repeated call never leaves this node in
            // two Children lists.
            if (null != m_parent)
            {
                m_parent.Children.Remove(m_activityID);
            }
            m_parent = null;

            // TryGetValue writes m_parent directly and leaves it null on a miss. The node then
            // counts as a root, and UpdateOutlineLevels gives it level 1.
            if (mapParents.TryGetValue(m_parentID, out m_parent))
            {
                found = true;
                // The guard keeps Add from throwing when this node is already in that parent's
                // children.
                if (!m_parent.Children.ContainsKey(m_activityID) )
                    m_parent.Children.Add(m_activityID, this);
            }

            return found;
        }

       // ---------------------------------------------------------------------------------------
        // Recomputes OutlineLevel for this activity and all its descendants.
        public void UpdateOutlineLevels()
        {
            // The parent's level must already be current, so run this from roots downward: root 1,
            // child 2, grandchild 3.
            m_outlineLevel = (null != m_parent) ? m_parent.OutlineLevel + 1 : 1;
            foreach (KeyValuePair<int, ActivityPrimaveraP6> child in Children)
            {
                child.Value.UpdateOutlineLevels();
            }
        }

       // ---------------------------------------------------------------------------------------
        public int PrimaveraParentID
        {
            get { return m_parentID; }
        }

       // ---------------------------------------------------------------------------------------
        public int PrimaveraActivityID
        {
            get { return m_activityID; }
        }

       // ---------------------------------------------------------------------------------------
        public new ActivityPrimaveraP6 Parent
        {
            // Hides the base Parent with the typed parent set by AttachToParent.
            get { return m_parent; }
        }

       // ---------------------------------------------------------------------------------------
        public SortedDictionary<int, ActivityPrimaveraP6> Children
        {
            // Returns the live dictionary, so children enumerate in ascending ObjectId order and
            // caller changes alter the tree.
            get { return m_children; }
        }

        private ActivityPrimaveraP6 m_parent                        = null;
        private int m_outlineLevel                                  = 0;
        private SortedDictionary<ActivityFieldType, string> m_fieldValues = new SortedDictionary<ActivityFieldType, string>();
        // Custom UDF fields keyed by UDFType ObjectId with the value as a formatted string.
        private SortedDictionary<int, string> m_udfValues           = new SortedDictionary<int, string>();
        private SortedDictionary<int, ActivityPrimaveraP6> m_children= new SortedDictionary<int, ActivityPrimaveraP6>();
        /// <summary>
        /// Both ids stay -1 only until a constructor sets them.
        /// </summary>
        private int m_activityID                                    = -1;
        private int m_parentID                                      = -1;
    }
}
