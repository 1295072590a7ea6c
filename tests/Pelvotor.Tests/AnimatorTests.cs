using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.SavedItemsGrid;
using Xunit;

namespace Pelvotor.Tests
{
    using Autodesk.Pelvotor.Animator;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Gui.Command;
    using Application = Autodesk.Pelvotor.Api.Application;
    using Autodesk.Pelvotor.Scripter;
    using PelvoTor.core.utils.plugins;

    /// <summary>
    /// The Scripter (005) and the Animator (032). Their panes open behind licence checks
    /// (LcOpSecurity "animator", [PluginLicense]): the tests begin at the window those checks guard.
    /// </summary>
    [Collection("PELVOTOR_USER_DATA_DIR")]
    public class AnimatorTests
    {
        private const string Prefix = "pelvotor.animator.plugin.";
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        // Runs the test on a script added in a new Scripter window, then deletes the script.
        private static void WithScript(Action<ScripterWnd, LcAnScript> test)
        {
            var wnd = new ScripterWnd(null);
            FolderItem root = LcAnScriptGUI.Instance().GetRootFolder();
            int before = root.Children.Count;
            try
            {
                wnd.AddNewScript();
                test(wnd, (LcAnScript)root.Children[before]);
            }
            finally
            {
                LcAnScriptGUI.Instance().DeleteItem(true, root.Children[before]);
            }
        }

        // The first control of the Scripter window's properties pane (the selected event's or action's
        // first property).
        private static Autodesk.Pelvotor.Gui.Common.OptionsEditor.ControlHandle FirstProperty(ScripterWnd wnd)
        {
            var props = typeof(ScripterWnd).GetField("m_properties", Private).GetValue(wnd);
            var page = props.GetType().GetField("m_control_root", Private).GetValue(props);
            var layouts = (System.Collections.IList)typeof(Autodesk.Pelvotor.Gui.Common.OptionsEditor.SetControlHandle<Autodesk.Pelvotor.Gui.Logic.LogContainer>).GetField("m_child_controls", Private).GetValue(page);
            return ((Autodesk.Pelvotor.Gui.Common.OptionsEditor.ControlHandleLayout)layouts[0]).ControlHandle;
        }

        // Runs the test on an opened model with the Animator pane (the plug-in's command layout loaded),
        // then ends the plug-in and empties the document.
        private static void WithAnimatorPane(Action<AnimatorPane, EditState> test)
        {
            string model = Path.Combine(Path.GetTempPath(), "animtest_" + Guid.NewGuid().ToString("N") + ".nwd");
            File.WriteAllText(model, "");
            Autodesk.Pelvotor.OdViewDll.InitDll.DummyInit();   // the engine's start, as the main window makes it
            Assert.True(Application.MainDocument.TryOpenFile(model));
            try
            {
                string layout = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AnimatorCommands.xml");
                CommandManager.AddCommands(CommandDocument.LoadFile(layout).GetCommandStructureDefinition(Prefix));
                var pane = new AnimatorPane(Prefix);
                var state = (EditState)typeof(AnimatorPane).GetField("m_state", Private).GetValue(pane);
                state.DefineCommonPopups();   // as the pane's add menu does when it first opens
                test(pane, state);
            }
            finally
            {
                PelvoTor.clr.LcOpShadFragMaterialElement.ResetTempColor(Application.MainDocument.State, null);
                // The program's end: the plug-in's termination tears the pane down (its idle updates stop).
                ((PelvoTor.api.v0600.IEventPlugin)new Autodesk.Pelvotor.Animator.Plugin.AnimatorPlugin()).AppTerminating();
                Application.MainDocument.CurrentSelection.Clear();
                Application.MainDocument.Clear();
                File.Delete(model);
            }
        }

