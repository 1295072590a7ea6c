/*
 * Maps logical control types to physical ones in one shared instance and builds physical controls
 * on request. Pairs must be registered first; CreateControl then finds the pair for the control's
 * runtime type or its nearest registered base type, constructs the physical control and links the
 * two both ways.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Autodesk.Pelvotor.Gui.Interface;

/**
* Control factory used for creating the physical
* representation of a control.
*/

namespace Autodesk.Pelvotor.Gui
{
	/// <summary>
	/// Control factory used for creating the physical
	/// representation of a control.
	/// </summary>
	public class NWControlFactory : IControlFactory
	{
        private static NWControlFactory factory;

		private Dictionary<Type, Type> controlTypes = new Dictionary<Type, Type>();

		private NWControlFactory()
		{
		}

		/// <summary>
		/// <see cref="IControlFactory.RegisterControl">See Also</see> 
		/// </summary>
		public void RegisterControl(Type logicalCtrl, Type physicalCtrl)
		{
			// Mismatched pairs are dropped silently, and the first pair registered for each
			// logical type wins.
			if (logicalCtrl.GetInterface("ILogicalControl") != null
				&& physicalCtrl.GetInterface("IPhysicalControl") != null)
			{
				if(!controlTypes.ContainsKey(logicalCtrl))
				{
					controlTypes[logicalCtrl] = physicalCtrl;
				}
			}
		}

		/// <summary>
		/// <see cref="IControlFactory.CreateControl"/> 
		/// </summary>
		public void CreateControl(ref ILogicalControl inputCtrl, out IPhysicalControl outputCtrl)
		{
            outputCtrl = null;

			Type type = inputCtrl.GetType();
			// An unregistered subclass gets the physical type of its nearest registered ancestor;
			// with no match, outputCtrl stays null.
			while (type != null && !controlTypes.ContainsKey(type))
			{
                type = type.BaseType;
			}

			if(type != null)
			{
				Type physicalControlType = controlTypes[type];

				// Physical types need a public parameterless constructor, since it is the only
				// constructor looked up here.
				Type[] types = new Type[]{};
				ConstructorInfo info = physicalControlType.GetConstructor(types);
				object[] parameters = new object[]{};

				outputCtrl = (IPhysicalControl) info.Invoke(parameters);
				
				if(null != outputCtrl)
				{
                    inputCtrl.PhysicalControl = outputCtrl;
                    outputCtrl.Init(inputCtrl);
                }
            }
        }

        public static NWControlFactory GetControlFactory()
        {
            if (factory == null)
            {
                factory = new NWControlFactory();
            }

            return factory;
        }
    }
}
