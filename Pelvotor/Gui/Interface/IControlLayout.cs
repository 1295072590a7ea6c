/*
 * Container node of a layout tree. Children are added as logical composites, logical controls, raw
 * WinForms controls or existing items. The Add panel methods create nested flow, grid, scroll or
 * split layouts, which are themselves IControlLayout and take children of their own.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface IControlLayout : IControlLayoutItem
	{
		void Add(IControlLayoutItem child);

		IControlLayoutItem AddControl(ILogicalComposite component);

		IControlLayoutItem AddControl(ILogicalControl ctrl);

		IControlLayoutItem AddControl(System.Windows.Forms.Control winformsCtrl);

		/// <summary>
		/// Removal is keyed three ways: by the logical control, by the WinForms control, or by
		/// name.
		/// </summary>
		void RemoveControl(ILogicalControl ctrl);

		void RemoveControl(System.Windows.Forms.Control winformsCtrl);

		void RemoveControl(string controlName);

		void Clear();

		IFlowLayout AddFlowPanel(LayoutDirection flowDirection, bool wrap);

		IGridLayout AddGridPanel();

		IControlLayout AddScrollPanel();

		IControlLayoutItem AddSpacer();

		ISplitLayout AddSplitPanel(NWOrientation split, SplitPane fixPane, bool fixSplitter);

		/// <summary>
		/// Control(index) and ControlCount() together let callers walk the children in order.
		/// </summary>
		IControlLayoutItem Control(int index);

		int ControlCount();
	}
}
