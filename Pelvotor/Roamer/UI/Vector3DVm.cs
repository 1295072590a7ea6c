// The program's own class Vector3DVm (named by UnitsAndTransformDialogVM; no file holds it): an editable
// vector (rotation axis, scale) of three plain numbers, raising PropertyChanged("Value") when any of
// them changes. The flag says whether the vector is a scale.
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public class Vector3DVm : BaseVM
    {
        private double m_x, m_y, m_z;

        public Vector3DVm(Vector3D value, bool is_scale)
            : base("Vector3DVm")
        {
            IsScale = is_scale;
            Value = value;
        }

        public bool IsScale { get; }

        public double X { get => m_x; set { m_x = value; OnPropertyChanged("X"); OnPropertyChanged("Value"); } }
        public double Y { get => m_y; set { m_y = value; OnPropertyChanged("Y"); OnPropertyChanged("Value"); } }
        public double Z { get => m_z; set { m_z = value; OnPropertyChanged("Z"); OnPropertyChanged("Value"); } }

        public Vector3D Value
        {
            get => new Vector3D(m_x, m_y, m_z);
            set
            {
                m_x = value.X;
                m_y = value.Y;
                m_z = value.Z;
                OnPropertyChanged("X");
                OnPropertyChanged("Y");
                OnPropertyChanged("Z");
                OnPropertyChanged("Value");
            }
        }
    }
}
