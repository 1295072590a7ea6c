// Engine stand-in: host API ModelItem members the clash grouping uses: the item's parent in the
// model tree (ModelItem.bim360.cs), its ancestors from the root down, and its class name.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api
{
    public partial class ModelItem
    {
        public string ClassDisplayName { get; set; } = "";

        public IEnumerable<ModelItem> Ancestors
        {
            get
            {
                var list = new List<ModelItem>();
                for (var p = Parent; p != null; p = p.Parent) list.Insert(0, p);
                return list;
            }
        }

        public IEnumerable<ModelItem> AncestorsAndSelf
        {
            get
            {
                var list = new List<ModelItem>(Ancestors);
                list.Add(this);
                return list;
            }
        }
    }
}

namespace Autodesk.Pelvotor.Api
{
    // The kind of node an item is in the model tree (as set), and the items that are instances of the
    // same geometry (the item itself unless set).
    public partial class ModelItem
    {
        public string ClassName { get; set; } = "";
        public bool IsLayer { get; set; }
        public bool IsCollection { get; set; }
        public bool IsComposite { get; set; }
        private ModelItemCollection m_instances;
        public ModelItemCollection Instances
        {
            get { return m_instances ?? (m_instances = new ModelItemCollection { this }); }
            set { m_instances = value; }
        }
    }
}
