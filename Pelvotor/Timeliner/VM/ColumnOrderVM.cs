using System;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;
using Microsoft.Practices.Prism.Commands;
using Property = System.Tuple<string, string, System.Action<string>>;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    /// <summary>
    /// VM for individual columns ordering
    /// </summary>
    public class ColumnOrderVM : BaseVM
    {
        #region Construction
        /// <inheritdoc />
        internal ColumnOrderVM (ColumnOrder order, Action<ColumnOrderVM> command)
            : base("ColumnOrderVM")
        {
            // The order and the callback are fixed at construction and cannot be replaced later.
            Order = order;
            Command = command;
        }
        #endregion

        #region Public Access

        /// <summary>
        /// Expose the slot name
        /// </summary>
        public string Name => Order.Name;

        /// <summary>
        /// Expose the CIP ID used to store the grid column static list name
        /// for setting | getting the currently chosen slot to use
        /// </summary>
        public string CIP_ID => Order.CIP_ID;

        /// <summary>
        /// Read/Write binding for the check state
        /// </summary>
        public bool IsChecked
        {
            get => m_is_checked;
            set
            {
                // Setting the same value does nothing, so the callback does not run twice for one
                // check.
                if (m_is_checked == value) return;

                m_is_checked = value;

                // The callback runs only on checking, before the change is announced; unchecking
                // only updates the state, so the owner can uncheck the other orders from the
                // callback.
                if (m_is_checked)
                {
                    Command.Invoke(this);
                }

                OnPropertyChanged(() => IsChecked);
            }
        }

        /// <summary>
        /// Order under control
        /// </summary>
        internal ColumnOrder Order { get; private set; }

        /// <summary>
        /// Command to be executed upon check by user interface
        /// </summary>
        private Action<ColumnOrderVM> Command { get; set; }

        #endregion

        #region Member Data

        /// <summary>
        /// To satisfy WPF bindings
        /// </summary>
        private bool m_is_checked;

        #endregion
    }
}
