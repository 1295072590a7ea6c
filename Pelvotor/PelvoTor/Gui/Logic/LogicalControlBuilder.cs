using System;
using System.Diagnostics;
using System.Reflection;
using System.Reflection.Emit;

namespace PelvoTor.Gui.Logic
{
/// <summary>
/// Base class for contructing a logical control
/// </summary>
public class LogicalControlBuilderI
{
	/// <summary>
	/// Stores the ctor signature (empty prams)
	/// </summary>
	protected static Type[]				ctorSig;
	/// <summary>
	/// Stores the dynamic assembly
	/// </summary>
	protected static AssemblyBuilder	asmBldr;
	/// <summary>
	/// Stores the dynamic module
	/// </summary>
	protected static ModuleBuilder		modBldr;

	/// <summary>
	/// Gets the parameterless ctor of a type, setting up the dynamic module on first use
	/// (not thread safe)
	/// </summary>
	protected static ConstructorInfo s_get_ctor(Type type) 
	{
		// A null ctorSig marks first use; the dynamic assembly and module are created once per
		// AppDomain and shared by all builders.
		if (ctorSig == null) {
			ctorSig = Type.EmptyTypes;
			Debug.Assert(asmBldr == null);
			Debug.Assert(modBldr == null);

			AppDomain appDom = System.AppDomain.CurrentDomain;
			AssemblyName ame = new AssemblyName("InMemory");
			asmBldr = appDom.DefineDynamicAssembly(ame, AssemblyBuilderAccess.Run);
			modBldr = asmBldr.DefineDynamicModule("helper");
		}

		// Returns null when the type has no public parameterless constructor.
		ConstructorInfo s_myctor = type.GetConstructor(ctorSig);
		return s_myctor;
	}
}

/// <summary>
/// Builds an empty Logical control
/// </summary>
public class LogicalControlBuilder<ControlType> : LogicalControlBuilderI where ControlType : Logic.LogControl
{
	/// <summary>
	/// The function to build the control
	/// </summary>
	public static ControlType Build() 
	{
		ControlType ctrl = default(ControlType);

		// Only marks a critical region for the host; it does not lock, so two threads building the
		// same type at once could both define the factory type.
		System.Threading.Thread.BeginCriticalRegion();
        
		// s_my_ctor is static per closed generic type, so each control type emits its factory once
		// and later calls only invoke the delegate.
		if (s_my_ctor == null) {
			Type ctrl_type = typeof(ControlType);
			ConstructorInfo s_svrctor = LogicalControlBuilderI.s_get_ctor(ctrl_type);
			
			// fail if there is no parameterless ctor
			if (s_svrctor == null) {
				throw new Exception("Type " + ctrl_type.Name + " has no ctor with no arguments");
			}
			
			// fix up the type name if it's generic
			string syn_type_name = ctrl_type.Name;
			// The name of a generic type gets its argument names appended, so different
			// instantiations get factory types with different names.
			if (ctrl_type.IsGenericType) {
				Type[] gen_argtypes = ctrl_type.GetGenericArguments();
				foreach (Type sub_param in gen_argtypes) {
					syn_type_name = syn_type_name + '`' + sub_param.Name;
				}
			}
			
			TypeBuilder type_bldr = modBldr.DefineType(syn_type_name + "Factory");
			MethodBuilder meth_bldr =
				type_bldr.DefineMethod(syn_type_name, MethodAttributes.Static | MethodAttributes.Family 
				                       | MethodAttributes.FamANDAssem, ctrl_type, LogicalControlBuilderI.ctorSig);
			
			ILGenerator IL = meth_bldr.GetILGenerator();
			IL.Emit(OpCodes.Nop);  // this is not needed, but done to make the code pretty:  'nop'
			
			// now construct the control object of the requested type
			IL.Emit(OpCodes.Newobj, s_svrctor);  // the value of this will be left on the stack 
			IL.Emit(OpCodes.Ret);  // return it
			
			// bake the type and create our delegate
			Type t = type_bldr.CreateType();
			MethodInfo my_meth = t.GetMethod(syn_type_name);
			s_my_ctor = (ControlCtor) Delegate.CreateDelegate(typeof(ControlCtor), my_meth);
		}
		
		// Exceptions from the constructor skip EndCriticalRegion.
		ctrl = s_my_ctor();

		System.Threading.Thread.EndCriticalRegion();

		return ctrl;
	}

	private delegate ControlType ControlCtor();

	private static ControlCtor			s_my_ctor;
}
}