        // The Scripter window's commands (the ones ScripterPlugin hands it): a script added, an event
        // and an action added to it, renamed in place and deleted, in the scripter engine's tree.
        [Fact]
        public void ScriptWithAnEventAndAnActionIsAddedRenamedAndDeleted()
        {
            // The window's logical controls (its physical WinForms controls need .NET's DPI scaling,
            // which Mono lacks).
            var wnd = new ScripterWnd(null);

            FolderItem root = LcAnScriptGUI.Instance().GetRootFolder();
            int before = root.Children.Count;
            wnd.AddNewScript();
            var script = Assert.IsType<LcAnScript>(root.Children[before]);
            Assert.True(wnd.ScriptSelected);

            wnd.AddEvent_OnStart();
            wnd.AddAction_Pause();
            Assert.Equal(1, script.NumEvents());
            Assert.Equal(1, script.NumActions());
            var events = (EventsPane)typeof(ScripterWnd).GetField("m_events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wnd);
            Assert.Equal(1, events.Count);   // the events pane lists the script's event

            // Rename opens the name's edit box; committing it (as leaving the box does) renames.
            wnd.RenameItem();
            var box = (TextBox)typeof(SavedItemsGridTreeCell).GetField("s_editbox", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            box.Text = "Opening";
            SavedItemsGridTreeCell.EndEdit();
            Assert.Equal("Opening", root.Children[before].DisplayName);

            wnd.DeleteItem();
            Assert.Equal(before, root.Children.Count);
        }

        // At the start the plug-in manager loads the program's "<assembly>.plugin.dll": the
        // Scripter's factory gives its plug-in (event, command handler and command layout), the
        // Animator's its plug-in (event and command layout).
        [Fact]
        public void TheManagerLoadsTheScripterAndAnimatorFactoriesOfTheProgram()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pelvotor-plugins-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Assembly program = typeof(ScripterPlugin).Assembly;
            File.WriteAllBytes(Path.Combine(dir, program.GetName().Name + ".plugin.dll"), new byte[0]);
            ResolveEventHandler resolve = (sender, args) =>
                string.Equals(new AssemblyName(args.Name).Name, program.GetName().Name + ".plugin", StringComparison.OrdinalIgnoreCase) ? program : null;
            AppDomain.CurrentDomain.AssemblyResolve += resolve;
            Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", dir);
            Manager.Plugins.Clear();
            try
            {
                Manager.LoadPlugins(new PelvoTor.api.RoamerPluginFactory());

                var scripter = Manager.Plugins
                    .Select(p => p.PluginInterface)
                    .OfType<PelvoTor.core.utils.plugins.v0600.MultiCommandHandlerPluginAdapter>()
                    .Select(a => a.PluginInterface)
                    .OfType<ScripterPlugin>();
                Assert.Single(scripter);
                Assert.Contains(Manager.Plugins, p => p.PluginInterface is PelvoTor.core.utils.plugins.v0600.EventPluginAdapter e && e.PluginInterface is ScripterPlugin);
                Assert.Single(Manager.Plugins, p => p.PluginInterface is PelvoTor.core.utils.plugins.v0600.EventPluginAdapter e && e.PluginInterface is Autodesk.Pelvotor.Animator.Plugin.AnimatorPlugin);
                Assert.Single(Manager.Plugins, p => p.PluginInterface is PelvoTor.core.utils.plugins.v0600.CommandLayoutPluginAdapter c && c.PluginInterface is Autodesk.Pelvotor.Animator.Plugin.AnimatorPlugin);
            }
            finally
            {
                Manager.Plugins.Clear();
                Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", null);
                AppDomain.CurrentDomain.AssemblyResolve -= resolve;
                Directory.Delete(dir, true);
            }
        }

        // The Animator pane (behind the "animator_runtime" and "animator" checks) with the plug-in's
        // command layout: a scene, a camera animation in it and two key frames taken through the
        // commands; the key frame is found at its time, and none between the two.
        [Fact]
        public void SceneWithACameraAnimationAndKeyFramesIsAddedThroughTheAnimatorCommands()
        {
            WithAnimatorPane((pane, state) =>
            {
                // The engine's animator shows the animator's own (live) display, not a simulation.
                ((PelvoTor.clr.LcOpSimulationSource)PelvoTor.clr.LcOpAnimatorInterface.GetAnimatorInterface()).SetDisplay(PelvoTor.clr.LcOpSimulationSource.DisplayType.ePLAYER);
                Assert.True(CommandManager.OnExecuteCommand(Prefix + "Animator_AddScene"));
                var scene = Assert.IsType<LcAnScene>(state.Selection);
                Assert.True(CommandManager.OnExecuteCommand(Prefix + "Animator_AddCameraAnimBlank"));
                var camera = Assert.IsType<LcAnCameraAnim>(state.Selection);
                Assert.True(NativeHandle.ReferenceEquals(scene, camera.Parent));

                pane.IdleUpdate();   // the program's idle: the player takes the selected scene
                Assert.True(CommandManager.OnExecuteCommand(Prefix + "Animator_TakeKeyframe"));
                pane.IdleUpdate();
                state.Time = 2.0;
                Assert.True(CommandManager.OnExecuteCommand(Prefix + "Animator_TakeKeyframe"));

                FolderItem root = LcAnSavedAnimationsElement.Get(Application.MainDocument.State).Get();
                var anim = (LcAnCameraAnim)((GroupItem)root.Children.Last()).Children.Single();
                Assert.Equal(2, anim.Children.Count);
                Assert.Equal(2.0, state.KeyFrameAt(anim, 2.0, 0.01).GetTime());
                Assert.Null(state.KeyFrameAt(anim, 1.0, 0.01));
            });
        }

        // A saved viewpoint animation, in a model whose animations root holds no scene: in the
        // animation picker the views root is the only top node, and the animation's path starts there.
        [Fact]
        public void ViewpointAnimationsPathInThePickerStartsAtTheViewsRoot()
        {
            WithAnimatorPane((pane, state) =>
            {
                FolderItem scenes = AnimationsTreeIterator.SavedAnimationsItem;
                while (scenes.Children.Count > 0)   // scenes left by other tests
                    LcAnSavedAnimationsElement.DeleteItem(Application.MainDocument.State, scenes, 0);
                var views = Application.MainDocument.SavedViewpoints;
                views.AddCopy(new SavedViewpointAnimation { DisplayName = "Tour" });
                SavedItem tour = views.RootItem.Children.Last();
                try
                {
                    Assert.Single(AnimationsTreeIteratorRoot.GetRootItem().GetChildren());
                    Assert.Equal(new[] { 0, views.RootItem.Children.Count - 1 }, AnimationsTreeIteratorRoot.GetSavedItemPath(tour));
                }
                finally
                {
                    views.Remove(views.RootItem, tour);
                }
            });
        }

        // The window loads the plug-ins' layouts (behind the checks: the name ScripterPlugin gives when
        // licensed) and routes their commands to the plug-in: a script added and deactivated through
        // the window's commands, with the Scripter pane made as its dock pane makes it.
        [Fact]
        public void ScripterCommandsReachTheScripterThroughTheMainWindow()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pelvotor-scripter-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, typeof(ScripterPlugin).Assembly.GetName().Name + ".plugin.dll"), new byte[0]);
            Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", dir);
            PropertyInfo loaded = typeof(ScripterDockPanePlugin).GetProperty("LoadedInstance", BindingFlags.NonPublic | BindingFlags.Static);
            FolderItem root = LcAnScriptGUI.Instance().GetRootFolder();
            int before = root.Children.Count;
            Manager.Plugins.Clear();
            Autodesk.Pelvotor.Gui.Roamer.MainWindow.StartUp();
            var window = new Autodesk.Pelvotor.Gui.Roamer.MainWindow();
            try
            {
                window.Show();
                window.AddPluginLayout("ScripterCommands.xml", "", Prefix);
                var pane = new ScripterDockPanePlugin();
                typeof(ScripterDockPanePlugin).GetField("ScripterWnd", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pane, new ScripterWnd(null));
                loaded.SetValue(null, pane);

                Assert.NotNull(CommandManager.FindMenu(Prefix + "ActionsContextMenu"));
                Assert.True(CommandManager.OnExecuteCommand(Prefix + "AddNewScript"));
                var script = Assert.IsType<LcAnScript>(root.Children[before]);
                Assert.True(CommandManager.OnExecuteCommand(Prefix + "AddEvent_OnLoad"));
                Assert.Equal(1, script.NumEvents());   // the on-load event: the script's On Start
                Assert.True(CommandManager.OnExecuteCommand(Prefix + "DeactivateScriptItem"));
                Assert.Equal(LcAnScriptGUIFolderStatus.kAnScriptGUIFiltered, LcAnScriptGUI.Instance().IsItemActive(script));
                Assert.False(CommandManager.OnExecuteCommand(Prefix + "DeactivateScriptItem"));   // disabled while inactive
            }
            finally
            {
                loaded.SetValue(null, null);
                window.Close();
                while (root.Children.Count > before)
                    LcAnScriptGUI.Instance().DeleteItem(true, root.Children[before]);
                Manager.Plugins.Clear();
                Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", null);
                Directory.Delete(dir, true);
            }
        }

        // The scripts grid's Active box: ticked with a click on an inactive script's row, it
        // activates the script.
        [Fact]
        public void ScriptTickedActiveInTheScriptsGridIsActivated()
        {
            WithScript((wnd, script) =>
            {
                wnd.DeactivateScriptItem();
                var scripts = (ScriptsPane)typeof(ScripterWnd).GetField("m_scripts", Private).GetValue(wnd);
                var grid = (ScriptsGrid)typeof(ScriptsPane).GetField("m_script_list", Private).GetValue(scripts);
                var body = (Control)typeof(Grid<SavedItem>).GetField("m_grid", Private).GetValue(grid);
                int row = (int)typeof(Grid<SavedItem>).GetField("m_selection", Private).GetValue(grid);
                int first = (int)typeof(Grid<SavedItem>).GetField("m_first_element", Private).GetValue(grid);
                var header = (ListView)typeof(Grid<SavedItem>).GetField("m_columns", Private).GetValue(grid);
                body.Size = new System.Drawing.Size(400, 220);   // the grid's body, laid out in the pane
                var click = new MouseEventArgs(MouseButtons.Left, 1, header.Columns[0].Width + 10, (row - first) * 22 + 5, 0);
                typeof(Control).GetMethod("OnMouseUp", Private).Invoke(body, new object[] { click });
                grid.IdleUpdate();

                Assert.Equal(LcAnScriptGUIFolderStatus.kAnScriptFilteredIn, LcAnScriptGUI.Instance().IsItemActive(script));
            });
        }

        // A text column added to the scripts grid draws its cells' text when the grid paints.
        [Fact]
        public void TextColumnOfTheScriptsGridIsPainted()
        {
            WithScript((wnd, script) =>
            {
                var scripts = (ScriptsPane)typeof(ScripterWnd).GetField("m_scripts", Private).GetValue(wnd);
                var grid = (ScriptsGrid)typeof(ScriptsPane).GetField("m_script_list", Private).GetValue(scripts);
                int column = grid.AddColumn("Note", Grid<SavedItem>.eColumnType.Text);
                var body = (Control)typeof(Grid<SavedItem>).GetField("m_grid", Private).GetValue(grid);
                var header = (ListView)typeof(Grid<SavedItem>).GetField("m_columns", Private).GetValue(grid);
                body.Size = new System.Drawing.Size(400, 220);
                FolderItem root = LcAnScriptGUI.Instance().GetRootFolder();
                wnd.AddNewScript();   // one row more: the grid makes its cells again, with the new column
                try
                {
                    grid.Update();
                    int first = (int)typeof(Grid<SavedItem>).GetField("m_first_element", Private).GetValue(grid);
                    grid.GetCellValue(first, column).Value = "WWWWWW";

                    var picture = new System.Drawing.Bitmap(body.Width, body.Height);
                    body.DrawToBitmap(picture, new System.Drawing.Rectangle(System.Drawing.Point.Empty, body.Size));
                    int left = Enumerable.Range(0, column).Sum(i => header.Columns[i].Width);
                    Assert.Contains(Enumerable.Range(left, 60), x => Enumerable.Range(2, 18).Any(y => picture.GetPixel(x, y).GetBrightness() < 0.3f));
                }
                finally
                {
                    LcAnScriptGUI.Instance().DeleteItem(true, root.Children[root.Children.Count - 1]);
                }
            });
        }

        // The events pane's toolbar has a button for each event the Scripter adds: its On Script button,
        // clicked, adds an On Script event to the script.
        [Fact]
        public void OnScriptEventIsAddedFromTheEventsToolbar()
        {
            WithScript((wnd, script) =>
            {
                var events = (EventsPane)typeof(ScripterWnd).GetField("m_events", Private).GetValue(wnd);
                var toolbar = (EventsToolbar)typeof(EventsPane).GetField("m_event_tools", Private).GetValue(events);
                Autodesk.Pelvotor.Gui.Logic.LogButton button = Enumerable.Range(0, toolbar.ControlCount).Select(i => toolbar[i])
                    .OfType<Autodesk.Pelvotor.Gui.Logic.LogButton>().SingleOrDefault(b => b.ToolTip == Application.Resources.GetStringSafe(ScripterPlugin.Prefix + "AddEvent_OnScript"));
                Assert.NotNull(button);

                button.EventReceiver(button, new Autodesk.Pelvotor.Gui.Events.ClickArgs());

                Assert.Equal(1, script.NumEvents());
                Assert.Equal("On Script", script.GetEvent(0).GetLocalisedName());
            });
        }

        // The properties pane of the Scripter window edits the selected event's properties: a timer's
        // interval typed into its box and committed is kept with the event.
        [Fact]
        public void TimerIntervalIsSetThroughThePropertiesPane()
        {
            WithScript((wnd, script) =>
            {
                wnd.AddEvent_OnTimer();
                var events = (EventsPane)typeof(ScripterWnd).GetField("m_events", Private).GetValue(wnd);
                events.SelectedIndex = 0;

                var interval = (Autodesk.Pelvotor.Gui.Common.OptionsEditor.FloatControl)FirstProperty(wnd);
                interval.MyControl.Text = "5";
                Assert.True(((Autodesk.Pelvotor.Gui.Common.OptionsEditor.IFocusedControl)interval).CommitSelection());

                Assert.Equal(5.0, script.GetEvent(0).GetOptions().GetFloat("interval"));
            });
        }

        // The events pane's grid (018's LogicGrid): an event moved down, to the last row, takes that
        // row in the grid as in the script (the last event's row moving up in its place), and stays
        // selected there.
        [Fact]
        public void EventMovedDownToTheLastRowStaysSelectedInTheScriptsOrder()
        {
            WithScript((wnd, script) =>
            {
                wnd.AddEvent_OnKeyPress();
                wnd.AddEvent_OnStart();
                wnd.AddEvent_OnScript();
                var events = (EventsPane)typeof(ScripterWnd).GetField("m_events", Private).GetValue(wnd);
                var grid = (EventsGrid)typeof(EventsPane).GetField("m_event_grid", Private).GetValue(events);
                string start = script.GetEvent(1).GetLocalisedName();
                object last_row = grid.Rows[2].Tag;   // the row's condition (the event's line)
                events.SelectedIndex = 1;

                wnd.MoveDownEvent();

                Assert.Equal(start, script.GetEvent(2).GetLocalisedName());
                Assert.Same(last_row, grid.Rows[1].Tag);   // the last event moved up in its place
                Assert.Equal(2, events.SelectedIndex);
            });
        }

        // A bracket picked in the events grid and then the empty item picked in its place: the
        // event's line has the bracket, then none, as the cell shows.
        [Fact]
        public void BracketPickedAndClearedInTheEventsGridIsClearedOnTheEvent()
        {
            WithScript((wnd, script) =>
            {
                wnd.AddEvent_OnStart();
                var events = (EventsPane)typeof(ScripterWnd).GetField("m_events", Private).GetValue(wnd);
                var grid = (EventsGrid)typeof(EventsPane).GetField("m_event_grid", Private).GetValue(events);
                foreach (var (name, has) in new (string, Func<PelvoTor.clr.LcOpBoolLineItem, bool>)[] {
                    ("m_openbracket_column", l => l.HasOpenBracket()), ("m_closebracket_column", l => l.HasClosedBracket()) })
                {
                    var column = (DataGridViewColumn)typeof(Autodesk.Pelvotor.Gui.Common.LogicGrid.LogicGrid<PelvoTor.clr.LcOpBoolLineItem>).GetField(name, Private).GetValue(grid);
                    var cell = (DataGridViewComboBoxCell)grid.Rows[0].Cells[column.Index];
                    cell.Value = cell.Items[0];   // the bracket, as a pick in the cell's list commits it
                    Assert.True(has(script.GetLineItem(0)));
                    cell.Value = cell.Items[1];   // the empty item
                    Assert.False(has(script.GetLineItem(0)));
                }
            });
        }

        // The properties pane's saved-item picker sets a Play Animation action's animation and a Show
        // Viewpoint action's viewpoint, listing the document's saved animations and viewpoints; the
        // script keeps the paths.
        [Fact]
        public void AnimationAndViewpointAreSetThroughThePropertiesPane()
        {
            var doc = Application.MainDocument;
            FolderItem scenes = LcAnSavedAnimationsElement.Get(doc.State).Get();
            var scene = new LcAnScene { DisplayName = "Walk" };
            Assert.True(LcAnSavedAnimationsElement.InsertItem(doc.State, scenes, scenes.Children.Count, scene));
            doc.SavedViewpoints.AddCopy(new SavedViewpoint(new Viewpoint()) { DisplayName = "Entrance" });
            SavedItem view = doc.SavedViewpoints.RootItem.Children.Last();
            try
            {
                WithScript((wnd, script) =>
                {
                    wnd.AddAction_PlayAnimation();
                    wnd.AddAction_ShowViewpoint();
                    var actions = (ActionsPane)typeof(ScripterWnd).GetField("m_actions", Private).GetValue(wnd);
                    var list = (Autodesk.Pelvotor.Gui.Logic.LogListControl)typeof(ActionsPane).GetField("m_action_list", Private).GetValue(actions);
                    foreach (var (index, name, item) in new[] { (0, "animation", scenes.Children.Last()), (1, "viewpoint", view) })
                    {
                        list.SetSelected(list.SelectedIndex, false);   // a click selects its line alone
                        actions.SelectedItemIndex = index;
                        var picker = (Autodesk.Pelvotor.Gui.Common.OptionsEditor.OpSetItemPathControl)FirstProperty(wnd);
                        // Dropped down, the picker lists the element's items; the item picked is stored.
                        typeof(Autodesk.Pelvotor.Gui.Common.SavedItemsCombo<SavedItem>).GetMethod("OnBeforeDropDown", Private).Invoke(picker.MyControl, new object[] { null, null });
                        picker.MyControl.SelectedItem = item;
                        typeof(Autodesk.Pelvotor.Gui.Common.OptionsEditor.OpSetItemPathControl).GetMethod("MyControl_SelectionChanged", Private).Invoke(picker, new object[] { picker.MyControl, EventArgs.Empty });

                        var options = (PelvoTor.clr.LcOpOptionSet)script.GetAction(index).GetOptions();
                        int at = options.FindOption(name);
                        Assert.Equal(item.DisplayName, options.GetElementItemPathInfo(at, new PelvoTor.clr.LcUInt32Vector()).Get(options.GetElementItemPath(at))?.DisplayName);
                    }
                });
            }
            finally
            {
                LcAnSavedAnimationsElement.DeleteItem(doc.State, scenes, scenes.Children.Count - 1);
                doc.SavedViewpoints.Remove(doc.SavedViewpoints.RootItem, view);
            }
        }

        // A selection animation's key frame keeps the transform and colour the edit bars put on its
        // items; the scene keeps its key frames (times, transforms, colours) and gains its loop flag
        // through an edit, which the Animator applies by copy and replace.
        [Fact]
        public void SceneKeepsItsKeyFramesThroughAnEdit()
        {
            WithAnimatorPane((pane, state) =>
            {
                Assert.True(CommandManager.OnExecuteCommand(Prefix + "Animator_AddScene"));
                var scene = (LcAnScene)state.Selection;
                Application.MainDocument.CurrentSelection.CopyFrom(new[] { new ModelItem("Door") { Geometry = new ModelGeometry() } });
                Assert.True(CommandManager.OnExecuteCommand(Prefix + "Animator_AddSelectionFromCurrentSelection"));
                state.Time = 3.0;
                pane.IdleUpdate();
                var edit = SelectedAnimState.Make(state);
                ColourEditBar.SetStateColor(edit, new Color(1, 0, 0));   // the colour bar's handler
                PelvoTor.clr.LcOpShadFragTransformElement.ApplyTempOverride(edit.Document.State, null, Transform3D.CreateTranslation(new Vector3D(1, 2, 3)));   // as the translate bar does
                Assert.True(CommandManager.OnExecuteCommand(Prefix + "Animator_TakeKeyframe"));

                state.Selection = scene;
                Assert.True(CommandManager.OnExecuteCommand(Prefix + "Animator_AnimLoop"));

                FolderItem root = LcAnSavedAnimationsElement.Get(Application.MainDocument.State).Get();
                var copy = (LcAnScene)root.Children.Last();
                Assert.True(copy.IsLooped());
                var frame = (LcAnSelectionKeyFrame)((LcAnSelectionAnim)copy.Children.Single()).Children.Single();
                Assert.Equal(3.0, frame.GetTime());
                Assert.Equal(2.0, frame.GetTranslation().Y);
                Assert.Equal(1.0, frame.GetColor().R);
            });
        }

        // The pane's down button under the scenes grid: the first of three scenes takes the second place.
        [Fact]
        public void SceneMovedDownByThePanesButtonTakesTheNextPlace()
        {
            WithAnimatorPane((pane, state) =>
            {
                FolderItem root = LcAnSavedAnimationsElement.Get(Application.MainDocument.State).Get();
                while (root.Children.Count > 0)   // scenes left by other tests
                    LcAnSavedAnimationsElement.DeleteItem(Application.MainDocument.State, root, 0);
                for (int i = 0; i < 3; i++)
                    Assert.True(CommandManager.OnExecuteCommand(Prefix + "Animator_AddScene"));
                string[] names = root.Children.Select(c => c.DisplayName).ToArray();
                state.Selection = (LcAnAnimationGroup)root.Children[0];

                var down = (Autodesk.Pelvotor.Gui.Logic.LogButton)typeof(AnimatorPane).GetField("m_grid_down", Private).GetValue(pane);
                down.EventReceiver(down, new Autodesk.Pelvotor.Gui.Events.ClickArgs());

                Assert.Equal(new[] { names[1], names[0], names[2] }, root.Children.Select(c => c.DisplayName));
            });
        }

        // A model open and no scene picked yet: the toolbar's scene combo is there to pick one.
        [Fact]
        public void SceneComboCanBeUsedBeforeASceneIsPicked()
        {
            WithAnimatorPane((pane, state) =>
            {
                // The engine's animator shows its own player in the fragment view (no saved view player).
                var animator = (PelvoTor.clr.LcOpSimulationSource)PelvoTor.clr.LcOpAnimatorInterface.GetAnimatorInterface();
                animator.SetDisplay(PelvoTor.clr.LcOpSimulationSource.DisplayType.ePLAYER | (PelvoTor.clr.LcOpSimulationSource.DisplayType)PelvoTor.clr.LcOpSimulationSource.LiveViewType.eFRAGS);
                Assert.Null(state.Selection);

                pane.IdleUpdate();

                var toolbar = typeof(AnimatorPane).GetField("m_toolbar", Private).GetValue(pane);
                var combo = (ScenesCombo)typeof(AnimatorToolbar).GetField("m_scene_combo", Private).GetValue(toolbar);
                Assert.True(combo.Enabled);
            });
        }
    }
}
