using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Pelvotor.VaultPlugin;
using Autodesk.Pelvotor.VaultPlugin.Application;
using Autodesk.Pelvotor.VaultPlugin.Framework;
using Autodesk.Pelvotor.VaultPlugin.VM;
using Connectivity.Common;
using Connectivity.Common.Vault;
using Xunit;

namespace Pelvotor.Tests
{
    /// <summary>
    /// The Vault plug-in (014) behind its licence check: its command handler plug-in is called directly, over
    /// a vault held in a temporary folder (the vault replacement's Server setting) with its own working folder.
    /// </summary>
    public class VaultTests : IDisposable
    {
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "vault-tests-" + Guid.NewGuid().ToString("N"));
        private readonly VaultCommandHandlerPlugin m_commands = new VaultCommandHandlerPlugin();

        private string Server { get { return Path.Combine(m_root, "server"); } }

        private string WorkingFolder { get { return Path.Combine(m_root, "work"); } }

        private string LocalDesign { get { return Path.Combine(WorkingFolder, "Designs", "site.nwd"); } }

        public VaultTests()
        {
            Directory.CreateDirectory(Path.Combine(Server, "Designs"));
            File.WriteAllText(Path.Combine(Server, "Designs", "site.nwd"), "version 1");
            var connections = CommonApp.Instance.Services.Get<VaultConnectionManager>();
            connections.LogOut();
            connections.Server = Server;
            connections.WorkingFolder = WorkingFolder;
        }

        public void Dispose()
        {
            CommonApp.Instance.Services.Get<VaultConnectionManager>().LogOut();
            foreach (string file in Directory.GetFiles(m_root, "*", SearchOption.AllDirectories))
                File.SetAttributes(file, FileAttributes.Normal);
            Directory.Delete(m_root, true);
        }

        /// <summary>
        /// Logs in, gets $/Designs/site.nwd into the working folder and opens it. Vault_Open's own handler first
        /// reads the keyboard through WPF (Keyboard.Modifiers), which Mono lacks; so the file is got as the Vault
        /// browser's refresh of the selected document gets it (the same download workflow), then opened as
        /// Vault_Open opens what it downloaded.
        /// </summary>
        private void LogInAndOpen()
        {
            Assert.Equal(1, m_commands.ExecuteCommand("Vault_LogIn"));
            VaultPluginApplication vault = VaultPluginApplication.Instance;
            vault.FrameworkContext.CurrentSelection = vault.FrameworkContext.GetDocument(LocalDesign, true);
            Assert.True(vault.ExecuteCommand("Vault_Refresh", CommandSource.SelectedDocument));
            Assert.True(Autodesk.Pelvotor.Api.Application.MainDocument.TryOpenFile(LocalDesign));
        }

        [Fact]
        public void OpenDownloadsToTheWorkingFolderReadOnly()
        {
            LogInAndOpen();

            Assert.Equal("version 1", File.ReadAllText(LocalDesign));
            Assert.True(new FileInfo(LocalDesign).IsReadOnly);
            Assert.True(VaultPluginApplication.Instance.FrameworkContext.CurrentSelection.IsVaulted);
        }

        [Fact]
        public void CheckOutMakesTheFileWritableAndCheckInStoresTheNextVersion()
        {
            LogInAndOpen();

            Assert.Equal(1, m_commands.ExecuteCommand("Vault_CheckOut"));
            VaultDocument document = VaultPluginApplication.Instance.FrameworkContext.ActiveVaultDocument;
            Assert.False(new FileInfo(LocalDesign).IsReadOnly);
            Assert.True(document.File.IsFileCheckedOutToCurrentUser);

            File.WriteAllText(LocalDesign, "version 2");
            Assert.Equal(1, m_commands.ExecuteCommand("Vault_CheckIn"));

            Assert.True(new FileInfo(LocalDesign).IsReadOnly);
            Assert.False(document.File.CheckedOut);
            Assert.Equal(2, document.File.VaultFileInfo.LatestVersion.VersionNumber);
            Assert.Equal("version 2", File.ReadAllText(Path.Combine(Server, "Designs", "site.nwd")));
        }

