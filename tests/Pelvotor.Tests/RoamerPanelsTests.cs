using System;
using System.IO;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Gui.Roamer.AutoRecover;
using Xunit;

namespace Pelvotor.Tests
{
    public class RoamerPanelsTests
    {
        // Runs the test with the main window up (the auto-recover control asks it whether a dialog
        // is up) and an edited document of one model (no file of its own yet), in a folder of its own.
        private static void WithEditedDocument(Action<string, AutoRecoverControlImpl> test)
        {
            string dir = Path.Combine(Path.GetTempPath(), "pelvotor-autorecover-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", dir);
            string model = Path.Combine(dir, "house.nwd");
            File.WriteAllText(model, "house model");
            // The program's main document (the window's document control makes it so on first use).
            Document document = Autodesk.Pelvotor.Gui.Common.NWDocument.DocumentControl.Document;
            MainWindow window = null;
            AutoRecoverControlImpl control = null;
            try
            {
                Assert.True(document.TryAppendFiles(new[] { model }));
                MainWindow.StartUp();
                window = new MainWindow();
                window.Show();
                control = new AutoRecoverControlImpl(document.State, window);
                test(Path.Combine(dir, "AutoSave"), control);
            }
            finally
            {
                control?.Dispose();
                window?.Close();
                document.Clear();
                Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", null);
                Directory.Delete(dir, true);
            }
        }

        // When its timer runs, the control backs the edited document up in the auto-save folder,
        // under the document's suggested name.
        [Fact]
        public void AutoRecoverBacksUpTheEditedDocumentOnItsTimer()
        {
            WithEditedDocument((folder, control) =>
            {
                control.OnTimer();
                string backup = Path.Combine(folder, "house.Autosave0.nwf");
                Assert.True(File.Exists(backup));
                Assert.Equal("house model", File.ReadAllText(backup));
            });
        }

        // The engine's autosave requests reach the control: while the engine holds autosave off, a
        // request saves nothing; once it lets go, a request saves.
        [Fact]
        public void AutoRecoverSavesOnTheEnginesRequestUnlessHeldOff()
        {
            WithEditedDocument((folder, control) =>
            {
                PelvoTor.clr.LcOpAutosaveControlInterface.TryBeginDisableAutosave();
                PelvoTor.clr.LcOpAutosaveControlInterface.TryRequestAutosave();
                Assert.False(File.Exists(Path.Combine(folder, "house.Autosave0.nwf")));
                PelvoTor.clr.LcOpAutosaveControlInterface.TryEndDisableAutosave();
                PelvoTor.clr.LcOpAutosaveControlInterface.TryRequestAutosave();
                Assert.True(File.Exists(Path.Combine(folder, "house.Autosave0.nwf")));
            });
        }

        // On OK, the background dialog writes the colour chosen in it to the document's background
        // (a horizon background: its first button is the sky colour).
        [Fact]
        public void BackgroundSettingsDialogWritesTheChosenColourToTheDocument()
        {
            Document document = Autodesk.Pelvotor.Gui.Common.NWDocument.DocumentControl.Document;
            var before = Autodesk.Pelvotor.Api.Interop.LcOpBackgroundElement.Get(document.State).GetSettings();
            before.SetStyle(Autodesk.Pelvotor.Api.Interop.LcOpBackgroundBackgroundStyle.lcOpBackground_CylindricalHorizonStyle);
            MainWindow window = null;
            BackgroundSettingsDlg dialog = null;
            try
            {
                MainWindow.StartUp();
                window = new MainWindow();
                window.Show();
                // The dialog font, as the start sets it.
                Autodesk.Pelvotor.Gui.DisplaySettings.Initialise();
                dialog = new BackgroundSettingsDlg(window, document.State);
                dialog.Show();
                var colour = (Autodesk.Pelvotor.Gui.Logic.LogColorButton)typeof(BackgroundSettingsDlg)
                    .GetField("m_color1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dialog);
                colour.SelectedColor = System.Drawing.Color.FromArgb(255, 0, 0);
                dialog.ButtonSet.DialogAccept.EventReceiver(dialog, new Autodesk.Pelvotor.Gui.Events.ClickArgs());

                var after = Autodesk.Pelvotor.Api.Interop.LcOpBackgroundElement.Get(document.State).GetSettings();
                Autodesk.Pelvotor.Api.Color sky = after.GetColor(Autodesk.Pelvotor.Api.Interop.LcOpBackgroundColorIndex.lcOpBackground_CylHorizonTopColor);
                Assert.Equal(new[] { 1.0, 0.0, 0.0 }, new[] { sky.R, sky.G, sky.B });
            }
            finally
            {
                dialog?.Close();
                window?.Close();
            }
        }
    }
}
