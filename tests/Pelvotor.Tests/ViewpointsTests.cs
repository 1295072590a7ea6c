using System;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Roamer.UI.Viewpoints;
using Xunit;

namespace Pelvotor.Tests
{
    // The viewpoints pane (010) as ViewCommands' panel opens it: its view models, which run without WPF
    // types, over the main document's saved viewpoints. (The pane's Save/New folder commands are WPF
    // routed commands: followed through the code.)
    public class ViewpointsTests
    {
        private static Document FreshDocument(params string[] names)
        {
            Document doc = Application.MainDocument;
            // As ViewpointsPanelHolder does before the pane (and its view model) is made.
            Autodesk.Pelvotor.Roamer.Interop.Animation.Initialise();
            doc.SavedViewpoints.CopyFrom(names.Select(n => (SavedItem)new SavedViewpoint { DisplayName = n, Guid = Guid.NewGuid() }).ToList());
            return doc;
        }

        private static SavedItemRep<ViewpointItemVM> Item(ViewpointsVM pane, int index)
        {
            return pane.Root.Children[index];
        }

        [Fact]
        public void UpdatingAViewpointSavesTheCurrentViewIntoIt()
        {
            Document doc = FreshDocument("Entrance");
            doc.CurrentViewpoint.Value.Position = new Point3D(4, 5, 6);
            var pane = new ViewpointsVM();

            Item(pane, 0).Impl.Update();

            var saved = (SavedViewpoint)doc.SavedViewpoints.RootItem.Children.Single();
            Assert.Equal("Entrance", saved.DisplayName);
            Assert.Equal(6, saved.Viewpoint.Position.Z);
            Assert.Equal(saved, Item(pane, 0).ResolvedSavedItem);
        }

        [Fact]
        public void ViewpointEditIsAppliedToTheSavedViewpoint()
        {
            Document doc = FreshDocument("Entrance");
            var pane = new ViewpointsVM();
            var item = Item(pane, 0);
            var old_vp = (SavedViewpoint)item.ResolvedSavedItem;
            var vm = new EditViewpointVM();
            vm.Load(old_vp);

            // As the pane's Edit command applies the dialog: through a copy that replaces the item.
            vm.Position.Value = new Point3D(1, 2, 3);
            vm.LookAt.Value = new Point3D(1, 12, 3);
            vm.VerticalFoV.Value = 0.5;
            vm.MultiVM.VisibilityOverrides = true;
            item.Impl.Modify(s => vm.Save((SavedViewpoint)s, old_vp));

            var saved = (SavedViewpoint)doc.SavedViewpoints.RootItem.Children.Single();
            Assert.Equal(2, saved.Viewpoint.Position.Y);
            Assert.Equal(10, saved.Viewpoint.FocalDistance, 6);
            Assert.Equal(1, saved.Viewpoint.InternalViewpoint.GetCamera().ViewDir().Y, 6);
            Assert.Equal(0.5, saved.Viewpoint.HeightField, 6);
            Assert.True(saved.ContainsVisibilityOverrides);
        }

        [Fact]
        public void RenamingAndMovingInThePaneChangeTheDocumentsViewpoints()
        {
            Document doc = FreshDocument("A", "B");
            var pane = new ViewpointsVM();

            Item(pane, 0).Name = "Lobby";
            ((ISavedItemVMImpl)Item(pane, 0).Impl).MoveItem(doc.SavedViewpoints.RootItem, 0, doc.SavedViewpoints.RootItem, 1);

            Assert.Equal(new[] { "B", "Lobby" }, doc.SavedViewpoints.RootItem.Children.Select(c => c.DisplayName));
            Assert.Equal(new[] { "B", "Lobby" }, pane.Root.Children.Select(c => c.Name));
        }
    }
}
