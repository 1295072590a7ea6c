using PelvoTor.Gui;
using PelvoTor.Gui.Logic;
using PelvoTor.Gui.Interface;


namespace PelvoTor.Gui
{
	/// <summary>
	/// LogComposite that shows a given help topic id.
	/// </summary>
	class HelpTopicControl : LogComposite
	{
		private LogLabel	m_label		= new LogLabel();
		private LogTextBox	m_text		= new LogTextBox();


		/// <summary>
		/// Create a help topic ID display section for a dialog box
		/// </summary>
		/// <param name="topic">The help topic ID to display</param>
		public HelpTopicControl(string topic)
		{
			// Label text is a fixed English literal, not a resource string.
			m_label.Text = "Topic ID:";
			this.AddControl(m_label);

			m_text.Text = topic;
			m_text.AutoSize = true;
			this.AddControl(m_text);

			IControlLayout layout = Layout.AddGridPanel();
			layout.LayoutProperties.Dock = DockPosition.Fill;

			// A blank label fills cell (0,0) so the topic row is offset one column and one row
			// from the edge.
			LogLabel empty_control = new LogLabel();
			empty_control.Text = " ";
			// Added to the composite before the layout; the other two controls are added the same
			// way above.
			AddControl(empty_control);

			IControlLayoutItem item = layout.AddControl(empty_control);
			item.CellProperties = new CellProperties(0, 0);

			item = layout.AddControl(m_label);
			item.CellProperties = new CellProperties(1, 1, 1, 1, AlignH.Left, AlignV.Centre);

			item = layout.AddControl(m_text);
			// Only the text box stretches horizontally, so the label keeps its width.
			item.CellProperties = new CellProperties(2, 1, 1, 1, AlignH.Left, AlignV.Top, NWDirection.Horizontal);
		}
	}
}
