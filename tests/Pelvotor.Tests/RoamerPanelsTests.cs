using System;
using System.IO;
using Autodesk.Pelvotor.Api;
using Xunit;

namespace Pelvotor.Tests
{
    public class RoamerPanelsTests
    {
        // The engine's quick-properties definitions (none here: the panel's favourites fall back to
        // their fixed ones), which the panel's settings read when first used.
        private static Autodesk.Pelvotor.Gui.Roamer.PropsPanel.PropertiesVM NewPropertiesPanel()
        {
            PelvoTor.clr.LcUOption.DefineSet("interface.smart_tags.definitions", null);
            return new Autodesk.Pelvotor.Gui.Roamer.PropsPanel.PropertiesVM();
        }

        // The properties panel lists the item's own categories, then a user data tab added to it;
        // a property added to that tab is kept by the document and listed on the next read.
        [Fact]
        public void PropertiesPanelListsAnItemsCategoriesAndItsUserData()
        {
            var item = new ModelItem("Wall");
            var category = new PropertyCategory("LcOaNode", "Item");
            category.Properties.Add(new DataProperty("LcOaNodeName", "Name", VariantData.FromDisplayString("Wall")));
            item.PropertyCategories.Add(category);
            var tab = new Autodesk.Pelvotor.Api.Interop.LcOaPropOverrideCategory();
            tab.SetUserName("Notes");
            Autodesk.Pelvotor.Api.Interop.LcOpPropertyOverrideElement.AppendCategory(Application.MainDocument.State, item, tab);
            using (var vm = NewPropertiesPanel())
            {
                vm.SetItem(item);
                System.Linq.Enumerable.Last(vm.Categories).AddStringProperty("Checked by");
                vm.SetItem(item);

                var cats = System.Linq.Enumerable.ToList(vm.Categories);
                Assert.Equal(new[] { "Item", "Notes" }, cats.ConvertAll(c => c.DisplayName));
                Assert.Equal("Wall", Assert.Single(cats[0].Properties).ValueStr);
                Assert.Equal("Checked by", Assert.Single(cats[1].Properties).DisplayName);
            }
        }
    }
}
