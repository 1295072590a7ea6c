using System;
using System.IO;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Gui.ToolkitWrappers;
using Xunit;

namespace Pelvotor.Tests
{
    /// <summary>
    /// The newer command handlers of 021 (Autodesk.Pelvotor.Gui.Roamer): a command reaches its handler
    /// through the command system as the main window ties them (the handler's "_OnExecute" and
    /// "_CanExecute" methods found by NWCommandHandlerManager and bound to the command by id), and
    /// does its work on the stand-in main document. WinForms, under Xvfb.
    /// </summary>
    [Collection("MainDocument")]
    public class CommandHandlerTests
    {
        // Registers a toggle command and binds it to the handler, as the main window does for every
        // command of its command file.
        private static ToggleCommand Bind(NWCommandHandler handler, string id)
        {
            var command = (ToggleCommand)CommandManager.AddCommand("CommandHandlerTests", new ToggleCommandDefinition(id));
            var handlers = new NWCommandHandlerManager();
            handlers.AddHandler(handler);
            CommandManager.AddCommandHandlers(id,
                handlers.FindExecuteHandler(command, typeof(CommandExecuteHandler)),
                handlers.FindCanExecuteHandler(command, typeof(CommandCanExecuteHandler)));
            return command;
        }

        // The section commands reach the main window's Load through NWForm.ApplicationMainWnd; a window
        // made here is disposed after the test, so that the next main window is the application's.
        private static NWForm EnsureMainWindow()
        {
            return NWForm.ApplicationMainWnd == null ? new NWForm() : null;
        }

        private static void WithModel(Action test)
        {
            Document document = Application.MainDocument;
            var model = new Autodesk.Pelvotor.Api.Model("x.nwd", new Autodesk.Pelvotor.Api.ModelItem("x"));
            document.Models.Add(model);
            try
            {
                test();
            }
            finally
            {
                document.Models.Remove(model);
            }
        }

        [Fact]
        public void SectioningOnMakesTheFirstPlaneCutThroughTheLookAtPoint()
        {
            using (EnsureMainWindow())
            WithModel(() =>
            {
                Document document = Application.MainDocument;
                ClipPlaneSet before = document.CurrentViewpoint.Value.ClipPlanes;
                Assert.False(before.Enabled);

                Bind(new SectionBarCommands(), "RoamerGUI_OM_SECTION_MASTER_ENABLE");
                Assert.True(CommandManager.OnExecuteCommand("RoamerGUI_OM_SECTION_MASTER_ENABLE"));

                ClipPlaneSet planes = document.CurrentViewpoint.Value.ClipPlanes;
                Assert.True(planes.Enabled);
                Assert.Equal(0, planes.CurrentPlaneIndex);
                ClipPlane plane = planes.Get(0);
                Assert.True(plane.Enabled);
                // An unaligned plane starts as a front plane through the camera's look-at point.
                Assert.Equal(ClipPlaneAlignment.Front, plane.Alignment);
                Assert.Equal(ClipPlaneState.ClipPlaneStatePlaced, plane.State);
                Assert.True(plane.Normal.TolerantEquals(document.State.GetPartition().GetFrontVector(), 1e-9));
                Assert.Equal(PelvoTor.clr.LcOpKernelTool.GizmoType.eSECTION_GIZMO_TRANSLATE, document.State.GetGizmoType());

                // Running it again switches sectioning off and keeps the plane.
                Assert.True(CommandManager.OnExecuteCommand("RoamerGUI_OM_SECTION_MASTER_ENABLE"));
                Assert.False(document.CurrentViewpoint.Value.ClipPlanes.Enabled);
                Assert.True(document.CurrentViewpoint.Value.ClipPlanes.Get(0).Enabled);
            });
        }

        // A section placed above the locked level is taken off when the level display changes: the
        // plane the section placed is no longer enabled. (The grid system is added as a model with
        // grids brings it.)
        [Fact]
        public void ChangingTheLevelDisplayTakesTheLevelSectionOff()
        {
            Document document = Application.MainDocument;
            var ground = new GridLevel("Ground", 0.0);
            var system = new GridSystem("Main", new Point3D(0, 0, 0), new[] { ground, new GridLevel("First", 4.0) });
            Viewpoint saved = document.CurrentViewpoint.CreateCopy();
            using (EnsureMainWindow())
            try
            {
                document.Grids.AddSystem(system);
                var grids = new GridsLevelCommands();
                Bind(grids, "RoamerGUI_GRIDS_SECTION_ABOVE");
                Bind(grids, "RoamerGUI_GRIDS_DISPLAY_LEVEL_ALL");
                document.Grids.ActiveSystem = system;
                document.Grids.SetSystemLockedLevel(system, ground);
                document.Grids.RenderMode = GridsRenderMode.eLevelIsolated;
                Assert.True(CommandManager.OnExecuteCommand("RoamerGUI_GRIDS_SECTION_ABOVE"));
                ClipPlaneSet planes = document.CurrentViewpoint.Value.ClipPlanes;
                int above = Enumerable.Range(0, 6).Single(i => planes.Get(i).Alignment == ClipPlaneAlignment.Above);
                Assert.True(planes.Get(above).Enabled);

                Assert.True(CommandManager.OnExecuteCommand("RoamerGUI_GRIDS_DISPLAY_LEVEL_ALL"));

                Assert.False(document.CurrentViewpoint.Value.ClipPlanes.Get(above).Enabled);
            }
            finally
            {
                document.Grids.RemoveSystem(system);
                document.Grids.RenderMode = GridsRenderMode.eAllLevels;
                document.CurrentViewpoint.CopyFrom(saved);
            }
        }

