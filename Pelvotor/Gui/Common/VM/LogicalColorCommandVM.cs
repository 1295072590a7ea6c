/*
 * Exposes an IColorCommand as a bindable command. Executing it with a colour forwards that colour
 * to the command in the user-interface context. Each CanExecute query also reads the command's
 * current colour into Color.
 */
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Utilities;
using Microsoft.Practices.Prism.Commands;
using Autodesk.Pelvotor.Gui.Interface;
using System.Drawing;

namespace Autodesk.Pelvotor.Gui.Common.VM
{
    public class LogicalColorCommandVM : LogicalCommandVM
    {
        internal LogicalColorCommandVM(IColorCommand nw_command) : base(nw_command)
        {
            m_nw_command = nw_command;
        }

        public System.Drawing.Color Color {
            get { return m_cached_color; }
            private set
            {
                // System.Drawing.Color equality also compares name and known-colour state, so Red
                // replacing FromArgb(255,0,0) still counts as a change.
                if (value != m_cached_color)
                {
                    m_cached_color = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => Color));
                }
            }
        }

        public DelegateCommand<System.Drawing.Color?> Command {
            get
            {
                if (m_command is null)
                {
                    // Built once, on first access. A null parameter executes nothing, but
                    // CanExecute still runs.
                    m_command = new DelegateCommand<System.Drawing.Color?>(
                        o => { if (o != null) m_nw_command.Execute(null, (System.Drawing.Color)o, LcUCIPExecutionContext.UserInterface); },
                        o =>
                        {
                            Color c = Color.Empty;
                            int whatever = 0;
                            // CanExecute also returns the command's current colour through out.
                            // The int returned alongside it is ignored.
                            bool rtn = m_nw_command.CanExecute(null, out c, out whatever);
                            // Setting Color here means every CanExecute re-query can raise
                            // PropertyChanged for Color.
                            Color = c;
                            return rtn;
                        }
                    );
                }
                return m_command;
            }
        }

        protected override void ProtectedRefreshCommandState()
        {
            // Bound controls re-query CanExecute, and that is what refreshes Color.
            Command.RaiseCanExecuteChanged();
        }

        private System.Drawing.Color                        m_cached_color = default;
        private DelegateCommand<System.Drawing.Color?>      m_command = null;
        private readonly IColorCommand                      m_nw_command;
    }

}
