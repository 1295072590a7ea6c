using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Physical;
using Xunit;

namespace Pelvotor.Tests
{
    /// <summary>
    /// The GUI framework (019): logical controls made physical by the control factory and laid out
    /// from a layout XML, the command system read from a command XML, and the message box. WinForms,
    /// under Xvfb.
    /// </summary>
    public class GuiFrameworkTests
    {
        // A dialog whose contents are Log* controls: ControlInit registers the physical controls, the
        // contents' layout file places them in a grid, and a logical change reaches the physical one.
        // The file may leave out a nested component's ComponentRef.
        // (No button row: Mono's WinForms lacks Control.LogicalToDeviceUnits, which PhysButton calls.)
        [Fact]
        public void LogDialogLaysOutFactoryMadeControlsFromItsLayoutXml()
        {
            ControlInit.Init();
            var contents = new LogContainer { Name = "gftContents" };
            var caption = new LogLabel { Name = "gftCaption", Text = "Run" };
            var option = new LogCheckBox { Name = "gftOption", Text = "Option" };
            var inner = new LogContainer { Name = "gftInner" };
            inner.AddControl(new LogLabel { Text = "Inner" });
            contents.AddControl(caption);
            contents.AddControl(option);
            contents.AddControl(inner);
            string grid = ControlLayoutType.GridPanel.ToString();
            contents.LayoutFile = WriteTemp(".xml",
                "<ComponentList><GUIComponent NameID='gftContents'><" + grid + "><Controls>" +
                "<Label NameID='gftCaption'><CellProperties><StartX>1</StartX><StartY>0</StartY></CellProperties></Label>" +
                "<CheckBox NameID='gftOption'><CellProperties><StartX>0</StartX><StartY>1</StartY></CellProperties></CheckBox>" +
                "</Controls></" + grid + "><ControlRef NameID='gftInner'/></GUIComponent></ComponentList>");

            var dialog = new LogDialog(contents, DialogButtons.None, "Framework test");
            dialog.Show();
            try
            {
                Control form = ((PhysControl)dialog.PhysicalControl).BaseCtrl;
                Control captionLabel = Descendants(form).Single(c => c is Label && c.Text == "Run");
                Control optionBox = Descendants(form).Single(c => c is CheckBox && c.Text == "Option");
                var table = (TableLayoutPanel)captionLabel.Parent;
                Assert.Same(table, optionBox.Parent);
                Assert.Equal(new TableLayoutPanelCellPosition(1, 0), table.GetCellPosition(captionLabel));
                Assert.Equal(new TableLayoutPanelCellPosition(0, 1), table.GetCellPosition(optionBox));
                Assert.Single(Descendants(form), c => c is Label && c.Text == "Inner");

                caption.Text = "Go";
                Assert.Equal("Go", captionLabel.Text);
            }
            finally
            {
                dialog.Close();
            }
        }

        // Range controls in a dialog take the step of their logical control and keep it in step
        // when the logical range changes; a vertical slider stands on end; a labelled slider of
        // angles in radians shows its range in degrees.
        [Fact]
        public void RangeControlsFollowTheirLogicalStepRangeAndOrientation()
        {
            ControlInit.Init();
            var contents = new LogContainer { Name = "gftRanges" };
            var spin = new LogNumericSpin();
            spin.SetRange(0, 10, 0.5, 1);
            var slider = new LogSlider();
            slider.SetRange(0, 10, 0.1, 1);
            var upright = new LogSlider { Orientation = NWOrientation.Vertical };
            IFlowLayout row = contents.Layout.AddFlowPanel(LayoutDirection.LeftToRight, false);
            foreach (LogControl control in new LogControl[] { spin, slider, upright })
            {
                contents.AddControl(control);
                row.AddControl(control);
            }
            var angle = new Autodesk.Pelvotor.Gui.Common.LogLabeledSlider { Mode = UnitType.Angular, AngularWorkingUnit = PelvoTor.clr.LcOaUnit.Angular.eRADIANS };
            angle.SetRange(0, Math.PI, 0.1, 2);
            contents.AddControl(angle);
            row.AddControl(angle);

            var dialog = new LogDialog(contents, DialogButtons.None, "Framework test");
            dialog.Show();
            try
            {
                Assert.Equal(0.5m, ((NumericUpDown)((PhysControl)spin.PhysicalControl).BaseCtrl).Increment);

                // The track has 100000 positions across the range: a step of 0.1 in 0..10 is 1000.
                var track = (TrackBar)((PhysControl)slider.PhysicalControl).BaseCtrl;
                Assert.Equal(1000, track.SmallChange);
                Assert.Equal(1000, track.LargeChange);
                slider.Maximum = 100;
                Assert.Equal(100, track.SmallChange);

                Control uprightTrack = ((PhysControl)upright.PhysicalControl).BaseCtrl;
                Assert.True(uprightTrack.Height > uprightTrack.Width, uprightTrack.Size.ToString());

                Assert.Contains(Descendants(((PhysControl)dialog.PhysicalControl).BaseCtrl), c => c is Label && c.Text == "180");
            }
            finally
            {
                dialog.Close();
            }
        }

