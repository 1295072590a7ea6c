/*
 * Wraps a data property as an always-editable panel row. While editing, the shown name is the raw
 * name, otherwise the display name. Assigning a new name builds a replacement property from the
 * old combined name's Name, the new text and the old value, then saves the owning category.
 */
using System.ComponentModel;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Gui.Roamer.PropsPanel
{
    using Autodesk.Pelvotor.Roamer.UI.PropsPanel;

	public class EditablePropertyVM : PropertyVM
	{
		public EditablePropertyVM(CategoryVM category, DataProperty p)
			: base(category, p)
		{
		}

		public EditableProperty EditableValue
			=> this.Value as EditableProperty;
		public override bool IsEditable => true;

		public bool IsEditing
		{
			get { return m_isEditing; }
			set
			{
				m_isEditing = value;
				this.OnPropertyChanged("IsEditing");
				// EditName reads IsEditing, so it is announced as changed too.
				this.OnPropertyChanged("EditName");
			}
		}
		bool m_isEditing;

		public string EditName
		{
			get
			{
				if (IsEditing)
				{
					return Name;
				}
				return DisplayName;
			}

			set
			{
				DataProperty oldProp = this.Property;
				NamedConstant oldCombinedName = oldProp.CombinedName;
				DataProperty newProp = new DataProperty(new NamedConstant(oldCombinedName.Name, value), oldProp.Value);
				this.SetProperty(newProp);
				this.OnPropertyChanged("DisplayName");
				this.OnPropertyChanged("EditName");
				Category.Save();
			}
		}
	}
}
