/*
 * Panel whose children flow in one LayoutDirection, with optional wrapping, and both settings stay
 * changeable after AddFlowPanel creates it.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
	public interface IFlowLayout : IControlLayout, IControlLayoutItem
	{
		LayoutDirection Flow
		{
			get;
			set;
		}

		bool Wrap
		{
			get;
			set;
		}
	}
}
