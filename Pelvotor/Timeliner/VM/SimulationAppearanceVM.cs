using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using Autodesk.Pelvotor.Api.Timeliner;
using Autodesk.Pelvotor.Gui.Generic;
using Microsoft.Practices.Prism.Commands;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    /// <summary>
    /// View Model of SimulationAppearance
    /// </summary>
    public class SimulationAppearanceVM : NameBaseVM
    {
        private Color m_color;
        private double m_transparancy;

        private ICommand m_pick_color;
        /// <summary>
        /// Using the model to create the View Model
        /// A copy of the original object is saved
        /// Then the properties from the copy are assigned to the properties in the VM, to ensure no listeners are triggered
        /// </summary>
        /// <param name="original_object"></param>
        public SimulationAppearanceVM(SimulationAppearance original_object, INameValidator validator, int original_index)
            : base(validator)
        {
            // The view model only ever edits this copy, so the original stays untouched until a
            // caller decides to apply EditableCopy.
            m_editable_copy = original_object.CreateCopy();
            m_original_index = original_index;
            // Model colour channels are taken as scRGB floats in 0..1 with full alpha, matching
            // how the Colour setter writes ScR, ScG and ScB back.
            m_color = Color.FromScRgb(1.0f, (float)EditableCopy.Color.R, (float)EditableCopy.Color.G, (float)EditableCopy.Color.B);
            // Fields are set directly rather than through the properties so that no change
            // notifications fire during construction.
            m_transparancy = EditableCopy.Transparency;
            SetNameFromModel(EditableCopy.DisplayName);
        }

        /// <summary>
        /// A copy of the original object
        /// Changes made through this VM are applied to the copy, not to the original one
        /// </summary>
        private SimulationAppearance m_editable_copy;
        public SimulationAppearance EditableCopy { get { return m_editable_copy; } }

        private int m_original_index;
        public int OriginalIndex { get { return m_original_index; } }

        #region color


        /// <summary>
        /// The colour of the status visualisation
        /// </summary>
        public Color Colour
        {
            get { return m_color; }
            set
            {
                if (m_color != value)
                {
                    // The model copy is written before the field so both hold the same colour when
                    // listeners react to the notification.
                    m_editable_copy.Color = new Autodesk.Pelvotor.Api.Color(value.ScR, value.ScG, value.ScB);
                    m_color = value;
                    OnPropertyChanged(Autodesk.Pelvotor.Gui.Utilities.PropertyUtils.GetName(() => this.Colour));
                }
            }
        }

        /// <summary>
        /// The command to resolve the change in color - called from the colour picker
        /// </summary>
        public ICommand PickColor
        {
            get
            {
                if (m_pick_color == null)
                {
                    // The command is created lazily and cached, so every binding shares one
                    // instance.
                    m_pick_color = new DelegateCommand<object>(p =>
                    {
                        ColorDialog c = new ColorDialog();
                        // Custom colours are loaded before the dialog opens and stored only after
                        // OK, so a cancelled dialog records nothing.
                        CustomColorUtils.SetCustomColors(c);
                        if (c.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // The dialog returns 0..255 bytes; FromRgb turns them into the same
                            // colour space the setter writes to the model.
                            this.Colour = Color.FromRgb(c.Color.R, c.Color.G, c.Color.B);

                            // this is a bit of a cludge - but its ok since this function is only called from one palace, now it will always record your new custom colours (which are never saved to file)
                            CustomColorUtils.SaveCustomColorSelections(c);
                        }
                    });
                }
                return m_pick_color;
            }
        }
        #endregion

        #region Transparency
        /// <summary>
        /// The transparency of the 3d model appearance (0.00-1.00)
        /// For this appearance, this is how transparent the model should become
        /// </summary>
        public double Transparency
        {
            get { return m_transparancy; }
            set
            {
                // An exact double comparison, so any tiny difference still counts as a change and
                // is written to the copy.
                if (m_transparancy != value)
                {
                    m_editable_copy.Transparency = value;
                    m_transparancy = value;
                    OnPropertyChanged(Autodesk.Pelvotor.Gui.Utilities.PropertyUtils.GetName(() => this.Transparency));
                    // Opacity and IntTransparency are derived from this value, so they must be
                    // raised together or bound controls go stale.
                    OnPropertyChanged(Autodesk.Pelvotor.Gui.Utilities.PropertyUtils.GetName(() => this.Opacity));
                    OnPropertyChanged(Autodesk.Pelvotor.Gui.Utilities.PropertyUtils.GetName(() => this.IntTransparency));
                }
            }
        }

        /// <summary>
        /// The current transparency as an integer value (0-100)
        /// </summary>
        public double IntTransparency
        {
            // Example: transparency 0.456 reads as 46.
            get { return Math.Round(100 * m_transparancy); }
            // Dividing by 100 stores the full precision, so setting 45.6 keeps 0.456 and does not
            // round.
            set { Transparency = (value / 100); }
        }

        public double Opacity
        {
            get { return 1 - Transparency; }
        }

        private DelegateCommand<double?> m_change_transparency;
        public ICommand ChangeIntTransparency
        {
            get
            {
                if (m_change_transparency == null)
                {
                    // A null parameter becomes 0, making the appearance fully opaque.
                    m_change_transparency = new DelegateCommand<double?>(p => { this.IntTransparency = p.GetValueOrDefault(); });
                }
                return m_change_transparency;
            }
        }
        #endregion

        #region Name

        protected override void UpdateNameToModel(string newName)
        {
            // The model is written only when the name really differs, which avoids a redundant
            // notification.
            if (newName != m_editable_copy.DisplayName)
            {
                m_editable_copy.DisplayName = newName;
                SetNameFromModel(newName);
            }
        }
        #endregion

        // if the model is updated externally, we need to update the view model

        /// <summary>
        /// This will update the View Model to match the incomming model, WITHOUT updating the underlying model object (which is fine as this is used for the update case)
        /// </summary>
        /// <param name="newModel"></param>
        public void UpdateProperties(SimulationAppearance newModel)
        {
            SetNameFromModel(newModel.DisplayName);
            // Like the constructor, this reads the model channels as scRGB floats, but it goes
            // through the Colour setter and so also writes the colour back into the copy.
            Colour = Color.FromScRgb(1.0f, (float)newModel.Color.R, (float)newModel.Color.G, (float)newModel.Color.B);
            // Transparency also goes through the setter, so the copy is rewritten and all three
            // transparency notifications fire.
            Transparency = newModel.Transparency;
        }
    }
}
