/*
 * Subclasses the toolkit's customize form and, from its constructor, resizes and moves the
 * inherited controls and swaps their captions and animation option texts for localized resource
 * strings.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;


namespace Autodesk.Pelvotor.Gui.ToolkitWrappers
{
  #region NWCustomizeDialog 

  /// <summary>
  /// Customize dialog that only resizes and repositions the inherited controls and replaces their
  /// captions with localized resource strings.
  /// </summary>
  public class NWCustomizeDialog : CustomizeForm
  {
    #region Construction

    /// <summary>
    /// Frees the components container only when disposing managed resources, then lets the base
    /// form dispose its controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Layout stays suspended until the end, so the many size and position changes cause no
    /// intermediate layout passes.
    /// </summary>
    private void InitializeComponent()
    {
      ((ISupportInitialize)(this.janusTab)).BeginInit();
      this.janusTab.SuspendLayout();
      this.jtpToolbars.SuspendLayout();
      this.jtpCommands.SuspendLayout();
      this.jtpOptions.SuspendLayout();
      this.SuspendLayout();
      // 
      // janusTab
      // 
      this.janusTab.Size = new System.Drawing.Size(463, 298);
      // 
      // btnClose
      // 
      this.btnClose.Location = new System.Drawing.Point(358, 316);
      this.btnClose.Size = new System.Drawing.Size(110, 23);
      // 
      // btnKeyboard
      // 
      this.btnKeyboard.Location = new System.Drawing.Point(242, 316);
      this.btnKeyboard.Size = new System.Drawing.Size(110, 23);
      // 
      // jtpToolbars
      // 
      this.jtpToolbars.Size = new System.Drawing.Size(459, 274);
      // 
      // jtpCommands
      // 
      this.jtpCommands.Size = new System.Drawing.Size(459, 274);
      // 
      // jtpOptions
      // 
      this.jtpOptions.Size = new System.Drawing.Size(459, 274);
      // 
      // btnNew
      // 
      this.btnNew.Location = new System.Drawing.Point(340, 28);
      this.btnNew.Size = new System.Drawing.Size(110, 23);
      // 
      // btnRename
      // 
      this.btnRename.Location = new System.Drawing.Point(340, 58);
      this.btnRename.Size = new System.Drawing.Size(110, 23);
      // 
      // btnDelete
      // 
      this.btnDelete.Location = new System.Drawing.Point(340, 88);
      this.btnDelete.Size = new System.Drawing.Size(110, 23);
      // 
      // lblToolbars
      // 
      this.lblToolbars.Size = new System.Drawing.Size(69, 13);
      // 
      // lblPersonalize
      // 
      this.lblPersonalize.Location = new System.Drawing.Point(9, 18);
      this.lblPersonalize.Size = new System.Drawing.Size(187, 13);
      // 
      // btnResetUsageData
      // 
      this.btnResetUsageData.Location = new System.Drawing.Point(25, 80);
      this.btnResetUsageData.Size = new System.Drawing.Size(331, 24);
      // 
      // lblOther
      // 
      this.lblOther.Location = new System.Drawing.Point(9, 122);
      this.lblOther.Size = new System.Drawing.Size(52, 13);
      // 
      // jcboAnimation
      // 
      this.jcboAnimation.Location = new System.Drawing.Point(131, 230);
      this.jcboAnimation.Size = new System.Drawing.Size(170, 21);
      // 
      // lblAnimation
      // 
      this.lblAnimation.Location = new System.Drawing.Point(13, 233);
      this.lblAnimation.Size = new System.Drawing.Size(108, 13);
      // 
      // lvwToolbars
      // 
      this.lvwToolbars.Size = new System.Drawing.Size(326, 234);
      // 
      // btnReset
      // 
      this.btnReset.Location = new System.Drawing.Point(340, 118);
      this.btnReset.Size = new System.Drawing.Size(110, 23);
      this.btnReset.Visible = true;
      // 
      // lblInfo1
      // 
      this.lblInfo1.Location = new System.Drawing.Point(8, 8);
      this.lblInfo1.Size = new System.Drawing.Size(442, 32);
      // 
      // lblCategories
      // 
      this.lblCategories.AutoSize = true;
      this.lblCategories.Location = new System.Drawing.Point(8, 46);
      this.lblCategories.Size = new System.Drawing.Size(80, 13);
      // 
      // lblCommands
      // 
      this.lblCommands.AutoSize = true;
      this.lblCommands.Location = new System.Drawing.Point(188, 46);
      this.lblCommands.Size = new System.Drawing.Size(80, 13);
      // 
      // lbCategories
      // 
      this.lbCategories.Location = new System.Drawing.Point(8, 62);
      this.lbCategories.Size = new System.Drawing.Size(174, 160);
      // 
      // btnModifySelection
      // 
      this.btnModifySelection.Location = new System.Drawing.Point(130, 245);
      this.btnModifySelection.Size = new System.Drawing.Size(118, 24);
      // 
      // lbCommands
      // 
      this.lbCommands.Location = new System.Drawing.Point(188, 62);
      this.lbCommands.Size = new System.Drawing.Size(262, 160);
      // 
      // lblSelected
      // 
      this.lblSelected.Location = new System.Drawing.Point(8, 227);
      this.lblSelected.Size = new System.Drawing.Size(117, 13);
      // 
      // btnDescription
      // 
      this.btnDescription.Location = new System.Drawing.Point(8, 245);
      this.btnDescription.Size = new System.Drawing.Size(118, 24);
      // 
      // chkAlwaysShow
      // 
      this.chkAlwaysShow.AutoSize = true;
      this.chkAlwaysShow.Location = new System.Drawing.Point(25, 40);
      this.chkAlwaysShow.Size = new System.Drawing.Size(147, 18);
      // 
      // chkShowAfterDelay
      // 
      this.chkShowAfterDelay.AutoSize = true;
      this.chkShowAfterDelay.Location = new System.Drawing.Point(41, 60);
      this.chkShowAfterDelay.Size = new System.Drawing.Size(204, 18);
      // 
      // chkLargeIcons
      // 
      this.chkLargeIcons.AutoSize = true;
      this.chkLargeIcons.Location = new System.Drawing.Point(25, 146);
      this.chkLargeIcons.Size = new System.Drawing.Size(88, 18);
      // 
      // chkFontName
      // 
      this.chkFontName.AutoSize = true;
      this.chkFontName.Location = new System.Drawing.Point(25, 167);
      this.chkFontName.Size = new System.Drawing.Size(166, 18);
      // 
      // chkScreenTips
      // 
      this.chkScreenTips.AutoSize = true;
      this.chkScreenTips.Location = new System.Drawing.Point(25, 188);
      this.chkScreenTips.Size = new System.Drawing.Size(172, 18);
      // 
      // chkShortcutTips
      // 
      this.chkShortcutTips.AutoSize = true;
      this.chkShortcutTips.Location = new System.Drawing.Point(45, 209);
      this.chkShortcutTips.Size = new System.Drawing.Size(194, 18);

      // Text

      btnClose.Text = NWString.GetResString("JanusCommands_btnClose");
      btnKeyboard.Text = NWString.GetResString("JanusCommands_btnKeyboard");

      jtpToolbars.Text = NWString.GetResString("JanusCommands_jtpToolbars");
      jtpCommands.Text = NWString.GetResString("JanusCommands_jtpCommands");
      jtpOptions.Text = NWString.GetResString("JanusCommands_jtpOptions");

      btnNew.Text = NWString.GetResString("JanusCommands_btnNew");
      btnRename.Text = NWString.GetResString("JanusCommands_btnRename");
      btnDelete.Text = NWString.GetResString("JanusCommands_btnDelete");

      lblToolbars.Text = NWString.GetResString("JanusCommands_lblToolbars");
      lblPersonalize.Text = NWString.GetResString("JanusCommands_lblPersonalize");
      btnResetUsageData.Text = NWString.GetResString("JanusCommands_btnResetUsageData");
      lblOther.Text = NWString.GetResString("JanusCommands_lblOther");
      lblAnimation.Text = NWString.GetResString("JanusCommands_lblAnimation");

      btnReset.Text = NWString.GetResString("JanusCommands_btnReset");

      lblInfo1.Text = NWString.GetResString("JanusCommands_lblInfo1");
      lblCategories.Text = NWString.GetResString("JanusCommands_lblCategories");
      lblCommands.Text = NWString.GetResString("JanusCommands_lblCommands");
      btnModifySelection.Text = NWString.GetResString("JanusCommands_btnModifySelection");
      lblSelected.Text = NWString.GetResString("JanusCommands_lblSelected");
      btnDescription.Text = NWString.GetResString("JanusCommands_btnDescription");

      chkAlwaysShow.Text = NWString.GetResString("JanusCommands_chkAlwaysShow");
      chkShowAfterDelay.Text = NWString.GetResString("JanusCommands_chkShowAfterDelay");
      chkLargeIcons.Text = NWString.GetResString("JanusCommands_chkLargeIcons");
      chkFontName.Text = NWString.GetResString("JanusCommands_chkFontName");
      chkScreenTips.Text = NWString.GetResString("JanusCommands_chkScreenTips");
      chkShortcutTips.Text = NWString.GetResString("JanusCommands_chkShortcutTips");

      this.Text = NWString.GetResString("JanusCommands_CustomizeDlgTitle");
      AllCommandsText = NWString.GetResString("JanusCommands_AllCommandsCategory");
      AnimationTextFade = NWString.GetResString("JanusCommands_AnimationTextFade");
      AnimationTextNone = NWString.GetResString("JanusCommands_AnimationTextNone");
      AnimationTextRandom = NWString.GetResString("JanusCommands_AnimationTextRandom");
      AnimationTextSlide = NWString.GetResString("JanusCommands_AnimationTextSlide");
      AnimationTextSystem = NWString.GetResString("JanusCommands_AnimationTextSystem");
      AnimationTextUnfold = NWString.GetResString("JanusCommands_AnimationTextUnfold");

      // 
      // NWCustomizeDialog
      // 
      this.ClientSize = new System.Drawing.Size(478, 346);
      this.Name = "CustomizeDialog";
      ((ISupportInitialize)(this.janusTab)).EndInit();
      this.janusTab.ResumeLayout(false);
      this.jtpToolbars.ResumeLayout(false);
      this.jtpToolbars.PerformLayout();
      this.jtpCommands.ResumeLayout(false);
      this.jtpCommands.PerformLayout();
      this.jtpOptions.ResumeLayout(false);
      this.jtpOptions.PerformLayout();
      this.ResumeLayout(false);
    }

    private IContainer components;

    public NWCustomizeDialog()
    {
      InitializeComponent();
    }
    #endregion
  }

  #endregion
}
