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
        public void SelectingAViewpointInThePaneMakesItTheCurrentView()
        {
            Document doc = FreshDocument("Entrance", "Roof");
            var pane = new ViewpointsVM();
            var roof = Item(pane, 1);
            ((SavedViewpoint)roof.ResolvedSavedItem).Viewpoint.Position = new Point3D(0, 0, 30);

            pane.SelectedItem = roof;

            Assert.Equal(roof.ResolvedSavedItem, doc.SavedViewpoints.CurrentSavedViewpoint);
            Assert.Equal(30, doc.CurrentViewpoint.Value.Position.Z);
        }

        // A viewpoint saved without a guid, given one by the document after the pane opened, is
        // still found as its row: making it current selects that row in the pane.
        [Fact]
        public void ViewpointGivenAGuidLaterIsSelectedInThePaneWhenMadeCurrent()
        {
            Document doc = Application.MainDocument;
            Autodesk.Pelvotor.Roamer.Interop.Animation.Initialise();
            doc.SavedViewpoints.CopyFrom(new[] { (SavedItem)new SavedViewpoint { DisplayName = "Entrance" }, new SavedViewpoint { DisplayName = "Roof" } });
            var pane = new ViewpointsVM();
            var roof = doc.SavedViewpoints.RootItem.Children[1];

            roof.Guid = Guid.NewGuid();
            doc.SavedViewpoints.CurrentSavedViewpoint = roof;

            Assert.Same(Item(pane, 1), pane.SelectedItem);
        }

        [Fact]
        public void DeletingTheCurrentViewpointInThePaneLeavesNoneCurrent()
        {
            Document doc = FreshDocument("Entrance", "Roof");
            var pane = new ViewpointsVM();
            pane.SelectedItem = Item(pane, 1);

            pane.Delete(new[] { Item(pane, 1) });

            Assert.Null(doc.SavedViewpoints.CurrentSavedViewpoint);
            Assert.Equal("Entrance", doc.SavedViewpoints.RootItem.Children.Single().DisplayName);
            Assert.Single(pane.Root.Children);
        }

        // While a search hides some viewpoints, a row dropped in the pane's tree (taken out of the
        // shown rows and put in at the drop position) lands just after the shown row above the drop,
        // both when it is brought up and when it is moved down.
        [Fact]
        public void DropWhileSearchingPlacesTheViewpointJustAfterTheShownRowAbove()
        {
            Document doc = FreshDocument("Entry A", "Roof", "Entry B", "Entry C", "Entry D");
            var pane = new ViewpointsVM();
            pane.SearchFilter = "Entry";
            var shown = pane.Root.FilteredChildren;
            Assert.Equal(new[] { "Entry A", "Entry B", "Entry C", "Entry D" }, shown.Select(c => c.Name));

            var entry_d = shown[3];
            shown.Remove(entry_d);
            shown.Insert(1, entry_d);
            Assert.Equal(new[] { "Entry A", "Entry D", "Roof", "Entry B", "Entry C" }, doc.SavedViewpoints.RootItem.Children.Select(c => c.DisplayName));

            var entry_a = shown[0];
            shown.Remove(entry_a);
            shown.Insert(2, entry_a);
            Assert.Equal(new[] { "Entry D", "Roof", "Entry B", "Entry A", "Entry C" }, doc.SavedViewpoints.RootItem.Children.Select(c => c.DisplayName));
        }

        [Fact]
        public void SelectSameCommandSelectsTheItemsWithTheSamePropertyValue()
        {
            Document doc = Application.MainDocument;
            var root = new ModelItem("x");
            foreach (var (name, material) in new[] { ("Wall A", "Concrete"), ("Door", "Oak"), ("Wall B", "Concrete") })
            {
                var item = new ModelItem(name);
                var category = new PropertyCategory("LcItem", "Item");
                category.Properties.Add(new DataProperty("LcMaterial", "Material", VariantData.FromDisplayString(material)));
                item.PropertyCategories.Add(category);
                root.Children.Add(item);
            }
            var model = new Model("x.nwd", root);
            doc.Models.Add(model);
            try
            {
                doc.CurrentSelection.CopyFrom(new[] { root.Children[0] });

                // As the scene context menu's Select menu makes them when it opens (ViewCommands).
                Autodesk.Pelvotor.Roamer.UI.SelectSamePropertyCommands.CreateDynamicSelectSameCommands();
                var command = Autodesk.Pelvotor.Roamer.UI.SelectSamePropertyCommands.DynamicCommands.Single(c => c.Text == "Item > Material");
                command.Execute(null, Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext.EU_UCIP_CONTEXT_RIBBON);

                Assert.Equal(new[] { "Wall A", "Wall B" }, doc.CurrentSelection.SelectedItems.Select(i => i.DisplayName));
            }
            finally
            {
                doc.CurrentSelection.Clear();
                doc.Models.Remove(model);
            }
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
