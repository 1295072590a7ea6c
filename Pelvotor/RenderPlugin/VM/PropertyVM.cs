// The program's own missing class Autodesk.Pelvotor.RenderPlugin.VM.PropertyVM (no file held it; 010's
// PropertyVM classes are the properties panel's and the property sets dialog's), written from its
// callers (the light view model): one row of the lights tab's property grid: its label, how it is
// edited (Type), which light setting it is (Tag), its value and unit, whether it can be edited, shows a
// colour swatch or a "..." button. A new value set on the row is handed to the row's callback, which
// writes it to the light.
using System;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.RenderPlugin.VM
{
    public class PropertyVM : BaseVM
    {
        public enum PropertyType
        {
            Text,
            DoubleText,
            Boolean,
            Customization
        }

        public enum PropertyTag
        {
            General_Name,
            General_Type,
            General_Status,
            General_Glyph_Display,
            General_Plot_Glyph,
            General_Hostpot_Angle,
            General_Falloff_Angle,
            General_Filter_Color,
            General_Lamp_Intensity,
            General_Lamp_Color,
            General_Resulting_Color,
            General_Web_File,
            General_Rotate_X,
            General_Rotate_Y,
            General_Rotate_Z,
            Geometry_Position_X,
            Geometry_Position_Y,
            Geometry_Position_Z,
            Geometry_Target_X,
            Geometry_Target_Y,
            Geometry_Target_Z,
            Geometry_Targeted,
            Geometry_Direction_X,
            Geometry_Direction_Y,
            Geometry_Direction_Z,
            Attenuation_Type
        }

        private readonly Action<PropertyVM> m_callback;
        private object m_value;
        private bool m_is_editable = true;
        private bool m_has_color;
        private bool m_has_button;

        public PropertyVM(string name, PropertyType type, PropertyTag tag)
            : this(name, type, tag, null, null, null)
        {
        }

        public PropertyVM(string name, PropertyType type, PropertyTag tag, object value)
            : this(name, type, tag, value, null, null)
        {
        }

        public PropertyVM(string name, PropertyType type, PropertyTag tag, object value, Action<PropertyVM> callback)
            : this(name, type, tag, value, null, callback)
        {
        }

        public PropertyVM(string name, PropertyType type, PropertyTag tag, object value, string unit)
            : this(name, type, tag, value, unit, null)
        {
        }

        public PropertyVM(string name, PropertyType type, PropertyTag tag, object value, string unit, Action<PropertyVM> callback)
            : base("PropertyVM")
        {
            Name = name;
            Type = type;
            Tag = tag;
            m_value = value;
            Unit = unit;
            m_callback = callback;
        }

        public string Name { get; private set; }
        public PropertyType Type { get; private set; }
        public PropertyTag Tag { get; private set; }
        public string Unit { get; private set; }

        public object Value
        {
            get { return m_value; }
            set
            {
                if (Equals(m_value, value))
                    return;
                m_value = value;
                OnPropertyChanged(nameof(Value));
                m_callback?.Invoke(this);
            }
        }

        public bool IsEditable
        {
            get { return m_is_editable; }
            set
            {
                if (m_is_editable != value)
                {
                    m_is_editable = value;
                    OnPropertyChanged(nameof(IsEditable));
                }
            }
        }

        public bool HasColor
        {
            get { return m_has_color; }
            set
            {
                if (m_has_color != value)
                {
                    m_has_color = value;
                    OnPropertyChanged(nameof(HasColor));
                }
            }
        }

        public bool HasButton
        {
            get { return m_has_button; }
            set
            {
                if (m_has_button != value)
                {
                    m_has_button = value;
                    OnPropertyChanged(nameof(HasButton));
                }
            }
        }
    }
}
