// Host API stand-in: Autodesk.Pelvotor.Api.SelectionSet, a saved selection set or search set.
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public class SelectionSet : SavedItem
    {
        protected SelectionSet(ref NativeHandleInit init) : base(ref init) { }

        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            return new SelectionSet(ref reserved);
        }

        public bool HasSearch { get; set; }

        public bool HasExplicitModelItems { get; set; }
    }
}
