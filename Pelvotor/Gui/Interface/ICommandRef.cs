/*
 * One entry in a container's list; CommandType lets CommandRefCollection find the separator and
 * placeholder entries.
 */
namespace Autodesk.Pelvotor.Gui.Interface
{
  public interface ICommandRef
  {
    string Id { get; }
    string CustomText { get; set; }
    NWCommandStyle CustomStyle { get; set; }
    NWCommandType CommandType { get; }
  }
}
