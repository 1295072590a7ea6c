/*
 * Stands for the whole option tree: its set is the root itself, it has no parent set, and both its
 * path and its fully qualified name are empty.
 */
using PelvoTor.clr;

namespace PelvoTor.CommonGUI.OptionsEditor
{
    class OptionSetRoot : Option 
    {
        public OptionSetRoot(OptionRoot root)
            : base("", -1, -1, false, root)
        {
        }

        public override LcUOptionSet GetParentSet(LcUOptionLock olock)
        {
            return null;
        }

        public override LcUOptionSet GetAsSet(LcUOptionLock olock)
        {
            return Root.Root(olock);
        }

        public override string GetMyPath(LcUOptionLock olock)
        {
            return string.Empty;
        }

        public override string GetFullyQualifiedName(LcUOptionLock olock)
        {
            return string.Empty;
        }
    }
}