        // A dialog with no button row has neither an accept nor a cancel button; clearing the accept
        // button then leaves both unset.
        [Fact]
        public void DialogWithoutButtonsTakesNoAcceptButton()
        {
            var dialog = new LogDialog(new LogContainer(), DialogButtons.None, "Framework test");

            dialog.AcceptButton = null;

            Assert.Null(dialog.AcceptButton);
            Assert.Null(dialog.CancelButton);
        }

        // Items taken out of a list leave its selection: after removing the selected range or clearing
        // the list nothing is selected, and the input reads as null.
        [Fact]
        public void ListSelectionForgetsRemovedItems()
        {
            var list = new LogCombo(false);
            Assert.Null(list.InputData);
            list.InsertRange(new System.Collections.Generic.List<string> { "a", "b", "c" }, -1);

            list.SetSelected("b", true);
            list.RemoveRange(1, 1);
            Assert.False(list.HasSelection);
            Assert.Null(list.SelectedItem);
            Assert.Null(list.InputData);

            list.SetSelected("c", true);
            list.Clear();
            Assert.False(list.HasSelection);
            Assert.Null(list.SelectedItem);
        }

        // In a list box's extended selection one mouse gesture changes several items at once: a drag
        // across three selects all three, and a plain click on a fourth leaves only it selected.
        [Fact]
        public void ListBoxReportsEveryItemOneGestureSelectsOrDeselects()
        {
            ControlInit.Init();
            var list = new LogListBox(false);
            list.InsertRange(new System.Collections.Generic.List<string> { "a", "b", "c", "d" }, -1);
            var dialog = new LogDialog(list, DialogButtons.None, "Framework test");
            dialog.Show();
            try
            {
                var box = (ListBox)((PhysControl)list.PhysicalControl).BaseCtrl;
                Mouse(box, "OnMouseDown", 0, MouseButtons.Left);
                Mouse(box, "OnMouseMove", 2, MouseButtons.Left);
                Mouse(box, "OnMouseUp", 2, MouseButtons.Left);
                Assert.Equal(new[] { "a", "b", "c" }, list.SelectedItems.Select(i => i.Text).OrderBy(t => t).ToArray());

                Mouse(box, "OnMouseDown", 3, MouseButtons.Left);
                Mouse(box, "OnMouseUp", 3, MouseButtons.Left);
                Assert.Equal(new[] { "d" }, list.SelectedItems.Select(i => i.Text).ToArray());
            }
            finally
            {
                dialog.Close();
            }
        }

        // A shown container laid out again (as a control showing its error does) still passes each
        // change of a child once: items put into its list box after that appear once.
        [Fact]
        public void ContainerLaidOutAgainPassesEachChildChangeOnce()
        {
            ControlInit.Init();
            var contents = new LogContainer { Name = "gftRelayout" };
            var list = new LogListBox(false);
            contents.AddControl(list);
            var dialog = new LogDialog(contents, DialogButtons.None, "Framework test");
            dialog.Show();
            try
            {
                contents.RefreshLayout(true);

                list.InsertRange(new System.Collections.Generic.List<string> { "a", "b" }, -1);

                var box = (ListBox)((PhysControl)list.PhysicalControl).BaseCtrl;
                Assert.Equal(new[] { "a", "b" }, box.Items.Cast<object>().Select(i => i.ToString()).ToArray());
            }
            finally
            {
                dialog.Close();
            }
        }

        // A shown container that is disposed disposes what it laid out: the panel it made for its
        // controls and a WinForms control it was given.
        [Fact]
        public void DisposedContainerDisposesThePanelsAndControlsItLaidOut()
        {
            ControlInit.Init();
            var contents = new LogContainer { Name = "gftDisposed" };
            var caption = new LogLabel { Text = "Run" };
            var native = new Label { Text = "Native" };
            contents.AddControl(caption);
            contents.AddControl(native);
            var dialog = new LogDialog(contents, DialogButtons.None, "Framework test");
            dialog.Show();
            Control panel = ((PhysControl)caption.PhysicalControl).BaseCtrl.Parent;
            dialog.Close();

            contents.Dispose();

            Assert.True(panel.IsDisposed);
            Assert.True(native.IsDisposed);
        }

        // Removing a tab takes it off the shown tab control, and the removed page is no longer the
        // active one.
        [Fact]
        public void RemovedTabPageLeavesTheShownTabs()
        {
            ControlInit.Init();
            var tabs = new LogTabControl();
            tabs.InsertPage("One", new LogLabel { Text = "1" }, -1);
            NWTabPage second = tabs.InsertPage("Two", new LogLabel { Text = "2" }, -1);
            var dialog = new LogDialog(tabs, DialogButtons.None, "Framework test");
            dialog.Show();
            try
            {
                TabControl tabControl = Descendants(((PhysControl)dialog.PhysicalControl).BaseCtrl).OfType<TabControl>().Single();
                tabs.ActivePage = second;

                tabs.RemovePage(second);

                Assert.Equal(new[] { "One" }, tabControl.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray());
                Assert.NotSame(second, tabs.ActivePage);
            }
            finally
            {
                dialog.Close();
            }
        }

