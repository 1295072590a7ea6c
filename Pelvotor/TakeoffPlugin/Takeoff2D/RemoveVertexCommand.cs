/*
 * Removes one vertex from a markup in memory right away and settles the change when the command
 * ends: a completed command updates the markup in the database, and a cancelled one has the
 * manager reload it.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
  public class RemoveVertexCommand : Takeoff2DCommand
  {
    private Takeoff2DMarkup m_markup;

    public RemoveVertexCommand(Takeoff2DToolHandle handle, TakeoffMarkupManager manager)
      :base(handle, manager)
    {}

    public void RemoveVertexOnMarkup(Takeoff2DMarkup markup, int index, Point2D pt)
    {
      // An out-of-range index makes no change and does not record the markup.
      if (index >= 0 && index < markup.PointListSize)
      {
        m_markup = markup;
        m_markup.RemovePointAt(index);
      }
    }

    public override bool EndCommand(bool complete)
    {
      m_handle.RemoveCommand();

      if (complete)
      {
        DatabaseUtilities.DBExecute((PelvotorConnection connection) =>
        {
          Takeoff2DMarkup.Update(m_markup);
          return EndTransactionType.Commit;
        }, Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Markup_Remove_Vertex"));
      }
      else
      {
        m_manager.Reload(m_markup);
      }
      string item = Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Erase_Status");
      TakeoffEvents.Instance.RaiseTakeoff2DMarkupAddTextToStatusBarEvent(this, new Takeoff2DMarkupAddTextToStatusBarEventArgs(item));
      // Returns false in both cases.
      return false;
    }
  }
}
