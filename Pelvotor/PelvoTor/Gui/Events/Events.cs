/*
 * Defines EventArgs subclasses that carry data with GUI notifications. Each is a mutable holder
 * whose constructor only fills its properties. DateTimeArgs pairs a kind of change with an untyped
 * Value, so a receiver must cast Value to the type that kind carries.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using PelvoTor.Gui.Logic;

namespace PelvoTor.Gui.Events
{
	public class DateTimeArgs : EventArgs
	{
		/// <summary>
		/// Tags which date-time picker change a DateTimeArgs reports, and so what type its Value
		/// holds.
		/// </summary>
		public enum EventType
		{
			ValueChanged,
			MinDateChanged,
			MaxDateChanged,
			CheckBox,
			ShowSpinCtrl,
			DropDownEvent,
			FormatChanged,
			SetCustomFormat,
		}

		private EventType m_type;
		/// <summary>
		/// Typed as object, so the DateTime and bool values are boxed and must be cast back by the
		/// receiver.
		/// </summary>
		private Object m_value;

		public DateTimeArgs(DateTimeArgs.EventType eventType, Object value)
		{
			this.Type = eventType;
			this.Value = value;
		}

		public DateTimeArgs.EventType Type
		{
			get { return m_type; }
			set { m_type = value; }
		}

		public Object Value
		{
			get { return m_value; }
			set { m_value = value; }
		}
	}

	public class SelectionModeArgs : System.EventArgs
	{
		private NWSelectionMode m_selection_mode;

		public SelectionModeArgs(NWSelectionMode newMode)
		{
			this.Mode = newMode;
		}

		public NWSelectionMode Mode
		{
			get { return m_selection_mode; }
			set { m_selection_mode = value; }
		}
	}

	/// <summary>
	/// Reports one list item together with whether it is now selected.
	/// </summary>
	public class ListSelectionArgs : System.EventArgs
	{
		private IListItem m_item;
		private bool m_selected;

		public ListSelectionArgs(IListItem item, bool selected)
		{
			this.Item = item;
			this.Selected = selected;
		}

		public IListItem Item
		{
			get { return m_item; }
			set { m_item = value; }
		}

		public bool Selected
		{
			get { return m_selected; }
			set { m_selected = value; }
		}
	}

	/// <summary>
	/// Reports one list item together with its new check state.
	/// </summary>
	public class ListItemCheckArgs : System.EventArgs
	{
		private IListItem m_item;
		private NWCheckState m_check_state;

		public ListItemCheckArgs(IListItem item, NWCheckState state)
		{
			this.Item = item;
			this.CheckState = state;
		}

		public IListItem Item
		{
			get { return m_item; }
			set { m_item = value; }
		}

		public NWCheckState CheckState
		{
			get { return m_check_state; }
			set { m_check_state = value; }
		}
	}

	public class ImageControlArgs : System.EventArgs
	{
		private Image m_image;
		public ImageControlArgs(Image image)
		{
			m_image = image;
		}

		public Image Image
		{
			get { return m_image; }
			set { m_image = value; }
		}
	}
}
