/*
 * Keeps takeoff entity names unique within their kind by appending a number in parentheses. One
 * id-to-name dictionary is kept per kind (group, item, Objcet, step, resource), and an id keeps
 * the first name it is given. When a second entity arrives with a name already used bare, the
 * earlier entry is renamed to "name (1)" and the newcomer becomes "name (2)". Later arrivals take
 * one more than the highest number already present.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Excel
{
    public class DuplicateNameManager
    {
        #region Constructor
        public DuplicateNameManager()
        {

        }
        #endregion

        #region PublicMembers
        public enum DuplicateNameCollectionEnum
        {
            Group,
            Item,
            Objcet,
            Step,
            Resource
        };

        /// <summary>
        /// Each maps an entity id to its assigned name. The dictionaries are filled in place and
        /// live as long as the manager.
        /// </summary>
        public Dictionary<long, string> ObjectDuplicateNames = new Dictionary<long, string>();
        public Dictionary<long, string> ItemDuplicateNames = new Dictionary<long, string>();
        public Dictionary<long, string> GroupDuplicateNames = new Dictionary<long, string>();
        public Dictionary<long, string> StepDuplicateNames = new Dictionary<long, string>();
        public Dictionary<long, string> ResourceDuplicateNames = new Dictionary<long, string>();
        #endregion

        #region PrivateMethods

        /// <summary>
        /// A value outside the five members leaves the result null.
        /// </summary>
        private Dictionary<long, string> GetDuplicateCollection(DuplicateNameCollectionEnum collectionEnum)
        {
            Dictionary<long, string> collection = null;

            switch (collectionEnum)
            {
                case DuplicateNameCollectionEnum.Group:
                    collection = GroupDuplicateNames;
                    break;
                case DuplicateNameCollectionEnum.Item:
                    collection = ItemDuplicateNames;
                    break;
                case DuplicateNameCollectionEnum.Objcet:
                    collection = ObjectDuplicateNames;
                    break;
                case DuplicateNameCollectionEnum.Step:
                    collection = StepDuplicateNames;
                    break;
                case DuplicateNameCollectionEnum.Resource:
                    collection = ResourceDuplicateNames;
                    break;
            }

            return collection;
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Returns the same dictionary instance it updated, so the caller reads the assigned name
        /// with collection[id].
        /// </summary>
        public Dictionary<long, string> GetNonDuplicateNameCollection(long id, string originalName, DuplicateNameCollectionEnum collectionEnum)
        {
            Dictionary<long, string> collection = GetDuplicateCollection(collectionEnum);
            GetNonDuplicateNameCollection(id, originalName, ref collection);

            return collection;
        }

        public void GetNonDuplicateNameCollection(long id, string originalName, ref Dictionary<long, string> nameCollection)
        {

            string currentName = string.Empty;
            long key = 0;
            // An id already present keeps its earlier name, and nothing changes.
            if (!nameCollection.ContainsKey(id))
            {
                long nameNumber = 1;
                foreach (KeyValuePair<long, string> kvp in nameCollection)
                {
                    // The first exact match is remembered in key and lifts the number to 2, but
                    // only while no higher suffix has been seen.
                    if (string.Equals(originalName, kvp.Value) && nameNumber < 2)
                    {
                        key = kvp.Key;
                        nameNumber = 2;
                        continue;
                    }

                    // Matches entries of the form "originalName (n)": the character one past
                    // originalName must be "(" and the text between it and the final character
                    // must parse as a long.
                    if (kvp.Value.StartsWith(originalName) && (kvp.Value.Length > (originalName.Length + 1))
                        && string.Equals(kvp.Value.Substring(originalName.Length + 1, 1), "("))
                    {
                        long copyNumber;
                        if (long.TryParse(kvp.Value.Substring(originalName.Length + 2, kvp.Value.Length - originalName.Length - 3), out copyNumber))
                        {
                            // nameNumber ends one above the largest suffix found. With "Wall (1)"
                            // and "Wall (2)" present, the next "Wall" gets "Wall (3)".
                            if (nameNumber <= copyNumber)
                            {
                                nameNumber = copyNumber + 1;
                                continue;
                            }
                        }
                    }
                }

                if (nameNumber == 1)
                {
                    currentName = originalName;
                }
                else
                {
                    // Only the step from one bare name to two renames the existing entry: {10:
                    // Wall} plus id 11 named Wall gives {10: Wall (1), 11: Wall (2)}. An existing
                    // entry with id 0 is not renamed, since a key of 0 also means no exact match.
                    if (nameNumber == 2 && key != 0)
                    {
                        nameCollection[key] = nameCollection[key] + " (1)";
                    }
                    
                    currentName = originalName + " (" + nameNumber.ToString() + ")";
                }
                
                nameCollection.Add(id, currentName);
            }
            else
            {
                currentName = nameCollection[id];
            }
        }
        #endregion
    }
}
