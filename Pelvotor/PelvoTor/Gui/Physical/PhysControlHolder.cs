/*
 * Physical side of a logical control holder. It wraps an NWControlHolderBase with zero padding and
 * copies AutoScroll and the child control from a LogControlHolder on Init. Later ControlHolderArgs
 * events replace the hosted control or switch auto-scrolling, and any other event arguments go to
 * the base receiver.
 */
namespace PelvoTor.Gui.Physical
{
  using PelvoTor.Gui.Events;
  using PelvoTor.Gui.Logic;
  using PelvoTor.Gui.WinformsWrappers;

  public class PhysControlHolder : PhysControl
  {
    protected override void SetBaseControl()
    {
      // Later methods cast baseControl back to NWControlHolderBase, so this must stay that type.
      baseControl = new NWControlHolderBase();
    }

    protected override void SetControlStyle()
    {
      SetPadding(0);
    }

    protected override void ConnectBaseControl()
    {
      base.ConnectBaseControl();
    }

    public override void
      Init(Interface.ILogicalControl logic)
    {
      base.Init(logic);

      NWControlHolderBase holder =
       baseControl as NWControlHolderBase;
      LogControlHolder lholder =
        logic as LogControlHolder;
      // Logic that is not a LogControlHolder leaves the holder at its defaults.
      if (lholder != null)
      {
        holder.AutoScroll = lholder.AutoScroll;
        // On Init a null child leaves the holder's control untouched, whereas a ControlChanged
        // event assigns even null.
        if (lholder.ChildControl != null)
          holder.Control = lholder.ChildControl;
      }
    }

    public override void EventReceiver(object sender, System.EventArgs e)
    {
      if (e == null)
        throw new System.ArgumentNullException("e");

      NWControlHolderBase holder =
        baseControl as NWControlHolderBase;
      ControlHolderArgs ea = e as ControlHolderArgs;
      if (ea != null)
      {
        switch (ea.Type)
        {
          case ControlHolderArgs.EventType.ControlChanged:
          {
            // A Value that is not a LogControl becomes null here and is assigned as such.
            LogControl logControl =
              ea.Value as LogControl;

            holder.Control = logControl;
            break;
          }

          case ControlHolderArgs.EventType.AutoScroll:
          {
            // Unboxing cast: Value must be a boxed bool, or the cast throws.
            bool autoScroll = (bool)ea.Value;

            holder.AutoScroll = autoScroll;
            break;
          }

        default:
          break;
        } 
      }
      else
        base.EventReceiver(sender, e);
    }
  }
}
