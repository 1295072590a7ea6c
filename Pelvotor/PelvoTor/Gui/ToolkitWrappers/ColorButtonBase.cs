using System;
using System.Windows.Forms;

using PelvoTor.Gui.Physical;

namespace PelvoTor.Gui.ToolkitWrappers
{
/// <summary>
/// A fixied version of Janus's UIColorButton which actually respects the custom
/// dialog, and resizes itself properly.
/// </summary>
public class ColorButtonBase: Janus.Windows.EditControls.UIColorButton
{
	private Janus.Windows.EditControls.UIColorPicker	m_color_picker;
	private ColorDialog									m_dlg = new ColorDialog();

	/// <summary>
	/// Default Constructor
	/// </summary>
	public ColorButtonBase()
	{
		this.Text = string.Empty;
		UseColorName = false;

		// The width fits two image widths plus padding on both sides, so the button is sized for a
		// swatch and the drop arrow.
		int width = (ImageSize.Width * 2) + PhysControl.ContainerPadding.Horizontal * 2;
		Size = new System.Drawing.Size(width, Height);

		m_color_picker = ColorPicker;
		m_color_picker.MoreColorsButtonText	= NWString.GetResString("GenericGUI_MoreColors");
		m_color_picker.MoreColorsButtonClick +=
			new System.EventHandler(this.OnMoreColorsButtonClicked);

		// FullOpen shows the custom colour part of the dialog as soon as it opens.
		m_dlg.FullOpen = true;
	}

	/// <summary>
	/// Shows the colour dialog and applies the chosen colour
	/// </summary>
	private void OnMoreColorsButtonClicked(object sender, System.EventArgs e)
	{
		// The dialog starts from the current colour; cancel leaves SelectedColor unchanged.
		m_dlg.Color = SelectedColor;
		if (m_dlg.ShowDialog() == DialogResult.OK)
		{
			SelectedColor = m_dlg.Color;
		}
	}
}
}
