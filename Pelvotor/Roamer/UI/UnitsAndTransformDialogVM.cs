/*
 * Holds the shared state for a dialog that edits model units and a 3D transform, leaving the
 * write-back to a subclass's Apply. Subclasses call InitUnits and InitTransform after
 * construction. InitTransform factors the incoming transform into translation, an axis-and-angle
 * rotation, scale and scale orientation, builds the editable sub-view-models and subscribes to
 * their changes. Edits set UnitsChanged or TransformChanged, which drive the multi-file warning,
 * and MakeTransform recombines the edited pieces, keeping the original scale orientation, into one
 * transform.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Syncfusion.Data.Extensions;

namespace Autodesk.Pelvotor.Roamer.UI
{
    using LcOaUnit = PelvoTor.clr.LcOaUnit;
    public abstract class UnitsAndTransformDialogVM : BaseVM
    {
        public enum RotateAxisType
        {
            X,
            Y,
            Z,
            Custom
        }

        public string UnitsSectionHeading =>
            ModelIs3D ? UIStrings.ModelUnits : UIStrings.SheetUnits;

        public bool UsingCustomAxis =>
            RotateAbout.Value == RotateAxisType.Custom;
    
        LocalisedEnum<Units> m_model_units;
        public LocalisedEnum<Units> ModelUnits 
        { 
            get => m_model_units;
            set
            {
                // Every assignment through this setter counts as a change, even the same value;
                // InitUnits writes the field directly so the initial selection does not.
                m_model_units = value;
                UnitsChanged = true;
                OnPropertyChanged(nameof(ModelUnits));
                OnPropertyChanged(nameof(ShowMultiEditWarning));
            }
        }

        public List<LocalisedEnum<Units>> Units { get; set; }
        public List<LocalisedEnum<RotateAxisType>> RotationAxes { get; set; }

        LocalisedEnum<RotateAxisType> m_rotate_about;
        public LocalisedEnum<RotateAxisType> RotateAbout
        {
            get => m_rotate_about;
            set
            {
                m_rotate_about = value;

                // Choosing X, Y or Z overwrites the axis vector; choosing Custom rewrites the
                // current vector as a unit vector. RotationAxis must already exist, so this only
                // works after InitTransform.
                RotationAxis.Value = ActiveRotationAxis();

                OnPropertyChanged(nameof(RotateAbout));
                OnPropertyChanged(nameof(UsingCustomAxis));
            }
        }


        public bool ModelIs3D { get; private set; }
    
        protected Rotation3D ScaleOrientation { get; set; }
    
        public string DialogTitle { get; private set; }

        protected bool UnitsChanged { get; set; } = false;

        protected bool TransformChanged { get; set; } = false;

        public bool ShowUnits { get; private set; }

        public bool ShowTransform { get; private set; }

        public int NumberOfFileSelected { get; protected set; } = 0;

        public bool MultipleTransformValues { get; protected set; }

        public bool TranslationExpanded { get; set; }

        public Point3DUnitVm Translation { get; private set; }


        public bool RotationExpanded { get; set; }

        public AngularUnitVm RotationAngle { get; set; }

        public Vector3DVm RotationAxis { get; private set; }


        public bool ScaleExpanded { get; set; }

        public Vector3DVm Scale { get; private set; }

        /// <summary>
        /// The warning shows only when more than one file is selected and something has been
        /// edited.
        /// </summary>
        public bool ShowMultiEditWarning => NumberOfFileSelected > 1 &&
                    (UnitsChanged || TransformChanged);

        public String MultiEditWarningMessage { get; private set; }
    
        protected UnitsAndTransformDialogVM(String dialog_title)
            : base(nameof(UnitsAndTransformDialogVM))
        {
            // One localised entry per Units value, named by LcOaUnit.UnitFormatToStr through
            // MakeEnumValue.
            Units = Enum.GetValues(typeof(Units))
                .ToList<Units>().Select(v => MakeEnumValue(v))
                .ToList();

            DialogTitle = dialog_title;
        }

        public abstract void Apply();

        protected void InitUnits(Units current_units, bool multiple_different_values)
        {
            ShowUnits = true;

            // When the files disagree the selection is null, so no unit is shown until the user
            // picks one.
            m_model_units = multiple_different_values ? null :
                    Units.Find((v) => v.Value == current_units);
        }

        protected void InitTransform(Transform3D transform, bool multiple_different_values)
        {
            ShowTransform = true;

            Transform3DComponents components = transform.Factor();
            
            MultipleTransformValues = multiple_different_values;
            
            Translation = new Point3DUnitVm(false);
            Translation.Value = components.Translation.ToPoint3D();
            // A tolerance of 0 makes this an exact comparison, so any nonzero translation opens
            // the section.
            TranslationExpanded = !components.Translation.TolerantEquals(new Autodesk.Pelvotor.Api.Vector3D(0, 0, 0), 0); // Initialize tranlsation section visibility.

            AxisAndAngleResult rotation = components.Rotation.ToAxisAndAngle();

            // Only an axis whose direction equals X, Y or Z gets a named entry; any other axis is
            // Custom.
            var current_rotation_axis = FindRotationAxis(rotation.Axis);
            
            RotationAxes = LocalisedEnum<RotateAxisType>.Create("RoamerUI");
            // The field is set directly because the setter would write into RotationAxis, which is
            // created below.
            m_rotate_about = RotationAxes.Find((v) => v.Value == current_rotation_axis);
    
            RotationAngle = new AngularUnitVm("RotationAngle", false);
            RotationAngle.Value = rotation.Angle;
            
            RotationAxis = new Vector3DVm(rotation.Axis.ToVector3D(), false);

            RotationExpanded = !(rotation.Angle == 0); // Initialize rotation section visibility.

            Scale = new Vector3DVm(components.Scale, true);

            ScaleExpanded = !components.Scale.TolerantEquals(
                     new Autodesk.Pelvotor.Api.Vector3D(1.0, 1.0, 1.0), 0); // Initialize scale section visibility.

            ScaleOrientation = components.ScaleOrientation;

            // ModelIs3D is only set here, so UnitsSectionHeading depends on InitTransform having
            // been called.
            ModelIs3D = Autodesk.Pelvotor.Api.Application.MainDocument.ActiveSheet.SheetType == SheetType.Is3D;
            // Uses NumberOfFileSelected, so a subclass must set it before calling this method.
            MultiEditWarningMessage = string.Format(UIStrings.ResolveExplicit("RoamerUI_EditingMultipleFiles"),
                NumberOfFileSelected);

            // Handlers are attached last so the initial values assigned above do not mark the
            // transform as changed.
            Translation.PropertyChanged += Transform_PropertyChanged;
            RotationAngle.PropertyChanged += Transform_PropertyChanged;
            RotationAxis.PropertyChanged += Transform_PropertyChanged;
            Scale.PropertyChanged += Transform_PropertyChanged;
        }
    
        protected Transform3D MakeTransform()
        {
            // Factoring a default transform just supplies a components object; all four fields are
            // overwritten below.
            var components = new Transform3D().Factor();
    
            components.Translation = Translation.Value.ToVector3D();
            // The edited axis vector is normalised into a unit vector before it is paired with the
            // angle.
            components.Rotation = new Rotation3D(new UnitVector3D(RotationAxis.Value), RotationAngle.Value);
            components.Scale = Scale.Value;
            components.ScaleOrientation = ScaleOrientation;

            return components.Combine();
        }

        private LocalisedEnum<Units> MakeEnumValue(Units unit)
        {
            string enum_name;
            LcOaUnit.UnitFormatToStr(unit, out enum_name);
            return new LocalisedEnum<Units>(enum_name, unit);
        }

        RotateAxisType FindRotationAxis(UnitVector3D v)
        {
            if (v.DirectionEquals(UnitVector3D.UnitX))
                return RotateAxisType.X;
            if (v.DirectionEquals(UnitVector3D.UnitY))
                return RotateAxisType.Y;
            if (v.DirectionEquals(UnitVector3D.UnitZ))
                return RotateAxisType.Z;

            return RotateAxisType.Custom;
        }

        /// <summary>
        /// Any change in any of the four sub-view-models sets the flag, and nothing here ever
        /// clears it.
        /// </summary>
        void Transform_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TransformChanged = true;
            OnPropertyChanged(nameof(ShowMultiEditWarning));
        }

        UnitVector3D ActiveRotationAxis()
        {
            // Any value other than X, Y or Z falls back to the edited axis vector.
            switch (RotateAbout.Value)
            {
            case RotateAxisType.X:
                return UnitVector3D.UnitX;
            case RotateAxisType.Y:
                return UnitVector3D.UnitY;
            case RotateAxisType.Z:
                return UnitVector3D.UnitZ;
            case RotateAxisType.Custom:
            default:
                return new UnitVector3D(RotationAxis.Value);
            }
        }
    }
}
