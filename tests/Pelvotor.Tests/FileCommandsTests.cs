using System;
using System.IO;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Roamer.Interop;
using Autodesk.Pelvotor.Roamer.UI;
using Xunit;
using FileOptions = Autodesk.Pelvotor.Roamer.Interop.FileOptions;

// 021's File commands (FileCommands) and the 010 screens they open: file options, publish, resolve
// reference. The screens are WPF: the tests drive their view models.

namespace Pelvotor.Tests
{
    public class FileCommandsTests
    {
        // The file options dialog (File commands' Edit Lighting) writes what the user changes into the
        // document's file options as it is changed; the next dialog reads it back.
        [Fact]
        public void FileOptionsDialogChangesTheDocumentsFileOptions()
        {
            Document document = Application.MainDocument;
            try
            {
                var vm = new FileOptionsDialogVM(FileOptions.Create(document));
                vm.PerformanceVM.FrameRate = 12;
                vm.PerformanceVM.NearClippingMode = vm.PerformanceVM.ClippingModes.Single(m => m.Value == ClippingMode.kLcClipAllFixed);
                vm.PerformanceVM.NearClippingDistance.Value = 0.5;
                vm.LightingVM.HeadlightAmbientPercent = 40;
                vm.OrientationVM.NorthAngle.Value = Math.PI / 2;
                vm.UiUnloaded();
            }
            finally
            {
                FileOptions.Delete();
            }

            try
            {
                var next = new FileOptionsDialogVM(FileOptions.Create(document));
                Assert.Equal(12, next.PerformanceVM.FrameRate);
                Assert.Equal(ClippingMode.kLcClipAllFixed, next.PerformanceVM.NearClippingMode.Value);
                Assert.Equal(0.5, next.PerformanceVM.NearClippingDistance.Value);
                Assert.Equal(40, next.LightingVM.HeadlightAmbientPercent, 6);
                Assert.Equal(Math.PI / 2, next.OrientationVM.NorthAngle.Value, 6);
            }
            finally
            {
                FileOptions.Delete();
            }
        }

        // A black global ambient has no hue to scale: the lighting tab's slider makes it the grey of the
        // chosen intensity, which the next dialog shows on its slider again.
        [Fact]
        public void FileOptionsAmbientSliderTurnsABlackAmbientIntoTheChosenGrey()
        {
            Document document = Application.MainDocument;
            try
            {
                var vm = new FileOptionsDialogVM(FileOptions.Create(document));
                Assert.Equal(0, vm.LightingVM.GlobalAmbientSlider);
                vm.LightingVM.GlobalAmbientSlider = 400;
                vm.UiUnloaded();
            }
            finally
            {
                FileOptions.Delete();
            }

            FileOptions options = FileOptions.Create(document);
            try
            {
                Assert.Equal(0.4, options.GetGlobalAmbient().Item1, 6);
                Assert.Equal(400, new FileOptionsDialogVM(options).LightingVM.GlobalAmbientSlider, 6);
            }
            finally
            {
                options.SetGlobalAmbient(new Color(0, 0, 0));
                FileOptions.Delete();
            }
        }

        // Publishing (behind the nw_publish licence check, refused here: the test starts at the publish
        // dialog's view model): what the user enters becomes the file's publish properties, the expiry
        // as the day after the last valid day; the dialog's settings are there for the next publish.
        [Fact]
        public void PublishDialogGivesThePublishPropertiesAndRemembersItsSettings()
        {
            var vm = new PublishDialogVM(PublishDialogMode.Publish, null, LcOpDBExtensions.GetFileVersions());
            vm.Load();
            bool resave = !vm.PublishSettings.MayBeResaved;
            vm.Title = "Tower";
            vm.Expires = true;
            vm.ExpiresAt = new DateTime(2030, 1, 9);
            vm.Password = "secret";
            vm.PublishSettings.MayBeResaved = resave;
            vm.Save();

            PublishProperties properties = vm.PublishProperties();
            Assert.Equal("Tower", properties.Title);
            Assert.Equal(new DateTime(2030, 1, 10), properties.ExpiryDate);
            Assert.Equal("secret", properties.Password);
            Assert.Equal(resave, properties.AllowResave);

            var next = new PublishDialogVM(PublishDialogMode.Publish, null, LcOpDBExtensions.GetFileVersions());
            next.Load();
            Assert.Equal(resave, next.PublishSettings.MayBeResaved);
        }

