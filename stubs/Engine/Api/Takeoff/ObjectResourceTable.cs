// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.ObjectResourceTable, the document's TK_ObjectResources table (see TakeoffTable).
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public class ObjectResourceTable : TakeoffTable
    {
        internal ObjectResourceTable(DocumentTakeoff takeoff)
            : base(takeoff, "TK_ObjectResources", LcTkTableEnum.LCTKTABLE_OBJECT_RESOURCE)
        {
            ObjectStepId = Column("ObjectStepId", "INTEGER");
            StepResourceId = Column("StepResourceId", "INTEGER");
            Comment = Column("Comment", "TEXT");
            AddQuantityVariables(false);
        }

        public TakeoffColumnDefinition ObjectStepId { get; private set; }
        public TakeoffColumnDefinition StepResourceId { get; private set; }
        public TakeoffColumnDefinition Comment { get; private set; }
    }
}
