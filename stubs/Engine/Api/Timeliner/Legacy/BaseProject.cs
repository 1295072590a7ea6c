// Stand-in: Autodesk.Pelvotor.Internal.Timeliner.BaseProject, a project of an older TimeLiner data source plug-in:
// chosen by SelectProject (asks the user), then its activities are read (RetrieveActivities) for the fields
// given; its identification string lets it be chosen again.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Internal.Timeliner
{
    public abstract class BaseProject
    {
        protected BaseProject(BaseProjectProvider provider)
        {
            Provider = provider;
        }

        public BaseProjectProvider Provider { get; private set; }

        public abstract bool SelectProject(string identificationString);

        /// <summary>Reads the project's activities with the values of the fields given; true when they are read.
        /// A project that reads its activities when it is selected has nothing more to read.</summary>
        public virtual bool RetrieveActivities(List<BaseProjectField> fields)
        {
            return true;
        }

        public abstract List<BaseProjectField> ProjectFields { get; }

        public abstract string IndentificationString { get; }

        public abstract int ActivityCount { get; }

        public abstract List<BaseProjectActivity> Activities { get; }
    }
}
