using System;
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Logic
{
	/// <summary>
	/// To be associated with a Node to describe the type of node and
	/// configure the visual appearance of the node appropriately.
	/// Multiple nodes can share the existing NWNodeType instance to
	/// be accessed and configure a set of similarly appearing nodes
	/// </summary>
	public class NWNodeType
	{
		/// <summary>
		/// Constructor simply signs in this type object under the
		/// given key. The icons will have to be set separately.
		/// </summary>
		/// <param name="uniqueKey"></param>
		public NWNodeType(String uniqueKey)
		{
			// Uniqueness of the key is not checked here; callers must keep keys distinct or the
			// derived image keys collide.
			key = uniqueKey;
		}

		/// <summary>
		/// Constructor sets the icon explicitly
		/// </summary>
		/// <param name="uniqueKey"></param>
		/// <param name="image"></param>
		public NWNodeType(String uniqueKey, Icon image)
		{
			key = uniqueKey;
			this.Image = image;
		}

		/// <summary>
		/// Constructor sets the icon explicitly
		/// </summary>
		/// <param name="uniqueKey"></param>
		/// <param name="image"></param>
		public NWNodeType(String uniqueKey, Icon image, Icon selectedImage)
		{
			key = uniqueKey;
			this.Image = image;
			this.SelectedImage = selectedImage;
		}

		/// <summary>
		/// Access to the unique node type key
		/// </summary>
		public String Key
		{ get { return key; } }

		/// <summary>
		/// An image to display when the associated node is displayed.
		/// </summary>
		public Icon Image
		{
			set
			{
				m_image = value;
				// Listeners are notified on every assignment, even if the same icon is set again,
				// so they can refresh image lists.
				OnNodeTypeChanged(new EventArgs());
			}
			get { return m_image; }
		}

		/// <summary>
		/// The key to the image to display
		/// </summary>
		public String ImageKey
		{
			get
			{
				// For a key "Part" this yields "Part_image"; with no image the empty key tells the
				// view to show no icon.
				if (Image != null)
					return Key + "_image";
				else
					return String.Empty;
			}
		}

		/// <summary>
		/// The image to be displayed when the associated node is selected.
		/// </summary>
		public Icon SelectedImage
		{
			set
			{
				m_selected_image = value;
				OnNodeTypeChanged(new EventArgs());
			}
			get { return m_selected_image; }
		}

		/// <summary>
		/// The key to the selected image
		/// </summary>
		public String SelectedImageKey
		{
			get
			{
				// With no selected icon the normal image key is reused, so a selected node keeps
				// its usual icon rather than going blank.
				if (SelectedImage != null)
					return Key + "_selected";
				else
					return ImageKey;
			}
		}

		/// <summary>
		/// Generate an event to indicate that this node type has changed
		/// </summary>
		/// <param name="e"></param>
		private void OnNodeTypeChanged(EventArgs e)
		{
			if (NodeTypeChanged != null)
				NodeTypeChanged(this, e);
		}

		/// <summary>
		/// Event handler to manage change to this type.
		/// </summary>
		public event EventHandler NodeTypeChanged;

		private String key = String.Empty;
		private Icon m_image;
		private Icon m_selected_image;
	}
}
