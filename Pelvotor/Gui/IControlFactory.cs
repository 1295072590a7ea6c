using System;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui 
{
   /// <summary>
   /// 	<para>Defines an interface for creating and registering controls.</para>
   /// </summary>

   public interface IControlFactory
   {
      /// <summary>
      /// 	<para>Registers the control described by type of physical control and logical control.</para>
      /// </summary>
      ///
      /// <param name="logicalCtrl">
      /// 	<para>The logical control type to register.</para>
      /// </param>
      /// <param name="physicalCtrl">
      /// 	<para>The physical control, which may be null if not required for the expected behaviour.</para>
      /// </param>

      void RegisterControl(Type logicalCtrl, Type physicalCtrl);
      
      /// <summary>
      /// 	<para>Creates a control.</para>
      /// </summary>
      ///
      /// <param name="inputCtrl">	<para>The input control (&quot;Reference&quot;)</para>
      /// </param>
      /// <param name="outputCtrl">
      /// 	<para>The OutputCtrl. (&quot;Value&quot;) control</para>
      /// </param>

      void CreateControl(ref ILogicalControl inputCtrl, out IPhysicalControl outputCtrl);
  }
}
