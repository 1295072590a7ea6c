// The program's own view EditCollision (named by EditCollisionDialog.xaml; no file holds it), in its
// plainest form: the collision settings of the EditCollisionVM it is given as DataContext.
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Roamer.UI.Viewpoints
{
    public partial class EditCollision : UserControl
    {
        public EditCollision()
        {
            InitializeComponent();
        }
    }
}