        // A command XML gives the commands and popup menus; a handler bound by id runs when the
        // command is run by id, after its can-execute handler lets it.
        [Fact]
        public void CommandXmlGivesCommandsWhoseBoundHandlersRun()
        {
            string file = WriteTemp(".xml",
                "<CommandDefinition>" +
                "<Category ID='GftCategory'><Command ID='GftRun'><Toggle>true</Toggle></Command><Command ID='GftStop'/></Category>" +
                "<PopupMenu ID='GftMenu'><CommandList><CommandRef CommandID='GftStop'/><CommandRef CommandID='GftRun'/></CommandList></PopupMenu>" +
                "</CommandDefinition>");

            CommandManager.AddCommands(CommandDocument.LoadFile(file).GetCommandStructureDefinition());

            var run = (ToggleCommand)CommandManager.FindCommand("GftRun");
            Assert.True(run.Toggles);
            Assert.Equal(new[] { "GftStop", "GftRun" },
                CommandManager.FindMenu("GftMenu").Commands.Select(c => c.CommandId).ToArray());

            int runs = 0;
            bool enabled = false;
            CommandManager.AddCommandHandlers("GftRun",
                new CommandExecuteHandler(cmd => runs++),
                new CommandCanExecuteHandler(cmd => cmd.Enabled = enabled));
            Assert.False(CommandManager.OnExecuteCommand("GftRun"));
            enabled = true;
            Assert.True(CommandManager.OnExecuteCommand("GftRun"));
            Assert.Equal(1, runs);
        }

        // A combo command whose item list is cleared and filled again runs its handler when the user
        // picks the item at the index that was current before.
        [Fact]
        public void ComboCommandRunsAPickAfterItsItemsAreRefilled()
        {
            string file = WriteTemp(".xml",
                "<CommandDefinition><Category ID='GftComboCategory'><ComboCommand ID='GftCombo'/></Category></CommandDefinition>");
            CommandManager.AddCommands(CommandDocument.LoadFile(file).GetCommandStructureDefinition());
            var combo = (ComboCommand)CommandManager.FindCommand("GftCombo");
            var picks = new System.Collections.Generic.List<int>();
            CommandManager.AddCommandHandlers("GftCombo",
                new ComboCommandExecuteHandler((cmd, e) => { picks.Add(e.NewValue); cmd.CurrentItem = e.NewValue; }),
                null);
            combo.AddItem("Front");
            combo.AddItem("Back");
            combo.Execute(null, 1, Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext.UserInterface);

            combo.Clear();
            int index, configId;
            combo.CanExecute(null, out index, out configId);
            Assert.Equal(-1, index);
            combo.AddItem("Left");
            combo.AddItem("Right");
            combo.Execute(null, 1, Autodesk.Pelvotor.Api.Interop.LcUCIPExecutionContext.UserInterface);
            Assert.Equal(new[] { 1, 1 }, picks.ToArray());
        }

        // A PreMessageBox listener may stop a message box from opening (batch use): the box built
        // for the message does not show, ShowModal returns, and PostMessageBox still follows.
        [Fact]
        public void MessageBoxCancelledByPreMessageBoxReturnsWithoutShowing()
        {
            object opening = null;
            int posts = 0;
            CancelEventHandler pre = (s, e) => { opening = s; e.Cancel = true; };
            EventHandler post = (s, e) => posts++;
            NWMessageBox.PreMessageBox += pre;
            NWMessageBox.PostMessageBox += post;
            try
            {
                NWMessageBox.Initialise();
                NWDialogResult result = NWMessageBox.Show("Saved", "Framework test", DialogButtons.OKCancel,
                    NWMessageBox.Icon.Warning, "Details", "More text");

                Assert.NotEqual(NWDialogResult.OK, result);
                var dialog = Assert.IsAssignableFrom<LogDialog>(opening);
                Assert.Equal("Framework test", dialog.Title);
                Assert.Null(dialog.PhysicalControl);
                Assert.Equal(1, posts);
            }
            finally
            {
                NWMessageBox.PreMessageBox -= pre;
                NWMessageBox.PostMessageBox -= post;
            }
        }

        private static string WriteTemp(string extension, string text)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
            File.WriteAllText(path, text);
            return path;
        }

        // The user's mouse on a list item: the control's own handler raises the event.
        private static void Mouse(ListBox box, string handler, int item, MouseButtons button)
        {
            System.Drawing.Rectangle r = box.GetItemRectangle(item);
            typeof(Control).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(box, new object[] { new MouseEventArgs(button, 1, r.X + 2, r.Y + 2, 0) });
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                    yield return grandChild;
            }
        }
    }
}
