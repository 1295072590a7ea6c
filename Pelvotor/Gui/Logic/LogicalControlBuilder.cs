/*
 * Creates LogControl instances of a given type through a factory delegate that is generated once
 * per type. On the first Build call for a ControlType, the code finds the type's parameterless
 * constructor and emits a static method in a shared dynamic module that calls it. It then caches a
 * delegate to that method. Later Build calls only invoke the cached delegate. The dynamic assembly
 * and module are created lazily by s_get_ctor, which Build calls while holding s_build_lock.
 */
using System;
using System.Threading;
using System.Reflection;
using System.Reflection.Emit;
using Autodesk.Pelvotor.Gui.Interface;

namespace Autodesk.Pelvotor.Gui.Logic
{
    public class LogicalControlBuilderI
    {
        protected static Type[] ctorSig;
        protected static AssemblyBuilder asmBldr;
        protected static ModuleBuilder modBldr;
        /// <summary>
        /// One lock is shared by every ControlType, so it also guards the lazy setup of ctorSig,
        /// asmBldr and modBldr.
        /// </summary>
        protected static readonly object s_build_lock = new object();

        ///<summary>
        /// returns the parameterless constructor for type
        /// </summary>
        protected static ConstructorInfo s_get_ctor(Type type)
        {
            // A null ctorSig marks that the dynamic assembly and module have not been created yet.
            if (ctorSig == null)
            {
                ctorSig = Type.EmptyTypes;
                asmBldr = System.AppDomain.CurrentDomain.DefineDynamicAssembly(
                    new AssemblyName("InMemory"), AssemblyBuilderAccess.Run);

                modBldr = asmBldr.DefineDynamicModule("helper");
            }

            return type.GetConstructor(ctorSig);
        }
    }

    public class LogicalControlBuilder<ControlType> : LogicalControlBuilderI
        where ControlType : LogControl
    {
        private delegate ControlType ControlCtor();

        /// <summary>
        /// This field is static in a generic class, so each closed ControlType keeps its own cached
        /// delegate.
        /// </summary>
        private static ControlCtor s_my_ctor = null;

        public static ControlType Build()
        {
            ControlType new_ctrl = default(ControlType);

            Thread.BeginCriticalRegion();

            lock (s_build_lock)
            {
            if (s_my_ctor == null)
            {
                Type the_type = typeof(ControlType);
                ConstructorInfo ctor_info = LogicalControlBuilderI.s_get_ctor(the_type);

                // A type with no parameterless constructor throws here on its first Build call.
                if (ctor_info == null) throw new Exception("Type " + the_type.Name + " has no ctor with no arguments");

                #region generate a factory method via dyanamic IL

                string method_name = the_type.Name;

                // Generic argument names are appended to the name. For example, a type whose Name
                // is "Foo`1" with argument Bar gives "Foo`1`Bar", and the factory type is named
                // "Foo`1`BarFactory".
                if (the_type.IsGenericType)
                {
                    Type[] gtypes = the_type.GetGenericArguments();

                    foreach (Type type in gtypes)
                        method_name += '`' + type.Name;
                }

                TypeBuilder tb = modBldr.DefineType(method_name + "Factory");
                MethodBuilder mb = tb.DefineMethod(method_name, MethodAttributes.Public | MethodAttributes.Static, the_type, ctorSig);

                ILGenerator ilGen = mb.GetILGenerator();
                ilGen.Emit(OpCodes.Nop);
                // The emitted body calls the constructor and returns the new object.
                ilGen.Emit(OpCodes.Newobj, ctor_info);
                ilGen.Emit(OpCodes.Ret);

                Type genT = tb.CreateType();

                MethodInfo mi = genT.GetMethod(method_name);
                s_my_ctor = (ControlCtor)Delegate.CreateDelegate(typeof(ControlCtor), mi);

                #endregion
            }
            }

            // The cached delegate is invoked outside the lock, so only the one-time generation
            // step is serialized.
            new_ctrl = s_my_ctor();

            Thread.EndCriticalRegion();

            return new_ctrl;
        }
    }
}
