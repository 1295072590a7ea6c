/*
 * Flow-panel layout node: an NWControlLayout fixed to the FlowPanel type that also carries a flow
 * direction and a wrap flag, and holds child items like any other panel.
 */
using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Layout
{
   public class NWFlowLayout : NWControlLayout, IFlowLayout
   {
      public NWFlowLayout() : base(ControlLayoutType.FlowPanel)
      { }

      public NWFlowLayout(LayoutDirection dir, bool wrapping) : base(ControlLayoutType.FlowPanel)
      {
         Flow = dir;
         Wrap = wrapping;
      }

      LayoutDirection flow;
      public LayoutDirection Flow
      {
         get { return flow; }
         set { flow = value; }
      }

      bool wrap;
      public bool Wrap
      {
         get { return wrap; }
         set { wrap = value; }
      }

   }
}