        [Fact]
        public void PointToPointMeasurementIsTakenWithTheToolTheCommandPicks()
        {
            Document document = Application.MainDocument;
            var measure = new MeasureCommands();
            ToggleCommand pointToPoint = Bind(measure, "RoamerGUI_OM_MEASURE_PT_TO_PT");
            Bind(measure, "RoamerGUI_OM_MEASURE_LOCK_X");
            try
            {
                pointToPoint.Execute(null, Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext.UserInterface);
                Assert.True(pointToPoint.On);
                Assert.Equal(Tool.MeasurePointToPoint, document.CurrentMeasurement.Tool);

                // Two clicks in the view.
                PelvoTor.clr.LcOpMeasureTool tool = document.State.GetMeasureTool();
                tool.PickPoint(new Point3D(1, 2, 3));
                tool.PickPoint(new Point3D(4, 6, 3));

                var result = new MeasureResultVM();
                result.Update();
                Assert.Equal(MeasurementType.Distance, result.m_result_type);
                Assert.Equal(5.0, result.GetValue().Value, 9);
                Assert.True(result.IsComplete);

                // The X lock is offered while a measure tool is active, and locks the tool.
                Assert.True(CommandManager.OnExecuteCommand("RoamerGUI_OM_MEASURE_LOCK_X"));
                Assert.Equal(PelvoTor.clr.LcOpMeasureTool.MeasureAlong.eXAXIS, tool.GetLockMode());
            }
            finally
            {
                document.State.GetMeasureTool().Reset();
                document.State.SetTool(PelvoTor.clr.LcOpKernelTool.Tool.eTOOL_SELECT);
            }
        }

        private static FloatCommand BindFloat(NWCommandHandler handler, string id)
        {
            var command = (FloatCommand)CommandManager.AddCommand("CommandHandlerTests", new FloatCommandDefinition(id));
            var handlers = new NWCommandHandlerManager();
            handlers.AddHandler(handler);
            CommandManager.AddCommandHandlers(id,
                handlers.FindExecuteHandler(command, typeof(FloatCommandExecuteHandler)),
                handlers.FindCanExecuteHandler(command, typeof(FloatCommandCanExecuteHandler)));
            return command;
        }

        // The viewpoint fields move the current view's camera; moving it keeps the roll the user set
        // (UpdateCamera sets the roll it read back as it was, in radians).
        [Fact]
        public void CameraPositionFieldMovesTheCameraAndKeepsItsRoll()
        {
            // ViewpointCommands is internal to the program: made as the main window makes it.
            var viewpoint = (NWCommandHandler)Activator.CreateInstance(
                typeof(SectionBarCommands).Assembly.GetType("Autodesk.Pelvotor.Gui.Roamer.ViewpointCommands"), true);
            FloatCommand roll = BindFloat(viewpoint, "RoamerGUI_CameraRoll");
            FloatCommand positionX = BindFloat(viewpoint, "RoamerGUI_CameraPosX");
            double value;
            int configId;

            Assert.True(roll.CanExecute(null, out value, out configId));
            roll.Execute(null, 10.0, NumericCommandEventType.Change, Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext.UserInterface);
            Assert.True(positionX.CanExecute(null, out value, out configId));
            positionX.Execute(null, 5.0, NumericCommandEventType.Change, Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext.UserInterface);

            // Read back in the fields' (display) units, whatever units other tests left set.
            Assert.True(positionX.CanExecute(null, out value, out configId));
            Assert.Equal(5.0, value, 9);
            Assert.True(roll.CanExecute(null, out value, out configId));
            Assert.Equal(10.0, value, 9);

            roll.Execute(null, 0.0, NumericCommandEventType.Change, Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext.UserInterface);
            positionX.Execute(null, 0.0, NumericCommandEventType.Change, Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext.UserInterface);
        }

        [Fact]
        public void RecentFileEntryBecomesAnOpenRecentFileCommand()
        {
            string file = Path.Combine(Path.GetTempPath(), "h4cmd-recent-" + Guid.NewGuid().ToString("N") + ".nwd");
            File.WriteAllText(file, "");
            try
            {
                if (MRUList.Instance == null)
                    MRUList.Initialise();
                MRUList.Instance.Add(file);
                Assert.Equal(Path.GetFileName(file), MRUList.Instance.Items[0].DisplayName);

                // The main window makes the recent file commands (MRUFileCommands is internal to the program).
                typeof(SectionBarCommands).Assembly.GetType("Autodesk.Pelvotor.Gui.Roamer.MRUFileCommands")
                    .GetMethod("CreateDynamicMRUFileListCommands", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(null, null);

                var entry = (ToggleCommand)CommandManager.FindCommand("RoamerGUI_OpenRecentFile_0");
                Assert.Equal(file, entry.Text);
                Assert.Equal("RoamerGUI_OpenRecentFile", entry.CIPCommandId);
                Assert.True(CommandManager.OnExecuteCommand("RoamerGUI_OpenRecentFile_0"));
            }
            finally
            {
                MRUList.Instance.Remove(file);
                File.Delete(file);
            }
        }
    }
}
