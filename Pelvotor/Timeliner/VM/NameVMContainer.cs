using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    public abstract class NameVMContainer : INameValidator
    {
        /// <summary>
        /// To be implmented in derived classes, collection of VMs (we need to check their names at startup too)
        /// </summary>
        public abstract ObservableCollection<NameBaseVM> NameObjects { get; }

        /// <summary>
        /// Example: if "Build" is taken, this tries "Build (2)", then "Build (3)", and so on until
        /// a free name is found. A null baseName never validates, so the loop would never end.
        /// </summary>
        public string CreateNewName(string baseName)
        {
            if (this.NameValid(baseName))
                return baseName;
            string testName = baseName;
            int counter = 2;
            // Each candidate is built from baseName and not from the previous attempt, so suffixes
            // never stack.
            do { testName = baseName + string.Format(" ({0})", (counter++).ToString()); } while (!NameValid(testName));
            return testName;
        }

        // INameValidator function
        public bool NameValid(string newName)
        {
            if (newName == null)
                return false; // for this app, we don't allow null names

            // Comparison is exact and case-sensitive, so "build" and "Build" can coexist.
            foreach (NameBaseVM o in NameObjects)
            {
                if (newName == o.Name)
                    return false;
            }

            return true;
        }
    }
}
