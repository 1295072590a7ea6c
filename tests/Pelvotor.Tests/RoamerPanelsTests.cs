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
            try
            {
                Assert.True(document.TryAppendFiles(new[] { model }));
                MainWindow.StartUp();
                window = new MainWindow();
                window.Show();
                // The window's own auto-recover control, which it makes as it shows.
                var control = (AutoRecoverControlImpl)typeof(MainWindow)
                    .GetField("m_auto_recover", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(window);
                test(Path.Combine(dir, "AutoSave"), control);
            }
            finally
            {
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
    }
}
