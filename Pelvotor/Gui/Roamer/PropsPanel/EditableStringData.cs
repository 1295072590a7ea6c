/*
 * Presents wrapped variant data as editable text, converting to and from display strings.
 */
using System.ComponentModel;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Roamer.PropsPanel
{
	public class EditableStringData : EditableData, INotifyPropertyChanged
	{
	public EditableStringData(VariantData data)
		: base(data)
	{
	}

	public string Value
	{
		get
		{
			return base.m_data.ToDisplayString();
		}
		set
		{
			base.m_data = VariantData.FromDisplayString(value);
		}
	}

	public bool ForceEditMode
	{
		get { return true; }
		// Always true; setting it ignores the value and only raises a change notice.
		set
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ForceEditMode)));
		}
	}

	public event PropertyChangedEventHandler PropertyChanged;

	}
}
