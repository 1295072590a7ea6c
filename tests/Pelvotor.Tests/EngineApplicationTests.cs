using System.Linq;
using Xunit;

namespace Pelvotor.Tests
{
    // Inside the namespace, so that the wrappers win over the engine's native structs of the same
    // names in the global namespace.
    using PelvoTor.clr;

    // The older engine wrappers of 036 (LcOw*, LcOa*, LcNv*): the application and its documents as
    // the older plug-in API sees them, documents and their viewers, view points, unit settings.
    public class EngineApplicationTests
    {
        [Fact]
        public void ApplicationIsOneObjectWhoseDocumentsBothApiVersionsList()
        {
            // The same call, seen through two API versions, must list the one document for both.
            PelvoTor.api.v0600.IApplication app = LcOwApplication.Application();
            PelvoTor.api.v0000.IApplication older = LcOwApplication.Application();

            var documents = app.Documents.Coll.ToList();
            var olderDocuments = older.Documents.Coll.ToList();

            Assert.Single(documents);
            Assert.Single(olderDocuments);
            // nwRefEquals checks that the two wrappers refer to the same engine object.
            Assert.True(((NWBase)documents[0]).nwRefEquals(olderDocuments[0]));
            Assert.True(LcOwApplication.Application().EditDocuments().ItemAt(0).nwRefEquals(documents[0]));
        }

        [Fact]
        public void FileOpenedThroughTheApiBecomesTheDocumentsCurrentFile()
        {
            var document = new LcOwDocument();

            // OpenSRC belongs to the v0600 document interface, hence the cast.
            bool opened = ((PelvoTor.api.v0600.IDocument)document).OpenSRC("site.nwd");

            Assert.True(opened);
            Assert.Equal("site.nwd", document.GetCurrentFilename());
        }

        [Fact]
        public void ViewerMadeOnADocumentIsAmongItsViewers()
        {
            var document = new LcOwDocument();
            var viewer = new LcOwViewer(document, 0);

            var viewers = ((PelvoTor.api.v0000.IDocument)document).Viewers.Coll.ToList();

            Assert.Single(viewers);
            Assert.True(viewer.nwRefEquals(viewers[0]));
        }

        [Fact]
        public void ViewPointKeepsTheSettingsItIsGivenAndMarksThemSet()
        {
            var viewPoint = new LcNvViewPoint();

            viewPoint.SetParadigm(LcNvViewPoint.Paradigm.eWALK);
            viewPoint.SetLighting(LcNvViewPoint.Lighting.eHEAD_LIGHTING);

            Assert.Equal(LcNvViewPoint.Paradigm.eWALK, viewPoint.GetParadigm());
            Assert.Equal(LcNvViewPoint.Lighting.eHEAD_LIGHTING, viewPoint.GetLighting());
            Assert.True(viewPoint.HasPart(LcNvViewPoint.Parts.ePARADIGM));
            // Only parts that were set are marked; the render style never was.
            Assert.False(viewPoint.HasPart(LcNvViewPoint.Parts.eRENDER_STYLE));
        }

        [Fact]
        public void UnitStateTellsWhenTheUnitPreferencesChange()
        {
            var state = new LcOaUnitState();
            // A fresh state has seen no change yet. After a change it reports true once, then
            // false until the next change.
            Assert.False(state.UpdateHasChanged(null));

            // A static call, so it changes the preferences every unit state reads.
            LcOaUnitProps.SetLinearUnits(LcOaUnit.Linear.eFEET, LcOaUnit.LinearDisplayFormat.eFORMAT_FEET_INCHES);

            Assert.True(state.UpdateHasChanged(null));
            Assert.Equal(LcOaUnit.Linear.eFEET, state.GetLinear());
            Assert.False(state.UpdateHasChanged(null));
        }

        [Fact]
        public void NewClipPlaneSetHoldsNoPlanes()
        {
            var planes = new LcOaClipPlaneSet();

            Assert.Equal(0, planes.Size());
        }
    }
}
