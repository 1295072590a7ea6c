using System;
using System.IO;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Roamer;
using Autodesk.Pelvotor.Roamer.Interop;
using Autodesk.Pelvotor.Roamer.UI.PropSets;
using Autodesk.Pelvotor.Roamer.UI;
using Autodesk.Pelvotor.Roamer.UI.Viewpoints;
using Autodesk.Pelvotor.SelectionInspector.VM;
using Xunit;

namespace Pelvotor.Tests
{
    // 010/030 view models that run without WPF types.
    public class RoamerUITests
    {
        [Fact]
        public void SelectionInspectorCsvExportWritesHeadersAndEachItemsProperties()
        {
            var first = new ModelItemVM(new ModelItem("Wall"));
            first.Properties.Add(VariantData.FromDisplayString("Concrete"));
            first.Properties.Add(VariantData.FromInt32(3));
            var second = new ModelItemVM(new ModelItem("Door"));
            second.Properties.Add(VariantData.FromDisplayString("Oak"));
            second.Properties.Add(VariantData.FromInt32(7));
            string file = Path.Combine(Path.GetTempPath(), "r5ui-inspector-" + Guid.NewGuid() + ".csv");
            // Read from the current culture rather than assumed, since the expected separator
            // depends on it.
            string sep = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            try
            {
                new SelectionInspectorCSVExporter().Export(new[] { "Item: Material", "Item: Count" }, new[] { first, second }, file);

                string[] lines = File.ReadAllLines(file);
                // One header line, then one line per item.
                Assert.Equal(3, lines.Length);
                Assert.Contains("Item: Material", lines[0]);
                Assert.Contains("Item: Count", lines[0]);
                Assert.Contains("Concrete", lines[1]);
                Assert.Contains(sep, lines[1]);
                Assert.Contains("Oak", lines[2]);
                Assert.Contains("7", lines[2]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SelectionInspectorCsvExportRefusesAnEmptyPath()
        {
            // An empty path throws ArgumentNullException, not ArgumentException.
            Assert.Throws<ArgumentNullException>(() => new SelectionInspectorCSVExporter().Export(new string[0], new ModelItemVM[0], ""));
        }

        [Fact]
        public void CommentSearchDateRangeBetweenTwoDatesGoesIntoTheSearch()
        {
            var tab = new FindCommentsDateModifiedTabVM
            {
                DateModifiedMethod = UIDateModifiedMethod.DateRange,
                DateRange = UIDateRange.Between,
                FirstDate = new DateTime(2024, 1, 1),
                SecondDate = new DateTime(2024, 3, 31),
            };
            var search = new CommentSearchParams();

            // Between copies both dates into the search.
            tab.SetSearchParamSelections(ref search);

            Assert.Equal((uint)SearchParamDateMethod.Between, search.date_method);
            Assert.Equal(new DateTime(2024, 1, 1), (DateTime)search.first_date);
            Assert.Equal(new DateTime(2024, 3, 31), (DateTime)search.second_date);
        }

        [Fact]
        public void CommentSearchPreviousDaysSetsOnlyTheDayCount()
        {
            var tab = new FindCommentsDateModifiedTabVM { DateModifiedMethod = UIDateModifiedMethod.DuringPreviousDays, PreviousDays = 14 };
            var search = new CommentSearchParams();

            tab.SetSearchParamSelections(ref search);

            Assert.Equal((uint)SearchParamDateMethod.PreviousDays, search.date_method);
            Assert.Equal(14u, search.previous_days);
            // With previous days chosen, the dates are left unset.
            Assert.Null(search.first_date);
        }

        [Fact]
        public void ViewpointAnimationEditIsAppliedToTheAnimation()
        {
            var anim = new SavedViewpointAnimation();
            var vm = new EditVPAnimationVM();
            // Loaded before editing; Save then writes the edits back to the same animation.
            vm.Load(anim);

            vm.Loops = true;
            // The smoothing value must be one of vm.SmoothingOptions, so it is looked up there.
            vm.Smoothing = LocalisedEnumFor(vm, SavedViewpointAnimationSmoothing.Synchronize);
            vm.Save(anim);

            Assert.True(anim.Loops);
            Assert.Equal(SavedViewpointAnimationSmoothing.Synchronize, anim.Smoothing);
        }

        [Fact]
        public void ViewpointTransformEditGivesTheTransformToApply()
        {
            var vm = new ViewpointTransformVM(false);
            vm.Translation.Value = new Point3D(1, 2, 3);

            vm.Apply();

            Assert.NotNull(vm.Transform);
            // A translation of (1,2,3) moves the origin to (1,2,3).
            Point3D moved = vm.Transform.Apply(new Point3D(0, 0, 0));
            Assert.Equal(1, moved.X, 6);
            Assert.Equal(2, moved.Y, 6);
            Assert.Equal(3, moved.Z, 6);
        }

        [Fact]
        public void ViewpointTransformLeftUneditedGivesNoTransform()
        {
            var vm = new ViewpointTransformVM(true);

            // Nothing was edited, so there is no transform to apply.
            vm.Apply();

            Assert.Null(vm.Transform);
        }

        [Fact]
        public void LinksEditedOnAnItemAreSavedToTheDocumentInTheirNewOrder()
        {
            var item = new ModelItem("Pump");
            var links = new HyperlinkCollection { new Hyperlink("Manual", "file:///manual.pdf"), new Hyperlink("Spec", "file:///spec.pdf") };
            Application.MainDocument.Hyperlinks.SetHyperlinks(item, links);

            var vm = new LinksVM(item);
            // Spec moves to the front, and Save writes that order to the document.
            vm.Links.Move(1, 0);
            vm.Save();

            var saved = Application.MainDocument.Hyperlinks.GetHyperlinks(item);
            Assert.Equal(new[] { "Spec", "Manual" }, new[] { saved[0].Name, saved[1].Name });

            // Saving an empty list removes the item's links rather than keeping the old ones.
            vm.Links.Clear();
            vm.Save();
            Assert.Empty(Application.MainDocument.Hyperlinks.GetHyperlinks(item));
        }

        // Runs the test on the main document with a model file of its own, then leaves the document empty.
        private static void WithModel(Action<Document, string> test)
        {
            // Tests share the main document, so it is cleared afterwards and its units reset to
            // metres, which the file units test changes.
            Document doc = Application.MainDocument;
            string model = Path.Combine(Path.GetTempPath(), "r26-model-" + Guid.NewGuid() + ".nwd");
            File.WriteAllText(model, "model");
            try
            {
                test(doc, model);
            }
            finally
            {
                doc.CurrentSelection.Clear();
                doc.Clear();
                doc.Units = Units.Meters;
                File.Delete(model);
            }
        }

        // The selection tree (made, as the Find Items pane's, before a file is opened) offers its page
        // over the document's models once a model is loaded.
        [Fact]
        public void SelectionTreeOffersItsPageOnceAModelIsLoaded()
        {
            WithModel((doc, model) =>
            {
                using (var vm = new Autodesk.Pelvotor.Roamer.UI.SelectionTree.SelectionTreeVM())
                {
                    bool told = false;
                    // |= keeps told true once an ActivePages change is seen, whatever else is
                    // notified after it.
                    vm.PropertyChanged += (s, e) => told |= e.PropertyName == "ActivePages";
                    // Empty before any model is loaded.
                    Assert.Empty(vm.ActivePages);

                    doc.TryAppendFiles(new[] { model });

                    Assert.True(told);
                    Assert.Equal("Standard", Assert.Single(vm.ActivePages).Name);
                }
            });
        }

        // Millimetres chosen in the file units dialog for a selected item are set on its model, and
        // so on the document.
        [Fact]
        public void FileUnitsChosenForASelectedItemAreSetOnItsModel()
        {
            WithModel((doc, model) =>
            {
                doc.TryAppendFiles(new[] { model });
                // The root item of the one loaded model is selected, so the dialog counts one
                // file.
                doc.CurrentSelection.Add(doc.Models.First.RootItem);
                var vm = new FileUnitsAndTransformDialogVM();
                Assert.Equal(1, vm.NumberOfFileSelected);

                vm.ModelUnits = vm.Units.Find(u => u.Value == Units.Millimeters);
                vm.Apply();

                Assert.Equal(Units.Millimeters, doc.Models.First.Units);
                Assert.Equal(Units.Millimeters, doc.Units);
            });
        }

        // A new link in the link editor takes the first link category, so an address alone makes it
        // complete; it is saved with that category.
        [Fact]
        public void NewLinkWithAnAddressIsCompleteAndSavedWithTheFirstCategory()
        {
            var item = new ModelItem("Valve");
            var vm = new EditLinkVM(new ModelItemCollection { item }, null);
            vm.URL = "file:///valve.pdf";
            Assert.True(vm.IsComplete);

            vm.Save(true);

            Hyperlink saved = Assert.Single(Application.MainDocument.Hyperlinks.GetHyperlinks(item));
            Assert.Equal("Hyperlink", Links.GetCategory(saved).DisplayName);
            // Removes the links so the main document is not left with them for later tests.
            Application.MainDocument.Hyperlinks.DeleteHyperlinks(item);
        }

        private static Autodesk.Pelvotor.Gui.Common.LocalisedEnum<SavedViewpointAnimationSmoothing> LocalisedEnumFor(EditVPAnimationVM vm, SavedViewpointAnimationSmoothing value)
        {
            return Autodesk.Pelvotor.Gui.Common.LocalisedEnum<SavedViewpointAnimationSmoothing>.Find(value, vm.SmoothingOptions);
        }
    }

    /// <summary>010's property set editor over 035's store of set files.</summary>
    [Collection("PELVOTOR_USER_DATA_DIR")]
    public class RoamerUIPropertySetTests
    {
        // A set edited in the editor (renamed, its selections kept) is saved and read back from its file.
        [Fact]
        public void PropertySetEditedInTheEditorIsSavedAndReadBack()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pelvotor-propsets-" + Guid.NewGuid().ToString("N"));
            // Set before the store is made, and cleared in the finally block.
            Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", dir);
            var item = new NamedConstant("LcOaNode", "Item");
            var name = new NamedConstant("LcOaSceneBaseUserName", "Name");
            var element = new NamedConstant("LcRevitData_Element", "Element");
            try
            {
                // Drops any store made earlier, so the Instance below is made only after the
                // directory is set.
                PropertyNameSetStore.Terminate();
                var set = new PropertyNameSet("Doors");
                set.ExplicitProperties.Add(new PropertyName(item, name));
                set.ImplicitCategories.Add(element);
                PropertyNameSetStore.Instance.Add(set);

                var vm = EditVM.CreateForEdit(set);
                Assert.True(vm.IsValid);
                // The name has spaces at both ends; it is read back trimmed.
                vm.Name = " Doors and frames ";
                vm.Save();
                // Dropped again so the read below comes from the saved file, not from memory.
                PropertyNameSetStore.Terminate();

                PropertyNameSet read = Assert.Single(PropertyNameSetStore.Instance.NamedSets);
                Assert.Equal("Doors and frames", read.Name);
                Assert.True(read.FilterContainsProperty(item, name));
                // An implicit category admits any of its properties, such as Id, without it being
                // listed.
                Assert.True(read.FilterContainsProperty(element, new NamedConstant("Id", "Id")));
                // In the explicit category, only the listed Name passes; Layer does not.
                Assert.False(read.FilterContainsProperty(item, new NamedConstant("LcOaNodeLayer", "Layer")));
            }
            finally
            {
                PropertyNameSetStore.Terminate();
                Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", null);
                // The directory may not exist if the test failed before anything was saved.
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
        }
    }
}
