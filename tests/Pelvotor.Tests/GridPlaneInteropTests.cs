using Xunit;

namespace Pelvotor.Tests
{
    // Inside the namespace, so that these win over the native structs of the same names.
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Interop;

    public class GridPlaneInteropTests
    {
        [Fact]
        public void HomeGridSnapSpaceSetInOneUnitIsReadBackInAnother()
        {
            LcFcGridPlaneManager manager = LcFcGridPlaneManager.GetInstance();
            manager.GetHomeGridPlane().SetSnapSpace(1.5, Units.Feet);

            Assert.Equal(18.0, LcFcGridPlaneManager.GetInstance().GetHomeGridPlane().GetSnapSpace(Units.Inches), 9);
        }
    }
}
