/*
 * Keeps one registry for the whole process that maps logical control types to the physical types
 * that render them, and creates the physical half on demand. CreateControl walks up the logical
 * object's inheritance chain to the nearest registered type, builds that physical type and links
 * the two objects to each other.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui
{
   public class NWControlFactory : IControlFactory
   {
      #region Constructors and Destructors

      /// <summary>
      /// The private constructor makes GetControlFactory the only way to get an instance.
      /// </summary>
      NWControlFactory()
      {
      }

      #endregion

      #region IControlFactory Members

      public void RegisterControl(Type logicalCtrl, Type physicalCtrl)
      {
         // Interfaces are matched by name, and the first registration for a logical type wins;
         // later calls for the same type are silently ignored.
         if (logicalCtrl.GetInterface("ILogicalControl") != null && physicalCtrl.GetInterface("IPhysicalControl") != null)
            if (!controlTypes.ContainsKey(logicalCtrl))
            {
               //logical and physical controls are valid
               controlTypes[logicalCtrl] = physicalCtrl;
            }
      }

      public void CreateControl(ref ILogicalControl inputCtrl, out IPhysicalControl outputCtrl)
      {
         outputCtrl = null;
         Type logicalType = inputCtrl.GetType();
         // For example, an unregistered subclass of a registered type gets its base type's
         // physical control; with no registered ancestor, outputCtrl stays null.
         while (logicalType != null && !controlTypes.ContainsKey(logicalType))
            logicalType = logicalType.BaseType;

         if (logicalType != null)
         {
            Type physCtrlType = controlTypes[logicalType];
            // The physical type needs a public parameterless constructor.
            ConstructorInfo cInfo = physCtrlType.GetConstructor(new Type[] {});
            outputCtrl = cInfo.Invoke(new object[] {}) as IPhysicalControl;
            if (outputCtrl != null)
            {
               // The logical control gets its physical control before Init runs with the logical
               // object.
               inputCtrl.PhysicalControl = outputCtrl;
               outputCtrl.Init(inputCtrl);
            }
         }
      }

      #endregion

      #region Member Variables

      Dictionary<Type, Type> controlTypes = new Dictionary<Type, Type>();

      static NWControlFactory factory;

      #endregion

      #region Singleton
      /// <summary>
      /// The factory is created on the first call and reused after that.
      /// </summary>
      public static NWControlFactory GetControlFactory()
      {
         if (factory == null)
            factory = new NWControlFactory();
         return factory;
      }
      #endregion
   }
}
