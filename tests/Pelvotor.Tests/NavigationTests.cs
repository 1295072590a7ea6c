using System;
using System.IO;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Roamer;
using Xunit;

// Navigation, viewpoints, measure and object manipulation through the main window's command system, on
// a model of several items (a wall and a door with their geometry's boxes).

namespace Pelvotor.Tests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own window and model, and
    /// Dispose undoes the shared application state afterwards.
    /// </summary>
    public class NavigationTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "pelvotor-nav-" + Guid.NewGuid().ToString("N"));
        private readonly MainWindow m_window;
        private readonly Document m_doc;
        private readonly Model m_model;
        private readonly ModelItem m_door;
        /// <summary>
        /// Read before the constructor switches to metres, so Dispose can put back the units that
        /// were set before this test.
        /// </summary>
        private readonly PelvoTor.clr.LcOaUnit.Linear m_units = PelvoTor.clr.LcOaUnitProps.GetLinearUnitPref();
        private readonly PelvoTor.clr.LcOaUnit.LinearDisplayFormat m_format = PelvoTor.clr.LcOaUnitProps.GetLinearFormatPref();

        public NavigationTests()
        {
            // The fields show metres.
            PelvoTor.clr.LcOaUnitProps.SetLinearUnits(PelvoTor.clr.LcOaUnit.Linear.eMETRES, PelvoTor.clr.LcOaUnit.LinearDisplayFormat.eFORMAT_LINEAR_DECIMAL);
            Directory.CreateDirectory(m_dir);
            // Set before StartUp and the window are made; Dispose clears it and deletes the
            // directory only after the window is closed.
            Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", m_dir);
            MainWindow.StartUp();
            m_window = new MainWindow();
            // Behind the licence checks the window makes for these handlers.
            m_window.AddCommandHandler(new ObjManipCommands());
            m_window.AddCommandHandler(new ReviewCommands());
            m_window.Show();
            m_doc = Application.MainDocument;
            var root = new ModelItem("Building");
            // Wall box (0,0,0)-(10,1,3) has centre (5, 0.5, 1.5); door box (4,0,0)-(5,1,2) has
            // centre (4.5, 0.5, 1). The zoom test expects these centres.
            root.Children.Add(Item("Wall", new Point3D(0, 0, 0), new Point3D(10, 1, 3)));
            root.Children.Add(m_door = Item("Door", new Point3D(4, 0, 0), new Point3D(5, 1, 2)));
            m_model = new Model("building.nwd", root);
            m_doc.Models.Add(m_model);
        }

        public void Dispose()
        {
            // The selection is cleared while the door's model is still in the document; the model
            // is removed after that.
            m_doc.CurrentSelection.Clear();
            m_doc.Models.Remove(m_model);
            // The tool is reset both on the document and on the kernel state, so the next test
            // starts in Select on both.
            m_doc.Tool.Value = Tool.Select;
            m_doc.State.SetTool(PelvoTor.clr.LcOpKernelTool.Tool.eTOOL_SELECT);
            // Viewpoints are emptied so the next test's saved-viewpoint tree holds only what it
            // adds, which the camera test's Single relies on.
            m_doc.CurrentViewpoint.CopyFrom(new Viewpoint());
            m_doc.SavedViewpoints.CopyFrom(new SavedItem[0]);
            PelvoTor.clr.LcOaUnitProps.SetLinearUnits(m_units, m_format);
            // Closed before the user data directory is deleted.
            m_window.Close();
            Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", null);
            Directory.Delete(m_dir, true);
        }

        private static ModelItem Item(string name, Point3D min, Point3D max)
        {
            return new ModelItem(name) { Geometry = new ModelGeometry { BoundingBox = new BoundingBox3D(min, max) } };
        }

        /// <summary>
        /// Only the on/off state is used; the config value is ignored.
        /// </summary>
        private static bool On(string id)
        {
            bool on;
            int config;
            ((IToggleCommand)CommandManager.FindCommand(id)).CanExecute(null, out on, out config);
            return on;
        }

        // A float field as the user reads it, after typing value into it when given.
        private static double Field(string id, double? value = null)
        {
            var command = (FloatCommand)CommandManager.FindCommand(id);
            double shown;
            int config;
            command.CanExecute(null, out shown, out config);
            if (value.HasValue)
            {
                command.Execute(null, value.Value, NumericCommandEventType.Change, LcUCIPExecutionContext.UserInterface);
                // Read again after Execute, so the value returned is what the field shows after
                // the change, not before it.
                command.CanExecute(null, out shown, out config);
            }
            return shown;
        }

        private static double[] LookAt()
        {
            // Always in X, Y, Z order, to match the expected arrays.
            return new[] { Field("RoamerGUI_CameraLookAtX"), Field("RoamerGUI_CameraLookAtY"), Field("RoamerGUI_CameraLookAtZ") };
        }

        [Fact]
        public void NavigationCommandsMakeTheirToolCurrent()
        {
            // Fly and Walk cannot both be on: making Walk current turns Fly off.
            Assert.True(CommandManager.OnExecuteCommand("RoamerGUI_AutoCAM_Fly"));
            Assert.True(On("RoamerGUI_AutoCAM_Fly"));

            CommandManager.OnExecuteCommand("RoamerGUI_AutoCAM_Walk");
            Assert.True(On("RoamerGUI_AutoCAM_Walk"));
            Assert.False(On("RoamerGUI_AutoCAM_Fly"));
        }

        [Fact]
        public void ZoomAllAndZoomSelectedLookAtTheModelsAndTheSelection()
        {
            CommandManager.OnExecuteCommand("RoamerGUI_AutoCAM_Zoom_All");
            // Rounded to 6 places to absorb floating-point error. With nothing selected, the
            // centre is that of the whole model, e.g. Y (0+1)/2 = 0.5.
            Assert.Equal(new[] { 5, 0.5, 1.5 }, LookAt().Select(v => Math.Round(v, 6)));

            m_doc.CurrentSelection.CopyFrom(new[] { m_door });
            CommandManager.OnExecuteCommand("RoamerGUI_AutoCAM_Zoom_Selected");
            // Only the door is selected, so the view centres on its box: (4+5)/2 = 4.5, (0+2)/2 =
            // 1.
            Assert.Equal(new[] { 4.5, 0.5, 1 }, LookAt().Select(v => Math.Round(v, 6)));

            // View All, a command with no handler of its own, reaches the engine through the window's DoCmd.
            CommandManager.OnExecuteCommand("RoamerGUI_OM_VIEW_ALL");
            Assert.Equal(new[] { 5, 0.5, 1.5 }, LookAt().Select(v => Math.Round(v, 6)));
        }

        [Fact]
        public void DisplayTogglesKeepWhatTheySet()
        {
            // Each toggle is expected to start off. Two executes turn it on and then off again, so
            // the test leaves it as it found it.
            foreach (string id in new[] { "RoamerGUI_ViewCube", "RoamerGUI_XYZAxes", "RoamerGUI_PositionReadout" })
            {
                CommandManager.OnExecuteCommand(id);
                Assert.True(On(id), id);
                CommandManager.OnExecuteCommand(id);
                Assert.False(On(id), id);
            }
        }

        // The camera fields, the current viewpoint and the saved viewpoints read and write one camera.
        [Fact]
        public void CameraFieldsAndSavedViewpointsShareOneCamera()
        {
            Field("RoamerGUI_CameraPosX", 12);
            Assert.Equal(12, m_doc.CurrentViewpoint.Value.Position.X);
            // The saved view records the camera at X = 12.
            SavedViewpoint east = Autodesk.Pelvotor.Roamer.Interop.Viewpoints.CreateView(m_doc);
            m_doc.SavedViewpoints.AddCopy(east);

            Field("RoamerGUI_CameraPosX", -5);
            // Selecting the saved view undoes the move to -5. Single holds because Dispose empties
            // the saved viewpoints after every test.
            m_doc.SavedViewpoints.CurrentSavedViewpoint = m_doc.SavedViewpoints.RootItem.Children.Single();
            Assert.Equal(12, Field("RoamerGUI_CameraPosX"));
        }

        [Fact]
        public void PopupMenusAreTiedToTheirOpeningAndClosedHandlers()
        {
            foreach (string id in new[] { "RoamerGUI_SavedViewpointsMenu", "RoamerGUI_HyperlinksMenu" })
            {
                var menu = (PopupMenu)CommandManager.FindMenu(id);
                // Handlers are found by name: the menu id plus "_PopupOpening" or "_PopupClosed".
                // Renaming either side breaks this.
                Assert.Equal(id + "_PopupOpening", menu.PopupOpeningHandler.Method.Name);
                Assert.Equal(id + "_PopupClosed", menu.PopupClosedHandler.Method.Name);
            }
            // The saved viewpoints menu lists the saved views, not a new folder beside them.
            SavedViewpoint east = Autodesk.Pelvotor.Roamer.Interop.Viewpoints.CreateView(m_doc);
            east.DisplayName = "East";
            m_doc.SavedViewpoints.AddCopy(east);
            // The folder is added after the view, so the menu has both a view and a folder to
            // choose between.
            m_doc.SavedViewpoints.AddCopy(new FolderItem { DisplayName = "Views" });
            var views = (PopupMenu)CommandManager.FindMenu("RoamerGUI_SavedViewpointsMenu");
            string[] entries = null;
            // The tick runs while the menu is on screen. The assertions after ShowPopupMenu rely
            // on it having filled entries and closed the menu.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The open menu's entries, as the user reads them; then the menu is closed.
                timer.Stop();
                // Reaches the private field m_cxtMenu by reflection; renaming that field breaks
                // this test.
                var open = (System.Windows.Forms.ContextMenuStrip)typeof(PopupMenu)
                    .GetField("m_cxtMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(views);
                entries = open.Items.Cast<System.Windows.Forms.ToolStripItem>().Select(i => i.Text).ToArray();
                open.Close();
            };
            timer.Start();
            views.ShowPopupMenu(new System.Drawing.Point(10, 10), string.Empty);
            Assert.Contains("East", entries);
            Assert.DoesNotContain("Views", entries);
            // With every tool group on the navigation bar, the more-controls menu's opening handler
            // takes all its entries out: the menu does not show (it threw).
            ((PopupMenu)CommandManager.FindMenu("RoamerGUI_NavBarMoreControl_ContextMenu")).ShowPopupMenu(new System.Drawing.Point(10, 10), string.Empty);
        }

        [Fact]
        public void TypedMoveScaleAndRotationChangeTheSelectedItem()
        {
            // No manipulation transform exists before an item is selected and moved.
            Assert.Null(Autodesk.Pelvotor.Api.Interop.LcRmObjectManipulation.GetCurrentTransform());
            m_doc.CurrentSelection.CopyFrom(new[] { m_door });

            CommandManager.OnExecuteCommand("RoamerGUI_ObjTranslate");
            // The field shows the typed move back.
            Assert.Equal(2, Field("RoamerGUI_ObjManipMoveX", 2));
            Assert.Equal(2, m_door.Transform.Position.X, 6);
            // The move is on both the item and the current manipulation transform.
            Assert.Equal(2, Autodesk.Pelvotor.Api.Interop.LcRmObjectManipulation.GetCurrentTransform().Translation.X, 6);
            // Scale and rotation turn about the gizmo's centre.
            CommandManager.OnExecuteCommand("RoamerGUI_ObjScale");
            Field("RoamerGUI_ObjManipScaleY", 3);
            CommandManager.OnExecuteCommand("RoamerGUI_ObjRotate");
            Field("RoamerGUI_ObjManipRotateZ", 90);

            // Checked after the switch to rotate mode, so the earlier scale must survive the mode
            // change.
            Assert.Equal(3, m_door.Transform.Scale.Y, 6);
            Assert.Equal(90, m_door.Transform.Rotation.Z, 6);
        }

        // Rotate mode chosen with nothing selected: the item selected afterwards turns by the
        // angle typed.
        [Fact]
        public void RotationTypedForAnItemSelectedInRotateModeTurnsIt()
        {
            // Cleared first so that rotate mode is chosen with no gizmo showing.
            m_doc.State.SetGizmoType(PelvoTor.clr.LcOpKernelTool.GizmoType.eGIZMO_NONE);
            CommandManager.OnExecuteCommand("RoamerGUI_ObjRotate");
            m_doc.CurrentSelection.CopyFrom(new[] { m_door });
            // Lets the idle handlers run, so the new selection is taken up before the angle is
            // typed.
            System.Windows.Forms.Application.RaiseIdle(EventArgs.Empty);

            Field("RoamerGUI_ObjManipRotateZ", 90);

            Assert.Equal(90, m_door.Transform.Rotation.Z, 6);
        }

        [Fact]
        public void MeasuredAngleAndAUnitsChangeShowInTheResult()
        {
            var result = new MeasureResultVM();
            PelvoTor.clr.LcOpMeasureTool tool = m_doc.State.GetMeasureTool();
            CommandManager.OnExecuteCommand("RoamerGUI_OM_MEASURE_ANGLE");
            // The middle pick is the vertex: (1,0,0)-(0,0,0)-(0,1,0) gives 90 degrees.
            tool.PickPoint(new Point3D(1, 0, 0));
            tool.PickPoint(new Point3D(0, 0, 0));
            tool.PickPoint(new Point3D(0, 1, 0));
            result.Update();
            Assert.Equal("90 °", result.DisplayValue);

            CommandManager.OnExecuteCommand("RoamerGUI_OM_MEASURE_PT_TO_PT");
            tool.PickPoint(new Point3D(0, 0, 0));
            // A 3-4-5 triangle gives 5 m, which is 5 / 0.3048 = 16.40 ft and is shown as "16 ft".
            tool.PickPoint(new Point3D(3, 4, 0));
            result.Update();
            PelvoTor.clr.LcOaUnitProps.SetLinearUnits(PelvoTor.clr.LcOaUnit.Linear.eFEET, PelvoTor.clr.LcOaUnit.LinearDisplayFormat.eFORMAT_LINEAR_DECIMAL);
            // Updated again after the unit change: the text follows the current units, not the
            // units at measure time.
            result.Update();
            Assert.Equal("16 ft", result.DisplayValue);
        }
    }
}
