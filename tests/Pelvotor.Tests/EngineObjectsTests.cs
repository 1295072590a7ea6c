using Xunit;

namespace Pelvotor.Tests
{
    // Inside the namespace, so the wrappers win over the engine stand-in's global native structs of
    // the same names.
    using PelvoTor.clr;

    // 036 PelvoTor.clr LcOp* wrappers over the engine stand-in: what a caller stores through a wrapper
    // comes back through it; the licence check refuses.
    public class LcOpEngineObjectsTests
    {
        [Fact]
        public void AnimationKeepsItsPlaybackSettings()
        {
            var anim = new LcOpAnimation();
            anim.SetDuration(12.5);
            anim.SetTarget(3.0);
            anim.SetPingPong(true);
            anim.SetStatus(LcOpAnimation.Status.eSTATUS_PAUSED);
            // Sets looping and also makes the at-duration behaviour eDURATION_LOOP.
            anim.SetupInfiniteLoop();

            Assert.Equal(12.5, anim.GetDuration());
            Assert.True(anim.HasTarget());
            Assert.Equal(3.0, anim.GetTarget());
            Assert.True(anim.IsPingPong());
            Assert.Equal(LcOpAnimation.Status.eSTATUS_PAUSED, anim.GetStatus());
            Assert.True(anim.IsLoop());
            Assert.Equal(LcOpAnimation.AtDuration.eDURATION_LOOP, anim.GetAtDuration());

            anim.ClearTarget();
            Assert.False(anim.HasTarget());
            // Once the target is cleared, GetTarget gives 0.0.
            Assert.Equal(0.0, anim.GetTarget());
        }

        [Fact]
        public void FolderTreeOfSavedItemsKeepsChildrenAndCountsByType()
        {
            var root = new LcOpFolderItem();
            var first = new LcOpFolderItem();
            var nested = new LcOpFolderItem();
            var second = new LcOpFolderItem();
            first.AddChild(nested);
            root.AddChild(first);
            // Inserting at 0 puts second ahead of first, so first is found at index 1.
            root.InsertChild(0, second);

            Assert.Equal(2, root.GetNumChildren());
            Assert.Equal(1, root.FindChild(first));
            // FindChild looks only at direct children, so nested, which sits under first, gives
            // -1.
            Assert.Equal(-1, root.FindChild(nested));
            // This GetType is the wrapper's own and returns the saved item type as an int, not the
            // CLR type.
            Assert.Equal((int)LcOpSavedItemTypes.Type.eTYPE_FOLDER, root.GetType());
            // Non-recursive counts first and second, giving 2. Recursive adds nested, giving 3.
            // The root itself is not counted.
            Assert.Equal(2u, root.GetCountOfType((int)LcOpSavedItemTypes.Type.eTYPE_FOLDER, false));
            Assert.Equal(3u, root.GetCountOfType((int)LcOpSavedItemTypes.Type.eTYPE_FOLDER, true));
            // The group owns an added child; the caller's wrapper no longer does.
            Assert.Equal(NWInit.EPtrType.eDOES_NOT_OWN, first.nwiPtrType);

            // Deleting index 0 removes second, so first moves to index 0.
            root.DeleteChild(0);
            Assert.Equal(1, root.GetNumChildren());
            Assert.Equal(0, root.FindChild(first));

            root.SetGuiExpanded(LcOpSavedItem.GuiState.eFLAG_GUI_COLLAPSED);
            Assert.Equal(LcOpSavedItem.GuiState.eFLAG_GUI_COLLAPSED, root.GetGuiExpanded());
        }

        [Fact]
        public void FindSelectionSelectsAllAndClears()
        {
            var find = new LcOpFindSelection();
            Assert.True(find.IsClear());

            find.SelectAll();
            Assert.False(find.IsClear());
            Assert.False(find.IsImplicit());

            find.Clear();
            Assert.True(find.IsClear());

            var sel = new LcOpSelection();
            Assert.True(sel.IsNoneSelected());
            Assert.Equal(0, sel.GetNumPaths());
        }

        [Fact]
        public void ASavedItemAlreadyAddedToAGroupIsNotAddedToAnother()
        {
            var first = new LcOpFolderItem();
            var second = new LcOpFolderItem();
            var child = new LcOpFolderItem();
            first.AddChild(child);

            // A child already in one group makes AddChild on another throw and leaves that group
            // empty.
            Assert.Throws<System.ArgumentException>(() => second.AddChild(child));
            Assert.Equal(0, second.GetNumChildren());
        }

        [Fact]
        public void BooleanLineItemsKeepTheirSettingsAndCompareByThem()
        {
            var a = new LcOpBoolLineItem();
            a.SetNegated(true);
            a.SetOpenBracket(true);
            a.SetOperator(LcOpBoolEval.OpType.eOR);
            Assert.True(a.IsNegated());
            Assert.True(a.HasOpenBracket());
            Assert.False(a.HasClosedBracket());
            Assert.True(a.HasOperator());
            Assert.Equal(LcOpBoolEval.OpType.eOR, a.GetOperator());

            var b = new LcOpBoolLineItem();
            b.SetNegated(true);
            b.SetOpenBracket(true);
            // The two items differ only in their operator, so they compare unequal until it is
            // set; equality goes by settings, not reference.
            Assert.True(a != b);
            b.SetOperator(LcOpBoolEval.OpType.eOR);
            Assert.True(a == b);
            Assert.False(a == null);

            var set1 = new LcOpBoolLineItemSet();
            var set2 = new LcOpBoolLineItemSet();
            set1.Add(a);
            set2.Add(b);
            Assert.Equal(1, set1.Size());
            // Sets compare item by item. Changing a afterwards changes set1's comparison, so the
            // set holds a itself, not a copy.
            Assert.True(set1 == set2);

            a.ClearOperator();
            Assert.False(a.HasOperator());
            Assert.False(set1 == set2);
        }

        [Fact]
        public void BackgroundKeepsItsStyleUntilReset()
        {
            var background = new LcOpBackground();
            background.SetStyle(LcOpBackground.BackgroundStyle.eSTYLE_HORIZON);
            Assert.Equal(LcOpBackground.BackgroundStyle.eSTYLE_HORIZON, background.GetStyle());

            background.Reset();
            // Reset returns the style to eSTYLE_PLAIN.
            Assert.Equal(LcOpBackground.BackgroundStyle.eSTYLE_PLAIN, background.GetStyle());
        }

        [Fact]
        public void SecurityCheckRefusesEveryModule()
        {
            LcOpSecurity.Initialise();
            Assert.True(LcOpSecurity.IsInitialised());
            // Even an empty module name is refused.
            Assert.False(LcOpSecurity.Check("Clash"));
            Assert.False(LcOpSecurity.Check(""));
            LcOpSecurity.Terminate();
        }
    }
}
