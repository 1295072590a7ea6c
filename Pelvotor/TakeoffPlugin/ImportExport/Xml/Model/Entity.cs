/*
 * Plain data holders for rows of the main document's takeoff. The abstract base carries a row id
 * and a variable collection, and each subclass adds the columns of one kind of row. Each subclass
 * maps itself to the matching takeoff table through GetTakeoffTable, so code holding only an
 * Entity can still reach that row's table. The catalog parser uses this on item groups to find the
 * table name and parent column it queries for sub-groups.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Model
{
    /// <summary>
    /// Subclasses supply GetTakeoffTable, so callers can reach the table a row belongs to without
    /// knowing its concrete type.
    /// </summary>
    public abstract class Entity
    {
        public Entity()
        {
            // -1 is kept until a real row id is assigned, so a freshly built entity does not carry
            // the default 0 as if it were a row id.
            RowId = -1;
        }

        public long                              RowId     { get; set; }
        /// <summary>
        /// The constructor does not set this, so it stays null until a caller assigns it.
        /// </summary>
        public TakeoffVariableCollection Variables { get; set; }

        public abstract TakeoffTable GetTakeoffTable();
    }

    public class ItemGroupEntity : Entity
    {
        public ItemGroupEntity()
        {
            // A null parent marks a top-level group. The catalog parser requests root groups by
            // passing a null parent id.
            this.Parent = null;
        }

        public long?             Parent      { get; set; }
        public string            Name        { get; set; }
        public string            WBS         { get; set; }
        public string            Description { get; set; }
        public System.Guid       CatalogId   { get; set; }
        public long?             Status      { get; set; }
        public object            Comment     { get; set; }

        public override TakeoffTable GetTakeoffTable()
        {
            // The table is looked up on each call through the current main document, so the result
            // follows whichever document is main at call time.
            return Application.MainDocument.GetTakeoff().ItemGroups;
        }

    }

    public class ObjectResourceEntity : Entity
    {
        public ObjectResourceEntity()
        {
            // Both link ids start at -1 until they are filled from a row, for the same reason as
            // RowId.
            this.ObjectStepId  = -1;
            this.StepResourceId = -1;
        }

        public long ObjectStepId  { get; set; }
        public long StepResourceId { get; set; }

        public override TakeoffTable GetTakeoffTable()
        {
            return Application.MainDocument.GetTakeoff().ObjectResources;
        }

    }

    public class ObjectStepEntity : Entity
    {
        public ObjectStepEntity()
        {
            // Both link ids start at -1 until they are filled from a row, for the same reason as
            // RowId.
            this.ObjectId = -1;
            this.StepId   = -1;
        }

        public long ObjectId { get; set; }
        public long StepId   { get; set; }

        public override TakeoffTable GetTakeoffTable()
        {
            return Application.MainDocument.GetTakeoff().ObjectSteps;
        }

    }

    public class ResourceEntity : Entity
    {
        public ResourceEntity()
        {
            this.Parent = null;
        }

        /// <summary>
        /// Null means no parent resource, as with the group entities.
        /// </summary>
        public long?             Parent      { get; set; }
        public string            Name        { get; set; }
        public string            RBS         { get; set; }
        public string            Description { get; set; }
        public System.Guid       CatalogId   { get; set; }
        public object            Comment     { get; set; }

        public override TakeoffTable GetTakeoffTable()
        {
            return Application.MainDocument.GetTakeoff().Resources;
        }

    }

    public class ResourceGroupEntity : Entity
    {
        public ResourceGroupEntity()
        {
            this.Parent = null;
        }

        public long?             Parent      { get; set; }
        public string            Name        { get; set; }
        public string            RBS         { get; set; }
        public string            Description { get; set; }
        public System.Guid       CatalogId   { get; set; }
        public object            Comment     { get; set; }

        public override TakeoffTable GetTakeoffTable()
        {
            return Application.MainDocument.GetTakeoff().ResourceGroups;
        }
    }

    public class StepEntity : Entity
    {
        public StepEntity()
        {
            // -1 until the owning item's id is assigned. The catalog parser finds steps through
            // the item id column.
            this.ItemId = -1;
        }

        public long           ItemId      { get; set; }
        public string         Name        { get; set; }
        public string         Description { get; set; }
        public System.Guid    CatalogId   { get; set; }
        public object         Comment     { get; set; }

        public override TakeoffTable GetTakeoffTable()
        {
            return Application.MainDocument.GetTakeoff().Steps;
        }

    }
}
