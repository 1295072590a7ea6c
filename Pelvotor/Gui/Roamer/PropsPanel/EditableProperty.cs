/*
 * Adds in-place editing to a string property row. Turning IsEditing on builds a typed edit buffer
 * from the PropertyVM's data. Save turns the buffer into display text, ends editing and hands the
 * new data to the PropertyVM. Each buffer holds a VariantData, replaces it whole on every set, and
 * links back to its row through Owner.
 */
using Autodesk.Pelvotor.Api;
using System;

namespace Autodesk.Pelvotor.Gui.Roamer.PropsPanel
{
    using Autodesk.Pelvotor.Api.Interop;
    using LcOaUnitProps = PelvoTor.clr.LcOaUnitProps;
    using Autodesk.Pelvotor.Roamer.UI.PropsPanel;

    public class EditableProperty : StringProperty
    {
        public EditableProperty(string value, PropertyVM prop)
            : base(value)
        {
            m_prop = prop;
        }

        public bool IsEditing
        {
            get
            {
                return m_isEditing;
            }
            set
            {
                m_isEditing = value;
                // Only entering edit mode builds a new buffer; leaving it keeps the last buffer.
                if (m_isEditing)
                {
                    CreateEditableData();
                }
                OnPropertyChanged("IsEditing");
                OnPropertyChanged("Editable");
            }
        }

        public EditableData Editable
        {
            get
            {
                return m_edit;
            }
        }

        /// <summary>
        /// Needs the buffer created when editing began. The display text is refreshed from that
        /// buffer before the data is passed on.
        /// </summary>
        public void Save()
        {
            Text = PropertyVM.DataString(m_edit.Data);
            IsEditing = false;

            m_prop.Save(m_edit.Data);
        }

        private void CreateEditableData()
        {
            switch (m_prop.Data.DataType)
            {
                case VariantDataType.DisplayString:
                    m_edit = new EditableStringData(m_prop.Data);
                    break;
                case VariantDataType.Boolean:
                    m_edit = new EditableBoolData(m_prop.Data);
                    break;
                case VariantDataType.Double:
                    m_edit = new EditableFloatData(m_prop.Data);
                    break;
                case VariantDataType.Int32:
                    m_edit = new EditableIntData(m_prop.Data);
                    break;
                // Other data types cannot be edited: the flag is cleared and no buffer is built,
                // though both change notifications are still raised.
                default:
                    m_isEditing = false;
                    break;
            }
            if (m_edit != null)
                m_edit.Owner = this;
            return;
        }

        private PropertyVM m_prop;
        private EditableData m_edit;
        private bool m_isEditing;
    }

    public class EditableUriProperty : EditableProperty
    {
        public Uri Link { get; set; }
        /// <summary>
        /// new Uri needs an absolute URI string and throws UriFormatException otherwise.
        /// </summary>
        public EditableUriProperty(string value, PropertyVM prop) : base(value, prop)
        {
            Link = new Uri(value);
        }
    }

    public abstract class EditableData
    {
        public EditableProperty Owner { get; internal set; }

        public Api.VariantData Data
        {
            get { return m_data; }
        }

        public EditableData(VariantData data)
        {
            m_data = data;
        }

        /// <summary>
        /// Replaced, never mutated, by the typed Value setters, so Data always holds the last value
        /// set.
        /// </summary>
        protected VariantData m_data;
    }

    public class EditableBoolData : EditableData
    {
        public bool Value
        {
            get
            {
                return m_data.ToBoolean();
            }
            set
            {
                m_data = VariantData.FromBoolean(value);
            }
        }

        public EditableBoolData(VariantData data) : base(data)
        {
        }
    }

    public class EditableFloatData : EditableData
    {
        public double Value
        {
            get
            {
                return m_data.ToDouble();
            }
            set
            {
                m_data = VariantData.FromDouble(value);
            }
        }

        /// <summary>
        /// Read from the global decimal-places preference, not from the value itself.
        /// </summary>
        public int DecimalPlaces
        {
            get
            {
                return LcOaUnitProps.GetDecimalPlacesPref();
            }
        }

        public EditableFloatData(VariantData data) : base(data)
        {
        }
    }

    public class EditableIntData : EditableData
    {
        public int Value
        {
            get
            {
                return m_data.ToInt32();
            }
            set
            {
                m_data = VariantData.FromInt32(value);
            }
        }

        public EditableIntData(VariantData data) : base(data)
        {
        }
    }
}