        // The engine asks the GUI (RoamerGuiImpl) where a missing reference is; the resolve dialog's
        // answer (its view model: the file chosen for a relative reference) goes back, and the chosen
        // folder and the base folder it implies join the resolver's search path.
        [Fact]
        public void ResolvingAReferenceAddsItsFoldersToTheSearchPath()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pelvotor-xref-" + Guid.NewGuid().ToString("N"));
            string chosen = Path.Combine(dir, "sub", "part.dwg");
            Directory.CreateDirectory(Path.GetDirectoryName(chosen));
            File.WriteAllText(chosen, "");
            var resolver = new FileReferenceResolver();
            resolver.SetSearchPath("first");
            var state = new ResolveXrefDialogState();
            EventHandler<FileInteractiveResolvingEventArgs> dialog = (sender, e) =>
            {
                var vm = new ResolveXrefDialogVM(state, e);
                vm.ResolvedFileName = chosen;
                Assert.True(vm.ResolvedIsValid);
                vm.OnOK();
                e.ResolvedFileReference = vm.ResolvedFileName;
                e.Response = FileResolutionResponse.Ok;
                e.Handled = true;
            };
            Application.FileInteractiveResolving += dialog;
            try
            {
                string resolved;
                Assert.Equal(FileResolutionResponse.Ok, new RoamerGuiImpl().ResolveInteractive(resolver, Path.Combine("sub", "part.dwg"), out resolved));
                Assert.Equal(chosen, resolved);
                Assert.Equal(string.Join(";", "first", Path.Combine(dir, "sub"), dir), resolver.GetSearchPath());
            }
            finally
            {
                Application.FileInteractiveResolving -= dialog;
                Directory.Delete(dir, true);
            }
        }

        // The File menu's Exit reaches FileCommands through the main window's command system and closes
        // the window.
        [Fact]
        public void ExitCommandReachesFileCommandsAndClosesTheMainWindow()
        {
            const string id = "RoamerGUI_APP_EXIT";
            WithMainWindow((window, dir) =>
            {
                Assert.Equal("FileCommands", ((BaseCommand)CommandManager.FindCommand(id)).ExecuteHandler.Target.GetType().Name);
                Assert.True(CommandManager.OnExecuteCommand(id));
                Assert.True(window.IsDisposed);
            });
        }

        // File Open and Save As (their file dialogs answered as a user would) and Close run through the
        // main window's command system to the bridge: the file opens, is written under the new name, the
        // document closes empty, and both files are in the recent files.
        [Fact]
        public void OpenSaveAsAndCloseRunThroughTheMainWindowsCommands()
        {
            Document document = Application.MainDocument;
            WithMainWindow((window, dir) =>
            {
                // The files stand in the temp folder itself: the dialogs start in the last folder they showed.
                string file = dir + ".nwd", saved = dir + "-2.nwd";
                File.WriteAllText(file, "tower");
                try
                {
                    using (AnswerFileDialog(file))
                        Assert.True(CommandManager.OnExecuteCommand("RoamerGUI_FILE_OPEN"));
                    Assert.Equal(file, document.FileName);
                    using (AnswerFileDialog(saved))
                        Assert.True(CommandManager.OnExecuteCommand("RoamerGUI_FILE_SAVE_AS"));
                    Assert.Equal("tower", File.ReadAllText(saved));
                    Assert.True(CommandManager.OnExecuteCommand("RoamerGUI_FILE_CLOSE"));
                    Assert.True(document.IsClear);
                    Assert.Contains(MRUList.Instance.Items, i => i.LogicalPath == file);
                    Assert.Contains(MRUList.Instance.Items, i => i.LogicalPath == saved);
                }
                finally
                {
                    document.Clear();
                    MRUList.Instance.Remove(file);
                    MRUList.Instance.Remove(saved);
                    File.Delete(file);
                    File.Delete(saved);
                }
            });
        }

        // Runs the test with the main window up, its user data in a folder of its own (the test may
        // close the window).
        internal static void WithMainWindow(Action<MainWindow, string> test)
        {
            string dir = Path.Combine(Path.GetTempPath(), "pelvotor-window-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", dir);
            MainWindow window = null;
            try
            {
                MainWindow.StartUp();
                window = new MainWindow();
                window.Show();
                test(window, dir);
            }
            finally
            {
                if (window != null && !window.IsDisposed)
                    window.Close();
                Environment.SetEnvironmentVariable("PELVOTOR_USER_DATA_DIR", null);
                Directory.Delete(dir, true);
            }
        }

        // Answers the next file dialog (Mono's WinForms dialog) as a user would: types the name, and a
        // moment later presses its Open/Save button.
        internal static System.Windows.Forms.Timer AnswerFileDialog(string name)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 300 };
            System.Windows.Forms.ComboBox typed = null;
            timer.Tick += (sender, e) =>
            {
                var dialog = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>()
                    .LastOrDefault(f => f.Modal && f.AcceptButton != null);
                if (dialog == null)
                    return;
                if (typed == null || typed.FindForm() != dialog)
                {
                    typed = dialog.Controls.OfType<System.Windows.Forms.ComboBox>().First(c => c.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDown);
                    typed.Text = name;
                    return;
                }
                timer.Stop();
                dialog.AcceptButton.PerformClick();
            };
            timer.Start();
            return timer;
        }
    }
}
