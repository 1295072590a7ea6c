using System;
using System.Linq;
using System.Threading;
using Autodesk.Bim360.Glue;
using Autodesk.Bim360.Glue.Entities;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Bim360.Views;
using Pelvotor.Glue.Rest;
using Xunit;

namespace Pelvotor.Tests
{
    /// <summary>
    /// The BIM 360 shared views pane's tree (008 ViewsAndMarkupsVMTree) over a model opened through
    /// bim360://, built from the view tree the Glue client replacement holds.
    /// </summary>
    public class GlueViewsTests : IDisposable
    {
        public GlueViewsTests()
        {
            GlueStore.Clear();
        }

        public void Dispose()
        {
            Autodesk.Pelvotor.Api.Application.ActiveDocument.Clear();
            if (TaskManager.Instance != null)
            {
                TaskManager.Term().Wait();
            }
            GlueRestImpl.Term();
            GlueStore.Clear();
        }

        [Fact]
        public void ViewTreeIsBuiltFromTheModelsSharedViews()
        {
            GlueRestImpl.Init(GlueRestImpl.InitMode.NoTaskManager);
            TaskManager.Init();
            var glue = GlueRestImpl.CSharpInstance;
            using (var dl = new DataLockHelper(glue))
            {
                glue.SetLogInResult(dl.Lock, LcGrInterfaceLogInResult.Success);
                glue.SetAuthToken("acct", Guid.NewGuid(), new Union2<string, Exception>("token"), "user", dl.Lock);
            }
            Guid project = Guid.NewGuid(), model = Guid.NewGuid(), version = Guid.NewGuid();
            GlueStore.Files[version.ToString()] = new byte[] { 7 };
            glue.UriForResourceVersion(new Autodesk.Pelvotor.Api.Interop.LcGrUriDesc("acct", project, model, version, LcGrUriDescUriType.Model), "Tower", out string uri);
            var folder = new model_view_node_pelvotor { object_id = Guid.NewGuid().ToString(), name = "Levels", type = "FOLDER" };
            GlueStore.AddView(model, folder);
            GlueStore.AddView(model, new model_view_node_pelvotor { object_id = Guid.NewGuid().ToString(), name = "Level 1", type = "VIEW", parent_id = folder.object_id, created_date = "2024-05-01 10:00:00" });
            GlueStore.AddView(model, new model_view_node_pelvotor { object_id = Guid.NewGuid().ToString(), name = "Entrance", type = "VIEW", created_date = "2024-05-02 10:00:00" });
            Assert.True(Autodesk.Pelvotor.Api.Application.ActiveDocument.TryOpenThroughProtocol(uri, new Bim360FileProtocolPlugin()));

            var tree = ViewsAndMarkupsVMTree.GetInstance();
            var refreshed = new ManualResetEventSlim();
            tree.RefreshComplete += (s, e) => refreshed.Set();
            tree.RequestRefresh();
            Assert.True(refreshed.Wait(10000));

            Assert.Equal(new[] { "Levels", "Entrance" }, tree.RootItems.Select(i => i.Name));
            var levels = Assert.IsType<ViewFolderVM>(tree.RootItems[0]);
            Assert.Equal("Level 1", Assert.IsType<ViewVM>(levels.Children.Single()).Name);
        }
    }
}
