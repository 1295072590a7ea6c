using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// A node of the project setup wizard's property tree: a property group with its properties as
    /// children. A property's units follow the project's unit system; a group is checked when all its
    /// properties are, unchecked when none is, else undetermined (null).
    /// </summary>
    public class TakeoffPropertyNode : INotifyPropertyChanged
    {
        private bool? m_is_checked = false;

        public TakeoffPropertyNode(string name, TakeoffUnitSystem unit_system, TakeoffUnits imperial_units,
            TakeoffUnits metric_units, TakeoffUnitGroup units_group)
        {
            Name = name;
            UnitSystem = unit_system;
            ImperialUnits = imperial_units;
            MetricUnits = metric_units;
            UnitsGroup = units_group;
            Children = new ObservableCollection<TakeoffPropertyNode>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; private set; }
        public TakeoffUnitSystem UnitSystem { get; private set; }
        public TakeoffUnits ImperialUnits { get; private set; }
        public TakeoffUnits MetricUnits { get; private set; }
        public TakeoffUnitGroup UnitsGroup { get; private set; }

        public TakeoffUnits Units
        {
            get { return UnitSystem == TakeoffUnitSystem.Metric ? MetricUnits : ImperialUnits; }
        }

        public TakeoffPropertyNode Parent { get; set; }

        public ObservableCollection<TakeoffPropertyNode> Children { get; private set; }

        public bool? IsChecked
        {
            get { return m_is_checked; }
            set
            {
                if (m_is_checked == value)
                    return;
                m_is_checked = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsChecked"));
                // Checking a group checks its properties; a property's change updates its group.
                if (value.HasValue)
                    foreach (TakeoffPropertyNode child in Children)
                        child.IsChecked = value;
                if (Parent != null)
                    Parent.UpdateCheckedFromChildren();
            }
        }

        private void UpdateCheckedFromChildren()
        {
            bool? state = Children.All(c => c.IsChecked == true) ? true
                : Children.All(c => c.IsChecked == false) ? (bool?)false : null;
            if (m_is_checked == state)
                return;
            m_is_checked = state;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsChecked"));
            if (Parent != null)
                Parent.UpdateCheckedFromChildren();
        }
    }
}
