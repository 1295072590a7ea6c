/*
 * A dialog that lets the user edit the background colours and the colour style (plain, graduated
 * or horizon) stored in a document. It reads the seven stored colours and the style into private
 * fields when its group box loads. It shows the colours of the current style in up to four shared
 * colour buttons and a preview. On OK or Apply it writes all seven colours and the style back
 * under a lock. Each control change updates the fields first and then calls DisplayValues or
 * SetPreview. A flag, m_changing_controls, stops the events that the dialog raises itself from
 * feeding back into the fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PelvoTor.clr;
using PelvoTor.Gui;
using PelvoTor.Gui.Events;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Utilities;
using PelvoTor.OdViewDll;

namespace PelvoTor.RoamerGUI
{
    /// <summary>
    /// <para>
    /// This dialogue box gives the user control over the base color 
    /// properties of the background of the 3D graphics window. Two 
    /// components can be specified, one for horizontal background 
    /// effects and one for vertical background effects. Within this,
    /// up to four separate colors can be specified depending upon the
    /// graduation mode that is selected.
    /// </para>
    /// </summary>
    public class BackgroundSettingsDlg : LogDialog
    {
        /// <summary>
        /// Grid the controls are placed in.
        /// </summary>
        IControlLayout m_grid;

        // The four possible colour boxes to show
        LogColorButton m_colour1;
        /// <summary>
        /// m_colour1 is shown in every mode; m_colour2 is shown only in Graduated and Horizon
        /// modes; m_colour3 and m_colour4 are shown only in Horizon mode.
        /// </summary>
        LogColorButton m_colour2;
        LogColorButton m_colour3;
        LogColorButton m_colour4;

        // Labels for each colour
        LogLabel m_plain_label;
        /// <summary>
        /// These labels go in column 0, rows 1 to 4, beside the colour buttons in column 2.
        /// DisplayValues removes all seven labels each time it runs and adds back only those for
        /// the current mode.
        /// </summary>
        LogLabel m_grad1_label;
        LogLabel m_grad2_label;
        LogLabel m_horz1_label;
        LogLabel m_horz2_label;
        LogLabel m_horz3_label;
        LogLabel m_horz4_label;

        // The reset button
        LogButton m_reset;

        // The mode determines which is the widest set of labels to use. 
        // This is because we don't want the layout of the dialog to change 
        // depending upon the mode. Instead, it is built for the widest mode
        // 1. the colour buttons are hidden for smaller modes.
        #region Controls that determine mode

        // The gradation mode combo
        LogCombo m_mode_combo;

        // And its associated label
        LogLabel m_mode_label;

        #endregion

        /// <summary>
        /// The preview panel 
        /// </summary>
        BackgroundPreview m_preview;

        #region BackgroundSettingsDlg()
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="state">
        /// The state on which to work
        /// </param>
        /// <param name="parent">
        /// The parent that controls this dialogue, which then can refer to 
        /// this dialogue.
        /// </param>
        public BackgroundSettingsDlg(IDialogParent parent, LcOwDocument state)            
            : base(new LogContainer(), DialogButtons.OK | DialogButtons.Cancel | DialogButtons.Apply, NWString.GetResString("RoamerGUI_BackgroundSettings"), parent)
        {
            // LoadValues, SetDefaults and SaveValues each fetch the background element from this
            // document.
            m_state = state;
            HelpFile = NWHelp.DefaultHelpFile;
            HelpID = NamedHelpIds.htcBackgroundSettings.ToString();

            // m_box must exist before anything below uses ChildGroupBox, since that property reads
            // m_box.Contents.
            m_box = new LogGroupBox();
            ((LogContainer)ChildControl).AddControl(m_box);

            // Every AddGridCell call places its control in this grid, which fills the group box.
            m_grid = ChildGroupBox.Layout.AddGridPanel();
            m_grid.LayoutProperties.Dock = DockPosition.Fill;

            m_colour1 = new LogColorButton();
            m_colour2 = new LogColorButton();
            m_colour3 = new LogColorButton();
            m_colour4 = new LogColorButton();

            m_plain_label = new LogLabel();
            m_plain_label.Text = NWString.GetResString("RoamerGUI.Background.Colour");
            m_grad1_label = new LogLabel();
            m_grad1_label.Text = NWString.GetResString("RoamerGUI.Background.TopColour");
            m_grad2_label = new LogLabel();
            m_grad2_label.Text = NWString.GetResString("RoamerGUI.Background.BottomColour");
            m_horz1_label = new LogLabel();
            m_horz1_label.Text = NWString.GetResString("RoamerGUI.Background.SkyColour");
            m_horz2_label = new LogLabel();
            m_horz2_label.Text = NWString.GetResString("RoamerGUI.Background.HorizonSkyColour");
            m_horz3_label = new LogLabel();
            m_horz3_label.Text = NWString.GetResString("RoamerGUI.Background.HorizonGroundColour");
            m_horz4_label = new LogLabel();
            m_horz4_label.Text = NWString.GetResString("RoamerGUI.Background.GroundColour");

            m_reset = new LogButton();
            m_reset.Text = NWString.GetResString("RoamerGUI.Background.Reset");

            m_mode_combo = new LogCombo();
            m_mode_combo.InsertItem(NWString.GetResString("RoamerGUI.Background.Plain"));
            m_mode_combo.InsertItem(NWString.GetResString("RoamerGUI.Background.Graduated"));
            m_mode_combo.InsertItem(NWString.GetResString("RoamerGUI.Background.Horizon"));

            m_mode_label = new LogLabel();
            m_mode_label.Text = NWString.GetResString("RoamerGUI.Background.Mode");
            // The first DisplayValues call, at the end of the constructor, lays out the labels of
            // this mode, so the grid is sized for the widest labels. OnLoaded later replaces
            // m_mode with the style stored in the document.
            m_mode = FindWidestMode();

            m_preview = new BackgroundPreview();
            // A label of spaces in column 1 keeps a gap between the right-aligned labels in column
            // 0 and the combo and colour buttons in column 2.
            LogLabel blank = new LogLabel();
            blank.Text = "     ";
            // In these CellProperties the first argument is the column and the second is the row,
            // so the mode label, gap and combo share row 0.
            AddGridCell(m_mode_label, new CellProperties(0, 0, 1, 1, AlignH.Right));
            AddGridCell(blank, new CellProperties(1, 0, 1, 1, AlignH.Left));
            AddGridCell(m_mode_combo, new CellProperties(2, 0, 1, 1));

            AddGridCell(m_colour1, new CellProperties(2, 1, 1, 1));
            AddGridCell(m_colour2, new CellProperties(2, 2, 1, 1));
            AddGridCell(m_colour3, new CellProperties(2, 3, 1, 1));
            AddGridCell(m_colour4, new CellProperties(2, 4, 1, 1));

            // The preview sits in column 4 from row 1, level with the colour-button rows; column 3
            // is left empty.
            AddGridCell(m_preview, new CellProperties(4, 1, 1, 4, AlignH.Left, AlignV.Top, NWDirection.Horizontal));

            // A vertical spacer in row 5 separates the colour rows from the reset button in row 6.
            m_grid.AddSpacer().CellProperties = new CellProperties(0, 5, NWDirection.Vertical);

            AddGridCell(m_reset, new CellProperties(0, 6));

            // Reset only changes the fields and the controls; nothing reaches the document until
            // OK or Apply calls SaveValues.
            m_reset.Clicked += new EventHandler(delegate { OnReset(); });

            // OK and Apply both write the fields to the document. No Cancel handler is added here,
            // so changes made since the last Apply are not saved by this class.
            OKClicked += new System.ComponentModel.CancelEventHandler(delegate { SaveValues(); });
            ApplyClicked += new System.ComponentModel.CancelEventHandler(delegate { SaveValues(); });
            // DisplayValues itself assigns the combo index and the button colours, which raise
            // these events. Each handler therefore checks m_changing_controls before it acts.
            m_mode_combo.SelectionUpdated += new Gui.Events.SelectionHandler(delegate { OnModeChange(); });
            m_colour1.SelectedColorChanged += new PelvoTor.Gui.Events.ColorChangeArgs.Handler(delegate { OnColourChange(); });
            m_colour2.SelectedColorChanged += new PelvoTor.Gui.Events.ColorChangeArgs.Handler(delegate { OnColourChange(); });
            m_colour3.SelectedColorChanged += new PelvoTor.Gui.Events.ColorChangeArgs.Handler(delegate { OnColourChange(); });
            m_colour4.SelectedColorChanged += new PelvoTor.Gui.Events.ColorChangeArgs.Handler(delegate { OnColourChange(); });
            // The stored values are read only once the group box has loaded; until then the
            // display uses the widest mode chosen above.
            ChildGroupBox.Loaded += new System.EventHandler(delegate { OnLoaded(); });

            DisplayValues();
        }
        #endregion

        #region FindWidestMode()
        /// <summary>
        /// Works out which mode has the widest set of labels
        /// </summary>
        /// <returns>The widest background mode</returns>
        private LcOpBackground.BackgroundStyle FindWidestMode()
        {
            // Widths are measured in the dialog font, and each mode is scored by its widest label.
            int plain, graduated, horizon;
            Size size;
            size = TextRenderer.MeasureText(m_plain_label.Text, DisplaySettings.DialogFont);
            plain = size.Width;
            size = TextRenderer.MeasureText(m_grad1_label.Text, DisplaySettings.DialogFont);
            graduated = size.Width;
            graduated = Math.Max(graduated, TextRenderer.MeasureText(m_grad2_label.Text, DisplaySettings.DialogFont).Width);
            size = TextRenderer.MeasureText(m_horz1_label.Text, DisplaySettings.DialogFont);
            horizon = size.Width;
            horizon = Math.Max(horizon, TextRenderer.MeasureText(m_horz2_label.Text, DisplaySettings.DialogFont).Width);
            horizon = Math.Max(horizon, TextRenderer.MeasureText(m_horz3_label.Text, DisplaySettings.DialogFont).Width);
            horizon = Math.Max(horizon, TextRenderer.MeasureText(m_horz4_label.Text, DisplaySettings.DialogFont).Width);

            // Plain or Graduated wins only when it is strictly wider than both other modes, so any
            // tie falls to Horizon. For example, plain 60, graduated 80 and horizon 80 returns
            // Horizon.
            if ((plain > graduated) && (plain > horizon))
                return LcOpBackground.BackgroundStyle.Plain;
            else if ((graduated > plain) && (graduated > horizon))
                return LcOpBackground.BackgroundStyle.Graduated;
            else
                return LcOpBackground.BackgroundStyle.Horizon;
        }
        #endregion

        #region LoadValues()
        /// <summary>
        /// Loads the settings from the LcOpBackgroundElement into the dialogue
        /// </summary>
        private void LoadValues()
        {
            // All seven colours are read whatever the stored style is, so switching modes in the
            // combo shows the stored colours of that mode. The pairing of m_horz_colour_1..4 with
            // HorizSkyRight, HorizSkyLeft, HorizGnd and HorizGndLeft must match the pairing in
            // SaveValues and SetDefaults.
            LcOpBackgroundElement bg = LcOpBackgroundElement.Get(m_state);
            LcOpBackground settings = bg.GetSettings();
            m_plain_colour = Converter.ColourVectorToSystemColour(settings.GetColour(LcOpBackground.ColourIndex.Plain));
            m_grad_colour_1 = Converter.ColourVectorToSystemColour(settings.GetColour(LcOpBackground.ColourIndex.GradTop));
            m_grad_colour_2 = Converter.ColourVectorToSystemColour(settings.GetColour(LcOpBackground.ColourIndex.GradBottom));
            m_horz_colour_1 = Converter.ColourVectorToSystemColour(settings.GetColour(LcOpBackground.ColourIndex.HorizSkyRight));
            m_horz_colour_2 = Converter.ColourVectorToSystemColour(settings.GetColour(LcOpBackground.ColourIndex.HorizSkyLeft));
            m_horz_colour_3 = Converter.ColourVectorToSystemColour(settings.GetColour(LcOpBackground.ColourIndex.HorizGnd));
            m_horz_colour_4 = Converter.ColourVectorToSystemColour(settings.GetColour(LcOpBackground.ColourIndex.HorizGndLeft));
            // DisplayValues uses this style's integer value as the combo index, so the enum order
            // must match the combo items: Plain, Graduated, Horizon.
            m_mode = settings.GetStyle();
        }
        #endregion

        #region DisplayValues()
        /// <summary>
        /// Sets the state of the dialogue to reflect the current values
        /// </summary>
        private void DisplayValues()
        {
            // Without this flag, each SelectedColor assignment below would run OnColourChange
            // while the other buttons still hold old colours. For example, in Graduated mode,
            // setting m_colour1 would copy the stale m_colour2 into m_grad_colour_2 before
            // m_colour2 is updated.
            m_changing_controls = true;
            m_mode_combo.SelectedIndex = (int)m_mode;
            // Buttons 2 to 4 are hidden first and then shown again only for the modes that use
            // them.
            m_colour2.Hidden = true;
            m_colour3.Hidden = true;
            m_colour4.Hidden = true;

            // Removing all seven labels before adding back the current mode's stops labels from
            // earlier modes from staying in column 0.
            ChildGroupBox.RemoveControl(m_plain_label);
            ChildGroupBox.RemoveControl(m_grad1_label);
            ChildGroupBox.RemoveControl(m_grad2_label);
            ChildGroupBox.RemoveControl(m_horz1_label);
            ChildGroupBox.RemoveControl(m_horz2_label);
            ChildGroupBox.RemoveControl(m_horz3_label);
            ChildGroupBox.RemoveControl(m_horz4_label);

            switch (m_mode)
            {
                case LcOpBackground.BackgroundStyle.Plain:
                    m_colour1.SelectedColor = m_plain_colour;
                    AddGridCell(m_plain_label, new CellProperties(0, 1, 1, 1, AlignH.Right));
                    break;
                case LcOpBackground.BackgroundStyle.Graduated:
                    m_colour2.Hidden = false;
                    m_colour1.SelectedColor = m_grad_colour_1;
                    m_colour2.SelectedColor = m_grad_colour_2;
                    AddGridCell(m_grad1_label, new CellProperties(0, 1, 1, 1, AlignH.Right ));
                    AddGridCell(m_grad2_label, new CellProperties(0, 2, 1, 1, AlignH.Right ));
                    break;
                case LcOpBackground.BackgroundStyle.Horizon:
                    m_colour2.Hidden = false;
                    m_colour3.Hidden = false;
                    m_colour4.Hidden = false;
                    m_colour1.SelectedColor = m_horz_colour_1;
                    m_colour2.SelectedColor = m_horz_colour_2;
                    m_colour3.SelectedColor = m_horz_colour_3;
                    m_colour4.SelectedColor = m_horz_colour_4;
                    AddGridCell(m_horz1_label, new CellProperties(0, 1, 1, 1, AlignH.Right ));
                    AddGridCell(m_horz2_label, new CellProperties(0, 2, 1, 1, AlignH.Right ));
                    AddGridCell(m_horz3_label, new CellProperties(0, 3, 1, 1, AlignH.Right ));
                    AddGridCell(m_horz4_label, new CellProperties(0, 4, 1, 1, AlignH.Right ));
                    break;
            }

            // The grid is re-laid out because the set of labels and visible buttons has just
            // changed.
            ChildGroupBox.RefreshLayout();

            // The preview takes its colours from the fields, not from the buttons.
            SetPreview();
            m_changing_controls = false;
        }
        #endregion

        #region SetDefaults()
        /// <summary>
        /// Sets the controls to the default values
        /// </summary>
        private void SetDefaults()
        {
            // Default colours come from the stored settings object, but only into the fields; the
            // document is unchanged.
            LcOpBackgroundElement bg = LcOpBackgroundElement.Get(m_state);
            LcOpBackground settings = bg.GetSettings();
            m_plain_colour = Converter.ColourVectorToSystemColour(settings.GetDefaultColour(LcOpBackground.ColourIndex.Plain));
            m_grad_colour_1 = Converter.ColourVectorToSystemColour(settings.GetDefaultColour(LcOpBackground.ColourIndex.GradTop));
            m_grad_colour_2 = Converter.ColourVectorToSystemColour(settings.GetDefaultColour(LcOpBackground.ColourIndex.GradBottom));
            m_horz_colour_1 = Converter.ColourVectorToSystemColour(settings.GetDefaultColour(LcOpBackground.ColourIndex.HorizSkyRight));
            m_horz_colour_2 = Converter.ColourVectorToSystemColour(settings.GetDefaultColour(LcOpBackground.ColourIndex.HorizSkyLeft));
            m_horz_colour_3 = Converter.ColourVectorToSystemColour(settings.GetDefaultColour(LcOpBackground.ColourIndex.HorizGnd));
            m_horz_colour_4 = Converter.ColourVectorToSystemColour(settings.GetDefaultColour(LcOpBackground.ColourIndex.HorizGndLeft));
            // The style is read back from the document, not from the combo. So if the stored style
            // is Plain and the user has picked Horizon, Reset returns the dialog to Plain with
            // default colours.
            m_mode = settings.GetStyle() ;
            DisplayValues();
        }
        #endregion

        #region OnModeChange() 
        /// <summary>
        /// Called when the mode combo is updated
        /// </summary>
        private void OnModeChange()
        {
            // The event was raised by DisplayValues setting SelectedIndex, so m_mode already
            // matches the combo.
            if (m_changing_controls)
            {
                return;
            }

            // The combo index maps straight onto the style enum (0 Plain, 1 Graduated, 2 Horizon).
            m_mode = (PelvoTor.clr.LcOpBackground.BackgroundStyle)m_mode_combo.SelectedIndex;
            DisplayValues();
        }
        #endregion

        #region OnColourChange()
        /// <summary>
        /// Called when any of the colour buttons is updated
        /// </summary>
        private void OnColourChange()
        {
            // The buttons are shared between modes, so only the fields of the current mode are
            // copied, and the other modes keep their colours. Every visible button is copied, not
            // just the one that changed.
            if (!m_changing_controls)
            {
                switch (m_mode)
                {
                    case LcOpBackground.BackgroundStyle.Plain:
                        m_plain_colour = m_colour1.SelectedColor;
                        break;
                    case LcOpBackground.BackgroundStyle.Graduated:
                        m_grad_colour_1 = m_colour1.SelectedColor;
                        m_grad_colour_2 = m_colour2.SelectedColor;
                        break;
                    case LcOpBackground.BackgroundStyle.Horizon:
                        m_horz_colour_1 = m_colour1.SelectedColor;
                        m_horz_colour_2 = m_colour2.SelectedColor;
                        m_horz_colour_3 = m_colour3.SelectedColor;
                        m_horz_colour_4 = m_colour4.SelectedColor;
                        break;
                }
                SetPreview();
            }
        }
        #endregion

        #region OnReset() 
        /// <summary>
        /// Called when the reset button is clicked - calls SetDefaults
        /// </summary>
        private void OnReset()
        {
            SetDefaults();
        }
        #endregion

        #region SaveValues()
        /// <summary>
        /// Saves the current settings to the state
        /// </summary>
        private void SaveValues()
        {
            // The lock covers the element's whole edit and is released when the using block ends.
            using (LcOpAutoLock l = new LcOpAutoLock(LcOpBackgroundElement.GetClass(), m_state))
            {
                LcOpBackgroundElement bg = LcOpBackgroundElement.Edit(m_state, l.op_LcOpLock());
                // If Edit returns null, nothing is written and no error is reported.
                if (bg != null)
                {
                    // All seven colours are written whatever the chosen style is, so colours
                    // edited under other modes during this session are saved too.
                    LcOpBackground settings = bg.EditSettings();
                    settings.SetStyle(m_mode);
                    settings.SetColour(LcOpBackground.ColourIndex.Plain, Converter.SystemColourToColourVector(m_plain_colour));
                    settings.SetColour(LcOpBackground.ColourIndex.GradTop, Converter.SystemColourToColourVector(m_grad_colour_1));
                    settings.SetColour(LcOpBackground.ColourIndex.GradBottom, Converter.SystemColourToColourVector(m_grad_colour_2));
                    settings.SetColour(LcOpBackground.ColourIndex.HorizSkyRight, Converter.SystemColourToColourVector(m_horz_colour_1));
                    settings.SetColour(LcOpBackground.ColourIndex.HorizSkyLeft, Converter.SystemColourToColourVector(m_horz_colour_2));
                    settings.SetColour(LcOpBackground.ColourIndex.HorizGnd, Converter.SystemColourToColourVector(m_horz_colour_3));
                    settings.SetColour(LcOpBackground.ColourIndex.HorizGndLeft, Converter.SystemColourToColourVector(m_horz_colour_4));
                }
            }
        }
        #endregion

        #region OnLoaded()
        /// <summary>
        /// Called when the controls has been loaded.  
        /// </summary>
        private void OnLoaded()
        {
            // Loading and redisplaying replaces the widest-mode layout from the constructor with
            // the stored style and colours.
            LoadValues();
            DisplayValues();
        }
        #endregion

        #region SetPreview()
        /// <summary>
        /// Sets the values in the preview panel to represent that set in the 
        /// dialogue box
        /// </summary>
        private void SetPreview()
        {
            // Only the colours the mode uses are assigned. In Plain mode, for example, Colour2 to
            // Colour4 keep whatever values they last had.
            switch (m_mode)
            {
                case LcOpBackground.BackgroundStyle.Plain:
                    m_preview.Colour1 = m_plain_colour;
                    break;
                case LcOpBackground.BackgroundStyle.Graduated:
                    m_preview.Colour1 = m_grad_colour_1;
                    m_preview.Colour2 = m_grad_colour_2;
                    break;
                case LcOpBackground.BackgroundStyle.Horizon:
                    m_preview.Colour1 = m_horz_colour_1;
                    m_preview.Colour2 = m_horz_colour_2;
                    m_preview.Colour3 = m_horz_colour_3;
                    m_preview.Colour4 = m_horz_colour_4;
                    break;
            }
            // The mode is assigned after the colours, so the preview gets the colours for the new
            // mode before its mode changes.
            m_preview.Mode = m_mode;
        }
        #endregion

        #region AddGridCell(IL_C,CP),AddGridCellOther(IL_C,CP)
        /// <summary>
        /// Helper function to add a control into the grid control
        /// </summary>
        /// <param name="control">The control to add to the grid.</param>
        /// <param name="cell_properties">The properties of th cell.</param>
        /// <returns>The new item in the grid</returns>
        protected IControlLayoutItem AddGridCell(ILogicalControl control,
            CellProperties cell_properties)
        {
            // This overload takes logical controls; the one below takes WinForms controls. Both
            // add to ChildGroupBox and m_grid.
            return AddGridCellOther(control, cell_properties, ChildGroupBox, m_grid);
        }

        protected IControlLayoutItem AddGridCellOther(ILogicalControl control,
            CellProperties cell_properties,
            ILogicalContainer container,
            IControlLayout grid)
        {
            // The control is added to the container first and then to the layout grid, and only
            // then are its cell properties set.
            container.AddControl(control);
            IControlLayoutItem item = grid.AddControl(control);
            item.CellProperties = cell_properties;
            return item;
        }
        #endregion

        #region AddGridCell(WF_C,CP),AddGridCellOther(WF_C,CP)
        /// <summary>
        /// Helper function to add a control into the grid control
        /// </summary>
        /// <param name="control">The control to add to the grid.</param>
        /// <param name="cell_properties">The properties of th cell.</param>
        /// <returns>Returns an IControlLayoutItem.</returns>
        protected IControlLayoutItem AddGridCell(System.Windows.Forms.Control control,
                                                 CellProperties cell_properties)
        {
            return AddGridCellOther(control, cell_properties, ChildGroupBox, m_grid);
        }

        protected IControlLayoutItem AddGridCellOther(System.Windows.Forms.Control control,
                                                      CellProperties cell_properties,
                                                      ILogicalContainer container,
                                                      IControlLayout grid)
        {
            // The 'as' cast gives null for any container that is not a LogContainer. The
            // AddGridCell callers always pass ChildGroupBox, which is one.
            LogContainer lc = container as LogContainer;
            lc.AddControl(control);
            IControlLayoutItem item = grid.AddControl(control);
            item.CellProperties = cell_properties;
            return item;
        }
        #endregion

        #region ChildGroupBox 
        /// <summary>
        /// The child group box into which all controls are placed.
        /// </summary>
        protected LogContainer ChildGroupBox
        {
            // The group box's inner container holds all the controls; it is reached through m_box,
            // which the constructor assigns first.
            get { return m_box.Contents; }
        }
        #endregion

        /// <summary>
        /// The dialogue state.
        /// </summary>
        private LcOwDocument m_state;

        #region Values of the backgrounds
        // The values of the background colours
        private Color m_plain_colour;
        private Color m_grad_colour_1;
        private Color m_grad_colour_2;
        private Color m_horz_colour_1;
        private Color m_horz_colour_2;
        private Color m_horz_colour_3;
        private Color m_horz_colour_4;
        /// <summary>
        /// The current style is also used as the combo index, and it picks which fields the colour
        /// buttons edit.
        /// </summary>
        private LcOpBackground.BackgroundStyle m_mode;
        /// <summary>
        /// True while DisplayValues is updating the controls, so OnModeChange and OnColourChange
        /// ignore the events it raises.
        /// </summary>
        private bool m_changing_controls;
        #endregion

        /// <summary>
        /// The outer group box is added to the dialog's LogContainer; ChildGroupBox exposes its
        /// contents.
        /// </summary>
        private LogGroupBox m_box;
    }
}
