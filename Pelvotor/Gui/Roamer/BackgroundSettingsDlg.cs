/*
 * Edits a document's background style and colours through a dialog with a mode combo, up to four
 * colour buttons, per-mode labels and a preview. The style and seven colours are held in fields.
 * OnLoaded copies them from the document's background element, the control handlers update them,
 * and SaveValues writes all of them back in one locked edit when OK or Apply is pressed.
 * DisplayValues pushes the fields into the controls and rebuilds the labels for the current mode.
 * A flag stops the handlers from reacting to its own updates.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.Utilities;
using System;
using System.Drawing;
using System.Windows.Forms;
using Graphics = System.Drawing.Graphics;

namespace Autodesk.Pelvotor.Gui.Roamer
{
   using LcOwDocument = PelvoTor.clr.LcOwDocument;
   using LcOpAutoLock = PelvoTor.clr.LcOpAutoLock;
   using LcOpBackgroundElement = Autodesk.Pelvotor.Api.Interop.LcOpBackgroundElement;

   public class BackgroundSettingsDlg : LogDialog
   {
      IControlLayout      m_grid;
      /// <summary>
      /// Button 1 is shown for every mode. Buttons 2 to 4 are shown only when the current mode uses
      /// them: button 2 for graduated, and buttons 2 to 4 for horizon.
      /// </summary>
      LogColorButton      m_color1, m_color2, m_color3, m_color4;
      /// <summary>
      /// Only the labels for the current mode are in the group box at any time. DisplayValues
      /// removes all seven and adds back the matching ones.
      /// </summary>
      LogLabel            m_plain_label, m_grad1_label, m_grad2_label,
                          m_horz1_label, m_horz2_label, m_horz3_label, m_horz4_label;
      LogButton           m_reset;
      LogCombo            m_mode_combo;
      LogLabel            m_mode_label;
      BackgroundPreview   m_preview;
      LcOwDocument        m_state;
      /// <summary>
      /// Working copies of every colour for every mode. Colours edited under one mode stay here
      /// when the mode changes, and SaveValues writes all seven whatever mode is selected.
      /// </summary>
      System.Drawing.Color m_plain_color, m_grad_color_1, m_grad_color_2,
                          m_horz_color_1, m_horz_color_2, m_horz_color_3, m_horz_color_4;
      LcOpBackgroundBackgroundStyle m_mode;
      /// <summary>
      /// True while DisplayValues is setting controls, so the selection and colour events it raises
      /// are ignored instead of overwriting the fields.
      /// </summary>
      bool                m_changing_controls;
      LogGroupBox         m_box;

      public BackgroundSettingsDlg(IDialogParent parent, LcOwDocument state) : base(new LogContainer(), DialogButtons.OKCancelApply,
        Api.Application.Resources.GetStringSafe("RoamerGUI_BackgroundSettings"), parent)
      {
         HelpFile = NWHelp.DefaultHelpFile;
         HelpID = "dlg_BACKGROUND_SETTINGS";

         m_state = state;
         m_box = new LogGroupBox();

         ((LogContainer)ChildControl).AddControl(m_box);
         // The grid belongs to the group box's contents, not the outer container, so every
         // AddGridCell call places controls inside the box.
         m_grid = ChildGroupBox.Layout.AddGridPanel();
         m_grid.LayoutProperties.Dock = DockPosition.Fill;

         m_color1 = new LogColorButton();
         m_color2 = new LogColorButton();
         m_color3 = new LogColorButton();
         m_color4 = new LogColorButton();

         m_plain_label = new LogLabel();
         m_plain_label.Text = Api.Application.Resources.GetStringSafe("RoamerGUI.Background.Colour");

         m_grad1_label = new LogLabel();
         m_grad1_label.Text = Api.Application.Resources.GetStringSafe("RoamerGUI.Background.TopColour");

         m_grad2_label = new LogLabel();
         m_grad2_label.Text = Api.Application.Resources.GetStringSafe("RoamerGUI.Background.BottomColour");

         m_horz1_label = new LogLabel();
         m_horz1_label.Text = Api.Application.Resources.GetStringSafe("RoamerGUI.Background.SkyColour");

         m_horz2_label = new LogLabel();
         m_horz2_label.Text = Api.Application.Resources.GetStringSafe("RoamerGUI.Background.HorizonSkyColour");

         m_horz3_label = new LogLabel();
         m_horz3_label.Text = Api.Application.Resources.GetStringSafe("RoamerGUI.Background.HorizonGroundColour");

         m_horz4_label = new LogLabel();
         m_horz4_label.Text = Api.Application.Resources.GetStringSafe("RoamerGUI.Background.GroundColour");

         m_reset = new LogButton();
         m_reset.Text = Api.Application.Resources.GetStringSafe("RoamerGUI.Background.Reset");

         m_mode_combo = new LogCombo();
         // The combo index is cast straight to and from the style enum, so items must be inserted
         // in enum order: plain, graduated, then horizon.
         m_mode_combo.InsertItem(Api.Application.Resources.GetStringSafe("RoamerGUI.Background.Plain"), -1);
         m_mode_combo.InsertItem(Api.Application.Resources.GetStringSafe("RoamerGUI.Background.Graduated"), -1);

         // The horizon item is added only on 3D sheets, so the combo holds either two or three
         // items.
         if (Api.Application.MainDocument.ActiveSheetType == SheetType.View3D)
         {
            m_mode_combo.InsertItem(Api.Application.Resources.GetStringSafe("RoamerGUI.Background.Horizon"), -1);
         }

         m_mode_label = new LogLabel();
         m_mode_label.Text = Api.Application.Resources.GetStringSafe("RoamerGUI.Background.Mode");
         // The first layout, built by the DisplayValues call at the end of the constructor, uses
         // the mode whose labels measure widest. The real style replaces it when OnLoaded runs.
         m_mode = FindWidestMode();

         m_preview = new BackgroundPreview();

         #region Layout

         AddGridCell(m_mode_label, new CellProperties(0, 0, 1, 1, AlignH.Left, AlignV.Center));
         // The spacer spans the five rows taken by the combo and colour buttons, separating the
         // label column from the controls.
         m_grid.AddSpacer().CellProperties = new CellProperties(1, 0, 1, 5, AlignH.Fill, AlignV.Center, NWDirection.Horizontal);
         AddGridCell(m_mode_combo, new CellProperties(2, 0, 2, 1, AlignH.Fill, AlignV.Center));
         AddGridCell(m_color1, new CellProperties(2, 1, 1, 1, AlignH.Fill, AlignV.Center));
         AddGridCell(m_color2, new CellProperties(2, 2, 1, 1, AlignH.Fill, AlignV.Center));
         AddGridCell(m_color3, new CellProperties(2, 3, 1, 1, AlignH.Fill, AlignV.Center));
         AddGridCell(m_color4, new CellProperties(2, 4, 1, 1, AlignH.Fill, AlignV.Center));
         // The preview spans the four rows of colour buttons, beside them.
         AddGridCell(m_preview, new CellProperties(3, 1, 1, 4, AlignH.Fill, AlignV.Center, NWDirection.Vertical));
         m_grid.AddSpacer().CellProperties = new CellProperties(0, 5, NWDirection.Horizontal);
         AddGridCell(m_reset, new CellProperties(0, 6, default(NWDirection)));
         #endregion

         #region Event handling
         m_reset.Clicked += (a, b) => OnReset();
         // OK and Apply both save. Cancel leaves the document untouched because every edit so far
         // lives only in this dialog's fields.
         OKClicked += (a, b) => SaveValues();
         ApplyClicked += (a, b) => SaveValues();
         m_mode_combo.SelectionUpdated += (a, b) => OnModeChange();
         m_color1.SelectedColorChanged += (a, b) => OnColorChange();
         m_color2.SelectedColorChanged += (a, b) => OnColorChange();
         m_color3.SelectedColorChanged += (a, b) => OnColorChange();
         m_color4.SelectedColorChanged += (a, b) => OnColorChange();
         // Document values are read only once the group box has loaded. Before that, the colour
         // fields hold their default struct values.
         ChildGroupBox.Loaded += (a, b) => OnLoaded();
         #endregion

         DisplayValues();
      }

      /// <summary>
      /// Returns the style whose longest label, measured in the dialog font, is strictly the
      /// widest. Ties fall through to horizon: with plain 40, graduated 60 and horizon 60, neither
      /// of the first tests passes and horizon is returned. On non-3D sheets DisplayValues then
      /// maps horizon to graduated.
      /// </summary>
      LcOpBackgroundBackgroundStyle FindWidestMode()
      {
         int plain = TextRenderer.MeasureText(m_plain_label.Text, DisplaySettings.DialogFont).Width;

         int grad = TextRenderer.MeasureText(m_grad1_label.Text, DisplaySettings.DialogFont).Width;

         grad = Math.Max(grad, TextRenderer.MeasureText(m_grad2_label.Text, DisplaySettings.DialogFont).Width);

         int horz = TextRenderer.MeasureText(m_horz1_label.Text, DisplaySettings.DialogFont).Width;

         horz = Math.Max(horz, TextRenderer.MeasureText(m_horz2_label.Text, DisplaySettings.DialogFont).Width);

         horz = Math.Max(horz, TextRenderer.MeasureText(m_horz3_label.Text, DisplaySettings.DialogFont).Width);

         horz = Math.Max(horz, TextRenderer.MeasureText(m_horz4_label.Text, DisplaySettings.DialogFont).Width);
         if (plain > grad && plain > horz)
            return LcOpBackgroundBackgroundStyle.lcOpBackground_PlainBackgroundStyle;

         if (grad > plain && grad > horz)
            return LcOpBackgroundBackgroundStyle.lcOpBackground_GraduatedBackgroundStyle;

         return LcOpBackgroundBackgroundStyle.lcOpBackground_CylindricalHorizonStyle;
      }

      /// <summary>
      /// Copies the style and all seven colours from the background element of m_state, converting
      /// each colour vector to a System.Drawing.Color. It does not update controls, so
      /// DisplayValues must follow.
      /// </summary>
      void LoadValues()
      {
         LcOpBackgroundElement element = LcOpBackgroundElement.Get(m_state);

         Api.Interop.LcOpBackground background = element.GetSettings();

         m_plain_color = background.GetColor(LcOpBackgroundColorIndex.lcOpBackground_PlainColor).ColorVectorToSystemColor();

         m_grad_color_1 = background.GetColor(LcOpBackgroundColorIndex.lcOpBackground_GradTopColor).ColorVectorToSystemColor();

         m_grad_color_2 = background.GetColor(LcOpBackgroundColorIndex.lcOpBackground_GradBottomColor).ColorVectorToSystemColor();

         m_horz_color_1 = background.GetColor(LcOpBackgroundColorIndex.lcOpBackground_CylHorizonTopColor).ColorVectorToSystemColor();

         m_horz_color_2 = background.GetColor(LcOpBackgroundColorIndex.lcOpBackground_CylHorizonTopHorizonColor).ColorVectorToSystemColor();

         m_horz_color_3 = background.GetColor(LcOpBackgroundColorIndex.lcOpBackground_CylHorizonBottomHorizonColor).ColorVectorToSystemColor();

         m_horz_color_4 = background.GetColor(LcOpBackgroundColorIndex.lcOpBackground_CylHorizonBottomColor).ColorVectorToSystemColor();

         m_mode = background.GetStyle();
      }

      /// <summary>
      /// Rebuilds the visible controls from the fields. It selects the combo item, hides buttons 2
      /// to 4 and removes every label, then re-enables and fills only what the current mode uses
      /// and adds its labels. After that it refreshes the layout and the preview.
      /// </summary>
      void DisplayValues()
      {
         m_changing_controls = true;

         // Horizon is not in the combo on sheets other than 3D, so an offered style is shown instead.
         if (m_mode == LcOpBackgroundBackgroundStyle.lcOpBackground_CylindricalHorizonStyle && Api.Application.MainDocument.ActiveSheetType != SheetType.View3D)
            m_mode = LcOpBackgroundBackgroundStyle.lcOpBackground_GraduatedBackgroundStyle;

         // The cast relies on the enum values matching combo positions 0, 1 and 2. On a non-3D
         // sheet the horizon style has already been replaced above, because that sheet has no
         // third item.
         m_mode_combo.SelectedIndex = (int) m_mode;

         m_color2.Hidden = true;
         m_color3.Hidden = true;
         m_color4.Hidden = true;

         // Removing every label first keeps labels from an earlier mode from lingering when the
         // mode changes. The matching labels are added back below.
         ChildGroupBox.RemoveControl(m_plain_label);
         ChildGroupBox.RemoveControl(m_grad1_label);
         ChildGroupBox.RemoveControl(m_grad2_label);
         ChildGroupBox.RemoveControl(m_horz1_label);
         ChildGroupBox.RemoveControl(m_horz2_label);
         ChildGroupBox.RemoveControl(m_horz3_label);
         ChildGroupBox.RemoveControl(m_horz4_label);

         switch (m_mode)
         {
            case LcOpBackgroundBackgroundStyle.lcOpBackground_PlainBackgroundStyle:
               m_color1.SelectedColor = m_plain_color;
               // Each label is placed with the same second coordinate (1 to 4) as the colour
               // button it names, so label and button line up.
               AddGridCell(m_plain_label, new CellProperties(0, 1, 1, 1, AlignH.Left, AlignV.Center));
               break;

            case LcOpBackgroundBackgroundStyle.lcOpBackground_GraduatedBackgroundStyle:
               m_color2.Hidden = false;
               m_color1.SelectedColor = m_grad_color_1;
               m_color2.SelectedColor = m_grad_color_2;
               AddGridCell(m_grad1_label, new CellProperties(0, 1, 1, 1, AlignH.Left, AlignV.Center));
               AddGridCell(m_grad2_label, new CellProperties(0, 2, 1, 1, AlignH.Left, AlignV.Center));
               break;

            case LcOpBackgroundBackgroundStyle.lcOpBackground_CylindricalHorizonStyle:
               m_color2.Hidden = false;
               m_color3.Hidden = false;
               m_color4.Hidden = false;
               m_color1.SelectedColor = m_horz_color_1;
               m_color2.SelectedColor = m_horz_color_2;
               m_color3.SelectedColor = m_horz_color_3;
               m_color4.SelectedColor = m_horz_color_4;
               AddGridCell(m_horz1_label, new CellProperties(0, 1, 1, 1, AlignH.Left, AlignV.Center));
               AddGridCell(m_horz2_label, new CellProperties(0, 2, 1, 1, AlignH.Left, AlignV.Center));
               AddGridCell(m_horz3_label, new CellProperties(0, 3, 1, 1, AlignH.Left, AlignV.Center));
               AddGridCell(m_horz4_label, new CellProperties(0, 4, 1, 1, AlignH.Left, AlignV.Center));
               break;
         }

         // The layout is refreshed because labels were removed and added, and buttons hidden or
         // shown.
         ChildGroupBox.RefreshLayout(true);
         SetPreview();

         m_changing_controls = false;
      }

      /// <summary>
      /// Replaces all seven colours with the library defaults but keeps the style currently stored
      /// in the document, so a reset also returns the mode to the saved one. The document's
      /// background element is read only for that style.
      /// </summary>
      void SetDefaults()
      {
         LcOpBackgroundElement element = LcOpBackgroundElement.Get(m_state);
         Api.Interop.LcOpBackground background = element.GetSettings();

         m_plain_color = Api.Interop.LcOpBackground.GetDefaultColor(LcOpBackgroundColorIndex.lcOpBackground_PlainColor).ColorVectorToSystemColor();
         m_grad_color_1 = Api.Interop.LcOpBackground.GetDefaultColor(LcOpBackgroundColorIndex.lcOpBackground_GradTopColor).ColorVectorToSystemColor();
         m_grad_color_2 = Api.Interop.LcOpBackground.GetDefaultColor(LcOpBackgroundColorIndex.lcOpBackground_GradBottomColor).ColorVectorToSystemColor();
         m_horz_color_1 = Api.Interop.LcOpBackground.GetDefaultColor(LcOpBackgroundColorIndex.lcOpBackground_CylHorizonTopColor).ColorVectorToSystemColor();
         m_horz_color_2 = Api.Interop.LcOpBackground.GetDefaultColor(LcOpBackgroundColorIndex.lcOpBackground_CylHorizonTopHorizonColor).ColorVectorToSystemColor();
         m_horz_color_3 = Api.Interop.LcOpBackground.GetDefaultColor(LcOpBackgroundColorIndex.lcOpBackground_CylHorizonBottomHorizonColor).ColorVectorToSystemColor();
         m_horz_color_4 = Api.Interop.LcOpBackground.GetDefaultColor(LcOpBackgroundColorIndex.lcOpBackground_CylHorizonBottomColor).ColorVectorToSystemColor();
         m_mode = background.GetStyle();
         DisplayValues();
      }

      /// <summary>
      /// Ignored during DisplayValues. Otherwise it takes the new combo index as the style and
      /// rebuilds the controls. The colour fields are unchanged, so each mode shows the colours
      /// last held for it.
      /// </summary>
      void OnModeChange()
      {
         if (m_changing_controls)
            return;

         m_mode = (LcOpBackgroundBackgroundStyle)m_mode_combo.SelectedIndex;
         DisplayValues();
      }

      /// <summary>
      /// Copies the visible buttons back into the fields of the current mode only, then updates the
      /// preview. Every visible button is read, whichever one changed.
      /// </summary>
      void OnColorChange()
      {
         if (m_changing_controls)
            return;

         switch (m_mode)
         {
            case LcOpBackgroundBackgroundStyle.lcOpBackground_PlainBackgroundStyle:
            {
               m_plain_color = m_color1.SelectedColor;
               break;
            }
            case LcOpBackgroundBackgroundStyle.lcOpBackground_GraduatedBackgroundStyle:
            {
               m_grad_color_1 = m_color1.SelectedColor;
               m_grad_color_2 = m_color2.SelectedColor;
               break;
            }
            case LcOpBackgroundBackgroundStyle.lcOpBackground_CylindricalHorizonStyle:
            {
               m_horz_color_1 = m_color1.SelectedColor;
               m_horz_color_2 = m_color2.SelectedColor;
               m_horz_color_3 = m_color3.SelectedColor;
               m_horz_color_4 = m_color4.SelectedColor;
               break;
            }
         }
         SetPreview();
      }

      void OnReset()
      {
         SetDefaults();
      }

      void SaveValues()
      {
         // The lock on the background element class is held for the whole edit and released when
         // the using block disposes it.
         using (LcOpAutoLock autoLock = new LcOpAutoLock(LcOpBackgroundElement.GetClass(), m_state))
         {
            // If Edit returns null, nothing is written and the dialog's values are kept without
            // error.
            LcOpBackgroundElement element = LcOpBackgroundElement.Edit(m_state, autoLock.opLcOpLock());

            if (element != null)
            {
               Api.Interop.LcOpBackground background = element.EditSettings();
               // The style and all seven colours are written, so colours set under modes that are
               // not selected are saved too.
               background.SetStyle(m_mode);
               background.SetColor(LcOpBackgroundColorIndex.lcOpBackground_PlainColor, m_plain_color.SystemColorToColorVector());
               background.SetColor(LcOpBackgroundColorIndex.lcOpBackground_GradTopColor, m_grad_color_1.SystemColorToColorVector());
               background.SetColor(LcOpBackgroundColorIndex.lcOpBackground_GradBottomColor, m_grad_color_2.SystemColorToColorVector());
               background.SetColor(LcOpBackgroundColorIndex.lcOpBackground_CylHorizonTopColor, m_horz_color_1.SystemColorToColorVector());
               background.SetColor(LcOpBackgroundColorIndex.lcOpBackground_CylHorizonTopHorizonColor, m_horz_color_2.SystemColorToColorVector());
               background.SetColor(LcOpBackgroundColorIndex.lcOpBackground_CylHorizonBottomHorizonColor, m_horz_color_3.SystemColorToColorVector());
               background.SetColor(LcOpBackgroundColorIndex.lcOpBackground_CylHorizonBottomColor, m_horz_color_4.SystemColorToColorVector());
            }
         }
      }

      /// <summary>
      /// Reads the document first and then shows it. This replaces the widest-mode layout the
      /// constructor displayed.
      /// </summary>
      void OnLoaded()
      {
         LoadValues();
         DisplayValues();
      }

      /// <summary>
      /// Sets only the preview colours the current mode uses and leaves the others as they were.
      /// The mode is assigned last, after its colours are in place.
      /// </summary>
      void SetPreview()
      {
         switch (m_mode)
         {
            case LcOpBackgroundBackgroundStyle.lcOpBackground_PlainBackgroundStyle:
               m_preview.Color1 = m_plain_color;
               break;

            case LcOpBackgroundBackgroundStyle.lcOpBackground_GraduatedBackgroundStyle:
               m_preview.Color1 = m_grad_color_1;
               m_preview.Color2 = m_grad_color_2;
               break;

            case LcOpBackgroundBackgroundStyle.lcOpBackground_CylindricalHorizonStyle:
               m_preview.Color1 = m_horz_color_1;
               m_preview.Color2 = m_horz_color_2;
               m_preview.Color3 = m_horz_color_3;
               m_preview.Color4 = m_horz_color_4;
               break;
         }
         m_preview.Mode = m_mode;
      }

      /// <summary>
      /// Adds the control to the group box contents and places it in the grid. Both steps are
      /// needed, because the grid positions only controls the container holds.
      /// </summary>
      protected IControlLayoutItem AddGridCell(ILogicalControl control, CellProperties cell_properties)
      {
         return AddGridCellOther(control, cell_properties, ChildGroupBox, m_grid);
      }

      protected IControlLayoutItem AddGridCellOther(ILogicalControl control, CellProperties cell_properties, ILogicalContainer container, IControlLayout grid)
      {
         container.AddControl(control);
         IControlLayoutItem item = grid.AddControl(control);
         item.CellProperties = cell_properties;
         return item;
      }

      protected IControlLayoutItem AddGridCell(System.Windows.Forms.Control control, CellProperties cell_properties)
      {
         return AddGridCellOther(control, cell_properties, ChildGroupBox, m_grid);
      }

      /// <summary>
      /// Variant for Windows Forms controls. The container is cast to LogContainer to reach its
      /// Control overload of AddControl.
      /// </summary>
      protected IControlLayoutItem AddGridCellOther(System.Windows.Forms.Control control, CellProperties cell_properties, ILogicalContainer container, IControlLayout grid)
      {
         LogContainer container_log = container as LogContainer;
         container_log.AddControl(control);
         IControlLayoutItem item = grid.AddControl(control);
         item.CellProperties = cell_properties;
         return item;
      }

      /// <summary>
      /// The inner container of the group box, which holds every control and whose layout carries
      /// m_grid.
      /// </summary>
      protected LogContainer ChildGroupBox
      {
         get
         {
            return m_box.Contents;
         }
      }
   }
}
