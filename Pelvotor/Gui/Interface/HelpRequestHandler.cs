/*
 * Event signature for help requests, with an object sender and a HelpRequestArgs payload.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
	public delegate void HelpRequestHandler(object sender, HelpRequestArgs args);
}