        // The browser's check-in acts on the node the user selected (here an appended model), not on the
        // active document, as its enabled state does.
        [Fact]
        public void BrowserChecksInTheSelectedFile()
        {
            File.WriteAllText(Path.Combine(Server, "Designs", "part.nwc"), "part 1");
            string localPart = Path.Combine(WorkingFolder, "Designs", "part.nwc");
            var browser = new VaultBrowserVM();
            browser.EnableUpdatingFilesView = true;
            try
            {
                LogInAndOpen();
                VaultPluginApplication vault = VaultPluginApplication.Instance;
                vault.FrameworkContext.CurrentSelection = vault.FrameworkContext.GetDocument(localPart, true);
                Assert.True(vault.ExecuteCommand("Vault_Refresh", CommandSource.SelectedDocument));
                Assert.True(Autodesk.Pelvotor.Api.Application.MainDocument.TryAppendFiles(new[] { localPart }));
                Assert.Equal(1, m_commands.ExecuteCommand("Vault_CheckOut"));

                var partNode = (VaultBrowserTreeItemVM)browser.RootFiles.Single().Children.Single();
                partNode.IsSelected = true;
                browser.CheckOutCommand.Execute(null);
                File.WriteAllText(localPart, "part 2");
                Assert.True(browser.CheckInCommand.CanExecute(null));
                browser.CheckInCommand.Execute(null);

                Assert.Equal("part 2", File.ReadAllText(Path.Combine(Server, "Designs", "part.nwc")));
                Assert.False(partNode.Document.File.CheckedOut);
                Assert.True(vault.FrameworkContext.ActiveVaultDocument.File.IsFileCheckedOutToCurrentUser);
            }
            finally
            {
                browser.EnableUpdatingFilesView = false;
            }
        }

        // One vaulted file named by two spellings of its path (as a short or a relative path names it) is one
        // document to a lookup; the lookup points the stored one at the other's file, yet each keeps its own
        // file record, with the name it was opened under.
        [Fact]
        public void DocumentsOfOneVaultFileFoundEqualKeepTheirOwnFileRecords()
        {
            File.WriteAllText(Path.Combine(Server, "plan.nwd"), "plan 1");
            Assert.Equal(1, m_commands.ExecuteCommand("Vault_LogIn"));
            FrameworkContext context = VaultPluginApplication.Instance.FrameworkContext;
            string local = Path.Combine(WorkingFolder, "plan.nwd");
            string otherSpelling = Path.Combine(WorkingFolder, "Designs", "..", "plan.nwd");
            VaultDocument opened = context.GetDocument(local, true);
            VaultDocument other = context.GetDocument(otherSpelling, true);

            Assert.True(new List<VaultDocument> { other }.Contains(opened));
            Assert.Equal(local, other.File.LocalFile);
            Assert.Equal(otherSpelling, other.File.PreLocalFile);
            Assert.NotSame(opened.File, other.File);
            Assert.NotSame(opened.Workspace, other.Workspace);
        }

        // The client's dialogs ask for help on a keyword through the UI services' help handler, which the
        // plug-in takes as it starts: the request reaches the program's help (here, with no help file, its
        // message).
        [Fact]
        public void HelpAskedInTheClientsDialogsReachesTheProgramsHelp()
        {
            Assert.True(VaultPluginApplication.Instance.IsPlugInTurnedOn);
            int messages = 0;
            System.ComponentModel.CancelEventHandler silence = (s, e) => { messages++; e.Cancel = true; };
            Autodesk.Pelvotor.Gui.NWMessageBox.PreMessageBox += silence;
            try
            {
                Autodesk.DataManagement.Addin.UI.UIServices.HelpHandler?.Invoke(null, "ID_ChangeFileState");
                Assert.Equal(1, messages);
            }
            finally
            {
                Autodesk.Pelvotor.Gui.NWMessageBox.PreMessageBox -= silence;
            }
        }

        [Fact]
        public void ResolutionMapIsWrittenAndReadBack()
        {
            Directory.CreateDirectory(WorkingFolder);
            string referring = Path.Combine(WorkingFolder, "federated.nwf");
            var map = new Dictionary<string, string> { { @"..\old\a.nwc", Path.Combine(WorkingFolder, "a.nwc") }, { "b.dwg", "c.dwg" } };

            NWFileResolution.WriteRedirectionFile(referring, map);

            Assert.Equal(map, NWFileResolution.LoadRedirectionMap(referring));
            Assert.Null(NWFileResolution.LoadRedirectionMap(Path.Combine(WorkingFolder, "other.nwf")));
        }

        [Fact]
        public void ExtensionListsTellCadAndNativeFiles()
        {
            Assert.Contains(".rvt", VaultPluginApplication.GetCadFileFormats());
            Assert.True(NWFileResolution.IsFileResolutionUnsupported(@"C:\models\tower.RVT"));
            Assert.False(NWFileResolution.IsFileResolutionUnsupported("tower.nwd"));
            Assert.True(NWFileResolution.IsPelvotorNativeFile("tower.NWC"));
            Assert.True(NWFileResolution.IsSupportedFileFormat(new[] { ".dw*" }, "plan.dwf"));

            // The native-files entry needs the nwd/nwf/nwc read licences, which stay refused: "All Files" alone is offered.
            List<FileFormats> formats = VaultUtils.AllSupportedFormats;
            Assert.Equal("All Files", formats.Last().Name);
            Assert.DoesNotContain(formats, f => f.Name == "All Pelvotor Files");
        }
    }
}
