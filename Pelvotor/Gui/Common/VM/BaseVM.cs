/*
 * Base view model that keeps a Uid and raises PropertyChanged for derived view models. They either
 * pass nothing, so the compiler fills in the calling member's name, or pass a lambda such as () =>
 * Color, which PropertyUtils.GetName turns into its name. Dispose checks are handed on to
 * Disposing unchanged.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Utilities;


namespace Autodesk.Pelvotor.Gui.Common.VM
{
    public abstract class BaseVM : Disposing, IBaseVM, INotifyPropertyChanged
    {
        protected BaseVM(string uid) {
            Uid = uid;
        }

        /// <summary>
        /// Calls to this method are dropped unless DEBUG is defined where the call is compiled. It
        /// throws ArgumentException when TypeDescriptor finds no property with that name.
        /// </summary>
        [Conditional("DEBUG")]
        internal void VerifyPropertyName(string property_name)
        {
            if (TypeDescriptor.GetProperties(this)[property_name] == null)
            {
                var message = "Invalid property name passed to changed event: " + property_name;
                throw new ArgumentException(message, property_name);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string property_name = "")
        {
            // With no subscribers this does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property_name));
        }

        protected void OnPropertyChanged(Expression<Func<object>> property)
        {
            OnPropertyChanged(PropertyUtils.GetName(property));
        }

        protected override void DisposeManagedChecks()
        {
            base.DisposeManagedChecks();
        }

        public string Uid { get; protected set; }
    }
}
