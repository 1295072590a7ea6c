using System;
using System.IO;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Gui.Roamer.AIRLook;
using Xunit;

namespace Pelvotor.Tests
{
    /// <summary>
    /// 021's ribbon items, message center and home-screen placeholder: the parts that run without WPF
    /// (the ribbon item model and view models); the WPF views are followed through the code.
    /// </summary>
    public class RibbonAndPanelsTests
    {
        private static void AddCommands(string xml)
        {
            string file = Path.Combine(Path.GetTempPath(), "rap_" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, xml);
            CommandManager.AddCommands(CommandDocument.LoadFile(file).GetCommandStructureDefinition());
        }

        // A ribbon button runs the program command of its id when clicked; while the command cannot
        // run, the button shows disabled and a click does nothing.
        [Fact]
        public void RibbonButtonRunsItsCommandOnlyWhileTheCommandCanRun()
        {
            AddCommands("<CommandDefinition><Category ID='RapCategory'><Command ID='RapSave'/></Category></CommandDefinition>");
            int runs = 0;
            bool enabled = false;
            CommandManager.AddCommandHandlers("RapSave",
                new CommandExecuteHandler(cmd => runs++),
                new CommandCanExecuteHandler(cmd => cmd.Enabled = enabled));

            var button = new NWRibbonButton { Id = "RapSave" };
            button.Execute();
            Assert.False(button.IsEnabled);
            Assert.Equal(0, runs);

            enabled = true;
            button.Execute();
            Assert.True(button.IsEnabled);
            Assert.Equal(1, runs);
        }

        // A split button runs the child it shows; a child chosen from its list runs and becomes the
        // one shown.
        [Fact]
        public void SplitButtonRunsTheChildItShows()
        {
            AddCommands("<CommandDefinition><Category ID='RapSplit'><Command ID='RapWalk'/><Command ID='RapFly'/></Category></CommandDefinition>");
            string ran = null;
            CommandManager.AddCommandHandler("RapWalk", new CommandExecuteHandler(cmd => ran = "walk"));
            CommandManager.AddCommandHandler("RapFly", new CommandExecuteHandler(cmd => ran = "fly"));

            var walk = new NWRibbonCommandItem { Id = "RapWalk" };
            var fly = new NWRibbonCommandItem { Id = "RapFly" };
            var split = new NWRibbonSplitButton { Id = "RapNavigate", Current = walk };
            split.Items.Add(walk);
            split.Items.Add(fly);

            split.Execute(split);
            Assert.Equal("walk", ran);

            split.Execute(fly);
            Assert.Equal("fly", ran);
            Assert.Same(fly, split.Current);
        }

        // The message center lists each posted message once, counting repeats; reading a message
        // lowers its category's unseen count; clearing empties it.
        [Fact]
        public void MessageCenterGroupsRepeatsAndCountsUnseen()
        {
            var center = new MessageCenterVM();
            var warning = new UserMessageEventArgs(MessageCenterCategory.Warning, "Loader", "Missing texture", "wall.png", "tex");
            Application.PostUserMessage(warning);
            Application.PostUserMessage(new UserMessageEventArgs(MessageCenterCategory.Warning, "Loader", "Missing texture", "wall.png", "tex"));
            Application.PostUserMessage(new UserMessageEventArgs(MessageCenterCategory.Error, "Loader", "Cannot read file", "", "read"));

            var all = center.AllMessages.ToList();
            Assert.Equal(2, all.Count);
            Assert.Equal(2, all[0].DuplicateCount);
            Assert.Equal(1, center.WarningCount);
            Assert.Equal(1, center.ErrorUnseenCount);

            all[1].IsSeen = true;
            Assert.Equal(0, center.ErrorUnseenCount);

            center.ClearMessages();
            Assert.False(center.HasMessages);
        }

        // The home screen's coordination-issues tab shows a placeholder page when the add-in is
        // absent; it links the product page for the running product and the help page for its year.
        [Fact]
        public void CoordinationIssuesPlaceholderLinksTheProductAndHelpPages()
        {
            string html = new PlaceholderCoordinationIssesPlugin().GetErrorHtml(null);

            Assert.Contains("products/navsim", html);
            Assert.Contains("/NAV/" + (Application.Version.RuntimeMajor + 2003) + "/", html);
        }
    }
}
