using System.Windows.Forms;
using Autodesk.Pelvotor.Gui.Interface;
using Xunit;

namespace Pelvotor.Tests
{
    public class GuiInterfaceTests
    {
        // A shortcut stored in either text form reads back as the same shortcut, shown as
        // "Ctrl+Shift+C" and handed to WinForms as Shortcut.CtrlShiftC.
        [Fact]
        public void ShortcutTextConvertsToDisplayTextAndWinFormsShortcut()
        {
            NWShortcut stored = NWShortcut.FromString("Shift+Ctrl+C");
            NWShortcut keys = NWShortcut.FromString("C, Control, Shift");

            Assert.Equal("Ctrl+Shift+C", stored.ToString());
            Assert.Equal(Shortcut.CtrlShiftC, stored.ToWinFormsShortcut());
            Assert.True(stored == keys);
        }

        // Keypad and top-row digits are one key; a combination WinForms has no name for gives
        // Shortcut.None; no text gives no shortcut.
        [Fact]
        public void ShortcutFoldsDigitsAndRefusesUnknownCombinations()
        {
            Assert.Equal(Shortcut.Ctrl5, NWShortcut.FromString("Ctrl+NumPad5").ToWinFormsShortcut());
            Assert.True(NWShortcut.FromString("Ctrl+NumPad5") == NWShortcut.FromString("D5, Control"));
            Assert.Equal(Shortcut.None, NWShortcut.FromString("Ctrl+Alt+PageDown").ToWinFormsShortcut());
            Assert.Null(NWShortcut.FromString(""));
        }

        // A shortcut in Keys enum text reaches WinForms under the Shortcut enum's own key name:
        // Delete as Del.
        [Fact]
        public void ShortcutFromKeysTextConvertsKeysWithOtherShortcutNames()
        {
            Assert.Equal(Shortcut.CtrlDel, NWShortcut.FromString("Delete, Control").ToWinFormsShortcut());
        }

        // Each network gate asks its own callback; a gate with no callback refuses.
        [Fact]
        public void NetworkGatesAskTheirOwnCallbackAndRefuseWithoutOne()
        {
            try
            {
                DarkSkyUI.Init(() => true, () => false, null, () => true);

                Assert.True(DarkSkyUI.AllowDownloads_Wait());
                Assert.False(DarkSkyUI.AllowUploads_Wait());
                Assert.False(DarkSkyUI.AllowDownloads_NoWait());
                Assert.True(DarkSkyUI.AllowUploads_NoWait());
            }
            finally
            {
                DarkSkyUI.Init(null, null, null, null);
            }
        }

        private sealed class Ref : ICommandRef
        {
            public Ref(string id, NWCommandType type) { Id = id; CommandType = type; }
            public string Id { get; }
            public string CustomText { get; set; }
            public NWCommandStyle CustomStyle { get; set; }
            public NWCommandType CommandType { get; }
        }

        // In a command bar's references, the n-th separator or placeholder is found by position,
        // counting from zero; -1 when there are fewer.
        [Fact]
        public void CommandRefsFindTheNthSeparatorAndPlaceholder()
        {
            var refs = new CommandRefCollection
            {
                new Ref("open", NWCommandType.CommandRef),
                new Ref("sep1", NWCommandType.Separator),
                new Ref("ph1", NWCommandType.Placeholder),
                new Ref("sep2", NWCommandType.Separator),
            };

            Assert.Equal(1, refs.FindSeparator(0));
            Assert.Equal(3, refs.FindSeparator(1));
            Assert.Equal(-1, refs.FindSeparator(2));
            Assert.Equal(2, refs.FindPlaceholder(0));
            Assert.Equal(-1, refs.FindPlaceholder(1));
        }
    }
}
