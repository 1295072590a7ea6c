// Written from its callers (CommandHandlerManager's "Vault_Append"/"Vault_AppendOptions") and its sibling
// MergeCommandHandler: appends the chosen vault files to the open document.
namespace Autodesk.Pelvotor.VaultPlugin.Framework
{
    /// <summary>Shares the open workflow; OpenFiles appends every selected file.</summary>
    public class AppendCommandHandler : OpenCommandHandler
    {
        public AppendCommandHandler()
        {
            m_command_type = CommandType.APPEND;
        }
    }
}
