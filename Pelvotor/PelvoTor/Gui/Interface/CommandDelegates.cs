/*
 * Delegate types for control and command events; command handlers get the ICommand itself, not a
 * sender and EventArgs pair.
 */
using System;
namespace PelvoTor.Gui.Interface
{
  public delegate void ChildLogicChangeHandler(string sender, EventArgs e);
  public delegate void PhysicalEventHandler(string senderName, EventArgs e);
  public delegate void BaseControlEventHandler(string sender, EventArgs args);
  public delegate void NWCommandEventHandler(ICommand cmd);
  public delegate void NWCommandBarEventHandler(ICommandContainer sender, 
    NWCommandBarEventArgs e);
}
