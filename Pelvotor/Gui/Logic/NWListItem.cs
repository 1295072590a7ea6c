using System;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Logic
{
/// <summary>
/// A list item in an NWListBox
/// </summary>
public class NWListItem : IListItem, IComparable<IListItem>
{
	/// <summary>
	/// Default constructor
	/// </summary>
	public NWListItem()
	{
	}

	/// <summary>
	/// Constructor
	/// </summary>
	/// <param name="text">Text of the item</param>
	public NWListItem(string text)
	{
		Text = text;
	}

	/// <summary>
	/// Constructor
	/// </summary>
	/// <param name="text">Text to show</param>
	/// <param name="dataObj">Datum for the item</param>
	public NWListItem(string text, object dataObj)
	{
		Text = text;
		data = dataObj;
	}

	/// <summary>
	/// Text displayed for the entry
	/// </summary>
	public string Text
	{
		get
		{
			return text;
		}

		set
		{
			if (text != value)
			{
				text = value;
				// Events are raised only on a real change; the trailing -1 is the same in every
				// event this class raises.
				OnItemChanged(this, new ListItemArgs(ListItemArgs.EventType.TextChanged, text, -1));
			}
		}
	}

	/// <summary>
	/// Text displayed for the entry
	/// </summary>
	public override string ToString()
	{
		return Text;
	}

	/// <summary>
	/// Index of the image displayed for the entry
	/// </summary>
	public int ImageIndex
	{
		get
		{
			return imageIndex;
		}

		set
		{
			if (imageIndex != value)
			{
				imageIndex = value;
				OnItemChanged(this, new ListItemArgs(ListItemArgs.EventType.ImageChanged, value, -1));
			}
		}
	}

	/// <summary>
	/// Any data you like
	/// </summary>
	public object Data
	{
		get
		{
			return data;
		}

		set
		{
			data = value;
		}
	}

	/// <summary>
	/// Returns current check state of the item
	/// </summary>
	public NWCheckState CheckState
	{
		get
		{
			return checkState;
		}

		set
		{
			if (checkState != value)
			{
				checkState = value;
				OnItemChanged(this, new ListItemArgs(ListItemArgs.EventType.CheckedState, checkState, -1));
			}
		}
	}

	/// <summary>
	/// Returns current selection state of the item
	/// </summary>
	public bool Selected
	{
		get
		{
			return selected;
		}

		set
		{
			if (selected != value)
			{
				selected = value;
				OnItemChanged(this, new ListItemArgs(ListItemArgs.EventType.Selected, selected, -1));
			}
		}
	}

	/// <summary>
	/// Event triggered when an item within the container changes 
	/// </summary>
	protected void OnItemChanged(NWListItem sender, ListItemArgs e)
	{
		if (ItemChanged != null)
		{
			ItemChanged(sender, e);
		}
	}

	/// <summary>
	/// Raised when the item changes
	/// </summary>
	public event ListItemHandler ItemChanged;

	private string text = string.Empty;
	private int imageIndex = -1;
	private NWCheckState checkState = NWCheckState.Unchecked;
	private object data = null;
	private bool selected = false;

	/// <summary>
	/// Handle comparing items
	/// </summary>
    public int CompareTo(IListItem other)
	{
		// Ordinal string comparison is not used; CompareTo depends on the current culture. A null
		// Text throws.
		return Text.CompareTo(other.Text);
	}
}
}
