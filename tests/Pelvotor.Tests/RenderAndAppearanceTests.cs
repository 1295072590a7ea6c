/*
 * Checks that appearance-profile rules survive a save and load and colour matching model items,
 * that the high-quality render command reaches both its handler and the renderer singleton, and
 * that the location dialog's view model splits and joins degrees, minutes and seconds. Rule and
 * Item build their rules and items on the same "LcOaElement" category, so a rule's property names
 * match the items' properties. The tests share process-wide state: the main document's models, the
 * plug-in registry, the render control and the environment manager. Temp files and added models
 * are removed in finally blocks, and the time-zone offset is reset.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.AutoAppearancePlugin.ViewModel;
using Autodesk.Pelvotor.RenderPlugin;
using Autodesk.Pelvotor.RenderPlugin.Framework;
using Autodesk.Pelvotor.RenderPlugin.VM;
using Xunit;
using AppearanceProfileVM = Autodesk.Pelvotor.AutoAppearancePlugin.ViewModel.AutoAppearanceVM.AppearanceProfileVM;

namespace Pelvotor.Tests
{
    /// <summary>
    /// Rendering (026) and Appearance Profiler (024). Their plug-ins are behind licence checks
    /// ([PluginLicense]), so the tests start at the classes the checks guard: the render command
    /// handler, the profiler's view model and the location dialog's view model.
    /// </summary>
    public class RenderAndAppearanceTests
    {
        // A rule on the item's Element category: property, condition, value.
        private static SelectorListItemVM2 Rule(string name, string property, SearchConditionComparison condition, VariantData value, Color color, int transparency)
        {
            // Transparency is a 0 to 100 percentage here; the rules test expects 40 to reach an
            // item as 0.4.
            return new SelectorListItemVM2
            {
                Name = name,
                Category = new NamedConstant("LcOaElement", "Element"),
                Property = new NamedConstant(property),
                Condition = condition,
                Value = value,
                Transparency = transparency,
                OverrideColor = color,
            };
        }

        private static ModelItem Item(string name, string material, double thickness)
        {
            // The items have no children; the rules test hangs them under a root item, which it
            // then wraps in a model.
            var item = new ModelItem(name);
            var category = new PropertyCategory("LcOaElement", "Element");
            // Material is a display string and Thickness a length, so the Equal rule compares text
            // and the NumericGreaterThan rule compares numbers.
            category.Properties.Add(new DataProperty("Material", "Material", VariantData.FromDisplayString(material)));
            category.Properties.Add(new DataProperty("Thickness", "Thickness", VariantData.FromDoubleLength(thickness)));
            item.PropertyCategories.Add(category);
            return item;
        }

        [Fact]
        public void AppearanceProfileIsSavedAndLoadedBack()
        {
            var profile = new AppearanceProfileVM("Structure");
            profile.Specification.Add(Rule("Concrete", "Material", SearchConditionComparison.Equal, VariantData.FromDisplayString("Concrete"), new Color(1, 0, 0), 40));
            profile.Specification.Add(Rule("Thick", "Thickness", SearchConditionComparison.NumericGreaterThan, VariantData.FromDoubleLength(0.2), new Color(0, 0, 1), 0));
            // GetTempFileName creates an empty file, which SaveTo then overwrites.
            string file = Path.GetTempFileName();
            try
            {
                profile.SaveTo(file);
                // The test expects a profile loaded with the install search directory to come back
                // read-only. It also expects the profile to remember the path it was read from.
                var loaded = AppearanceProfileVM.LoadFrom(file, PelvoTor.clr.LcUResource.SearchDir.eDIR_INSTALL);

                Assert.Equal("Structure", loaded.Name);
                Assert.Equal(file, loaded.Filename);
                Assert.True(loaded.IsReadOnly);
                Assert.Equal(new[] { "Concrete", "Thick" }, loaded.Specification.Select(r => r.Name));
                var first = loaded.Specification[0];
                Assert.Equal("Element", first.Category.DisplayName);
                Assert.Equal("Material", first.Property.Name);
                Assert.Equal(VariantData.FromDisplayString("Concrete"), first.Value);
                Assert.Equal(40, first.Transparency);
                // Colour channels are clamped to bytes, so the component 1 of Color(1, 0, 0) reads
                // back as 255 in channel 0.
                Assert.Equal(255, first.OverrideColor.GetClampedByteValue(0));
                var second = loaded.Specification[1];
                Assert.Equal(SearchConditionComparison.NumericGreaterThan, second.Condition);
                Assert.Equal(VariantData.FromDoubleLength(0.2), second.Value);
                // Channel 2 is blue, the colour given to the Thick rule.
                Assert.Equal(255, second.OverrideColor.GetClampedByteValue(2));
                // IsHidden is reached through the concrete rule type, and a saved rule that was
                // never hidden loads as not hidden.
                Assert.False(((SelectorListItemVM2)second).IsHidden);
            }
            finally
            {
                File.Delete(file);
            }
        }

        // A profile written as a user would: a rule by property value and colour, then a numeric
        // rule; the rules run in order, so a later rule's colour replaces an earlier one's.
        [Fact]
        public void ProfileRulesColourTheMatchingItems()
        {
            // The attributes follow the layout SaveTo writes: category and property ids with their
            // display names, the value's type and units, a hex colour and a transparency
            // percentage.
            const string xml =
                "<AppearanceProfile name='Walls'>" +
                "<Selector name='Concrete' category='LcOaElement' categoryDisplay='Element' property='Material' propertyDisplay='Material'" +
                " condition='Equal' valueType='DisplayString' value='Concrete' units='Meters' color='#FF0000' transparency='40' hidden='false' readOnly='false' />" +
                "<Selector name='Thick' category='LcOaElement' categoryDisplay='Element' property='Thickness' propertyDisplay='Thickness'" +
                " condition='NumericGreaterThan' valueType='DoubleLength' value='0.2' units='Meters' color='#0000FF' transparency='0' hidden='false' readOnly='false' />" +
                "</AppearanceProfile>";
            var root = new ModelItem("Building");
            var wall = Item("Wall", "Concrete", 0.1);
            var thickWall = Item("Thick wall", "Concrete", 0.3);
            var door = Item("Door", "Oak", 0.05);
            root.Children.Add(wall);
            root.Children.Add(thickWall);
            root.Children.Add(door);
            var model = new Model("building.nwd", root);
            string file = Path.GetTempFileName();
            File.WriteAllText(file, xml);
            // The model goes into the main document so that the rules have its items to run over;
            // the finally block takes it out again.
            Application.MainDocument.Models.Add(model);
            try
            {
                var profile = AppearanceProfileVM.LoadFrom(file, 0);
                AutoAppearanceVM.Instance.RunRules(profile.Specification);

                // Wall (Concrete, 0.1 thick) matches only the Concrete rule, so it is red with a
                // transparency of 40 percent, which is 0.4.
                Assert.Equal(new byte[] { 255, 0, 0 }, new[] { 0, 1, 2 }.Select(c => wall.PermanentOverrideColor.GetClampedByteValue(c)));
                Assert.Equal(0.4, wall.PermanentOverrideTransparency.Value, 6);
                // Thick wall (Concrete, 0.3) matches both rules; Thick runs second, so its blue
                // colour and 0 transparency replace the red.
                Assert.Equal(255, thickWall.PermanentOverrideColor.GetClampedByteValue(2));
                Assert.Equal(0.0, thickWall.PermanentOverrideTransparency.Value, 6);
                // Door (Oak, 0.05) matches neither rule, so it gets no override colour and stays
                // visible.
                Assert.Null(door.PermanentOverrideColor);
                Assert.False(door.IsHidden);
            }
            finally
            {
                Application.MainDocument.Models.Remove(model);
                File.Delete(file);
            }
        }

        [Fact]
        public void RenderQualityCommandReachesItsHandlerAndTheRenderer()
        {
            Application.Plugins.RegisterAll(typeof(RenderCommandHandlerPlugin).Assembly);
            var record = Application.Plugins.FindCommandHandler(CommandHandlerManager.HIGH_QUALITY_COMMAND);
            Assert.Equal("RenderCommandHandler.Pelvotor", record.Id);
            // The record is registered but cannot be loaded, so the handler is built directly
            // below.
            Assert.False(record.IsLoadable);

            var handler = new RenderCommandHandlerPlugin();
            // A result of 1 is what the handler is expected to return once it has run the command.
            Assert.Equal(1, handler.ExecuteCommand(CommandHandlerManager.HIGH_QUALITY_COMMAND));

            Assert.Equal(LcOpRenderSettingRenderQuality.LcOpRenderSettingRenderQualityHigh, LcReRapidRTRenderControl.Instance().GetRenderQuality());
            // Only one quality command is checked at a time: choosing high clears low.
            Assert.True(CommandHandlerManager.Instance.IsCommandChecked(CommandHandlerManager.HIGH_QUALITY_COMMAND));
            Assert.False(CommandHandlerManager.Instance.IsCommandChecked(CommandHandlerManager.LOW_QUALITY_COMMAND));
        }

        [Fact]
        public void LocationSplitsAndJoinsDegreesMinutesAndSeconds()
        {
            // LocationVM reads the environment's values when it is built, so they are set first.
            // They are not reset afterwards.
            var environment = LcReEnvironmentManager.Instance();
            environment.SetLatitude(-12.5125);
            environment.SetLongitude(48.5);

            var vm = new LocationVM();
            // A negative latitude shows as South with positive parts: 12.5125 gives 12 degrees,
            // 0.5125 × 60 = 30.75 minutes (30), and 0.75 × 60 = 45 seconds.
            Assert.Equal(LatDirection.South, vm.LatDirection);
            Assert.Equal(12, vm.LatValue.Degree);
            Assert.Equal(30, vm.LatValue.Minute);
            Assert.Equal(45, vm.LatValue.Second, 6);

            vm.LngValue.Degree = 10;
            vm.LngValue.Minute = 15;
            vm.LngValue.Second = 36;
            // Setting UTC gives the accept step a real zone to save.
            vm.TimeZone = TimeZoneInfo.Utc;
            // Accepting writes the parts back as decimal degrees: 10 + 15/60 + 36/3600 = 10.26.
            // The latitude was not edited and returns unchanged as -12.5125.
            vm.OnDialogAccepted(null);

            Assert.Equal(-12.5125, environment.GetLatitude(), 9);
            Assert.Equal(10.26, environment.GetLongitude(), 9);
        }

        // An offset that is no system zone's base offset (as a file from another machine may hold): the dialog
        // finds no zone for it, yet accepting an edit saves the values and keeps the offset.
        [Fact]
        public void LocationAcceptedWithAnOffsetOfNoZoneSavesTheValuesAndKeepsTheOffset()
        {
            var environment = LcReEnvironmentManager.Instance();
            environment.SetLatitude(10);
            environment.SetTimeZoneOffSet(3.3);
            try
            {
                var vm = new LocationVM();
                // Value sets the latitude as one decimal number rather than through its degree,
                // minute and second parts.
                vm.LatValue.Value = 20;
                vm.OnDialogAccepted(null);

                Assert.Equal(20, environment.GetLatitude(), 9);
                Assert.Equal(3.3, environment.GetTimeZoneOffSet(), 9);
            }
            finally
            {
                // The offset lives on the environment singleton and would otherwise carry 3.3 into
                // later tests.
                environment.SetTimeZoneOffSet(0);
            }
        }
    }
}
