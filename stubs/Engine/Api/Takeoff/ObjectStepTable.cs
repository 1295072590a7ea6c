// Host API stand-in: Autodesk.Pelvotor.Api.Takeoff.ObjectStepTable, the document's TK_ObjectSteps table (see TakeoffTable).
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    public class ObjectStepTable : TakeoffTable
    {
        internal ObjectStepTable(DocumentTakeoff takeoff)
            : base(takeoff, "TK_ObjectSteps", LcTkTableEnum.LCTKTABLE_OBJECT_STEP)
        {
            ObjectId = Column("ObjectId", "INTEGER");
            StepId = Column("StepId", "INTEGER");
            Comment = Column("Comment", "TEXT");
            AddQuantityVariables(false);
        }

        public TakeoffColumnDefinition ObjectId { get; private set; }
        public TakeoffColumnDefinition StepId { get; private set; }
        public TakeoffColumnDefinition Comment { get; private set; }
    }
}
