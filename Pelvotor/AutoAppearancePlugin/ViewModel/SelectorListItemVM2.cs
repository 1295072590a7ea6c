/*
 * Extends the selector list item view model with a hidden flag that is serialized under "isHidden"
 * alongside the base class data and exposed as a WPF visibility for an icon. Setting IsHidden
 * raises change notifications for both the flag and the derived visibility, so bindings on either
 * refresh together.
 */
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using Autodesk.Pelvotor.Gui.Utilities;

namespace Autodesk.Pelvotor.AutoAppearancePlugin.ViewModel 
{
    public class SelectorListItemVM2 : SelectorListItemVM, ISerializable
    {
        private bool m_hidden;
        public SelectorListItemVM2() {}
        public SelectorListItemVM2(int transparency, Color color, bool is_hidden,bool is_read_only)
            : base(transparency, color, is_read_only)
        {
            IsHidden= is_hidden;
        }

        public SelectorListItemVM2(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            IsHidden = info.GetBoolean("isHidden");
        }

        /// <summary>
        /// Base data is written first, then the hidden flag under the same key that the
        /// deserializing constructor reads back.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            GetObjectData(info, context);
            info.AddValue("isHidden", IsHidden);
        }
        
        public Visibility HiddenIconVisibility 
        { 
            get
            {
                if (IsHidden)
                    {
                        return Visibility.Visible;
                    }
                // Visibility.Hidden rather than Collapsed keeps the icon's layout space reserved
                // when the item is not hidden.
                return Visibility.Hidden;
            }
        }
        public bool IsHidden
        {
            get
            {
                    return m_hidden;
            }
            set
            {
                if (value != m_hidden)
                {
                    m_hidden = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => IsHidden));
                    OnPropertyChanged(PropertyUtils.GetName(() => HiddenIconVisibility));
                }
            }
        }
    }
}
