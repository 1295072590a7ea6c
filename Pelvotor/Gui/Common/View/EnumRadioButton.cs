// The program's own class, missing from the files: a radio button of Gui.Common's views (033's server region dialog names it).
using System.Windows.Controls;

namespace Autodesk.Pelvotor.Gui.Common.View
{
	public class EnumRadioButton : RadioButton
	{
	}
}
