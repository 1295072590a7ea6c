/*
 * The physical side of a control. Init binds it to its logical control, and its events report back
 * by sender name. Physical containers are initialized from a layout file or an IControlLayout and
 * are disposable.
 */
using System;
namespace PelvoTor.Gui.Interface
{
  public interface IPhysicalControl
  {
    string Name { get; set; }
    void Init(ILogicalControl logic);
    event BaseControlEventHandler BaseControlEvent;
    void EventReceiver(object sender, EventArgs e);
  }
  public interface IPhysicalContainer : IPhysicalControl, IDisposable
  {
    void Initialize(ILogicalComposite Logic, string layoutFile);
    void Initialize(ILogicalComposite Logic, IControlLayout layout);
    event PhysicalEventHandler PhysicalControlEvent;
    void LogicEventHandler(string sender, EventArgs e);
    void RequestHelp();
    bool ContainsFocus { get; }
    void PerformLayout();
    event EventHandler Load;
    event EventHandler Idle;
    object BaseControl { get; }
  }
}
