/*
 * Presents each ClashResultStatus value as a view model whose Name is a localized string, and
 * gathers all values into a list that data binding can query for its item properties. The list
 * constructor builds one view model per enumeration value, and GetItemProperties reports a single
 * descriptor named Name whose GetValue hands back the item itself. A binding on Name therefore
 * receives the view model, and its ToString yields the localized text. Conversion operators let
 * code move between the enumeration and the view model.
 */
namespace Autodesk.Pelvotor.Clash
{
    using Autodesk.Pelvotor.Api.Clash;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    /// Describes the Name property exposed by ClashResultStatusVMList; reading it returns the
    /// component unchanged rather than a member of it.
    /// </summary>
    public class ClashResultStatusVMPropertyDescriptor : PropertyDescriptor
    {
        public ClashResultStatusVMPropertyDescriptor() : base("Name", new System.Attribute[0])
        {
        }

        public override bool CanResetValue(object component)
        {
            throw new System.NotImplementedException();
        }

        public override System.Type ComponentType => typeof(ClashResultStatusVM);

        public override object GetValue(object component)
        {
            return component;
        }

        public override bool IsReadOnly
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public override System.Type PropertyType
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public override void ResetValue(object component)
        {
            throw new System.NotImplementedException();
        }

        public override void SetValue(object component, object value)
        {
            throw new System.NotImplementedException();
        }

        public override bool ShouldSerializeValue(object component)
        {
            throw new System.NotImplementedException();
        }
    }

    public class ClashResultStatusVMList : List<ClashResultStatusVM>, ITypedList
    {
        public ClashResultStatusVMList()
        {
            // Enum.GetValues yields every declared status, so adding a status to the enumeration
            // adds a list entry, which then also needs a case in Name.
            AddRange(((ClashResultStatus[])System.Enum.GetValues(typeof(ClashResultStatus))).Select(x => new ClashResultStatusVM(x)));
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return new PropertyDescriptorCollection(new PropertyDescriptor[] { new ClashResultStatusVMPropertyDescriptor() });
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            throw new System.NotImplementedException();
        }
    }

    public class ClashResultStatusVM
    {
        public ClashResultStatusVM(ClashResultStatus status)
        {
            Value = status;
        }

        public ClashResultStatus Value { get; private set; }

        public override string ToString()
        {
            return Name;
        }

        public string Name
        {
            get
            {
                // Each status maps to its own localization key; any value outside these five cases
                // throws NotSupportedException, including when ToString is called.
                switch (Value)
                {
                    case ClashResultStatus.Active:
                        return ClashDockPane.GetLocalisedString("clash_result_status_active");
                    case ClashResultStatus.Approved:
                        return ClashDockPane.GetLocalisedString("clash_result_status_approved");
                    case ClashResultStatus.New:
                        return ClashDockPane.GetLocalisedString("clash_result_status_new");
                    case ClashResultStatus.Resolved:
                        return ClashDockPane.GetLocalisedString("clash_result_status_resolved");
                    case ClashResultStatus.Reviewed:
                        return ClashDockPane.GetLocalisedString("clash_result_status_reviewed");
                    default:
                        throw new System.NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Builds a new instance on every conversion, so two conversions of the same status give
        /// distinct objects.
        /// </summary>
        public static implicit operator ClashResultStatusVM(ClashResultStatus value)
        {
            return new ClashResultStatusVM(value);
        }

        public static explicit operator ClashResultStatus(ClashResultStatusVM value)
        {
            // A null view model converts to New instead of throwing.
            if (value == null)
            {
                return ClashResultStatus.New;
            }
            return value.Value;
        }
    }
}
