// Host API stand-in: Autodesk.Pelvotor.Api.ModelItemCollection, a list of model items.
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public class ModelItemCollection : Collection<ModelItem>
    {
        public ModelItem First
        {
            get { return this.FirstOrDefault(); }
        }

        /// <summary>The engine paths of the items' fragments: the stand-in has no geometry, so none.</summary>
        public PelvoTor.clr.LcOaPathLinkVector InternalGetPaths()
        {
            return new PelvoTor.clr.LcOaPathLinkVector();
        }
    }
}
