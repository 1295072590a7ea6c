// Written from its callers (the Vault command handlers and CommandHandlerManager): the base of the
// handlers of the Vault commands. 026 holds a CommandHandler of its own (Autodesk.Pelvotor.RenderPlugin.
// Framework) whose members take no command source; the Vault handlers need this one.
using Autodesk.Pelvotor.VaultPlugin.Application;

namespace Autodesk.Pelvotor.VaultPlugin.Framework
{
    /// <summary>
    /// A command acts on the document its source names: the active document or the one selected in the
    /// Vault browser. Visible defaults to true, checked to false.
    /// </summary>
    public abstract class CommandHandler
    {
        public abstract bool OnCommand(CommandSource source);

        public abstract bool IsCommandEnabled(CommandSource source);

        public virtual bool IsCommandVisible(CommandSource source)
        {
            return true;
        }

        public virtual bool IsCommandChecked(CommandSource source)
        {
            return false;
        }

        /// <summary>
        /// Whether the views of the Vault documents are refreshed after the command succeeded (the manager
        /// then raises OnCommandSucceed).
        /// </summary>
        public virtual bool IsRefreshNeededAfterCommand
        {
            get { return false; }
        }

        /// <summary>The Vault document the command acts on; null when there is none.</summary>
        public VaultDocument GetDocumentByCommandSource(CommandSource source)
        {
            FrameworkContext context = VaultPluginApplication.Instance.FrameworkContext;
            return source == CommandSource.SelectedDocument ? context.CurrentSelection : context.ActiveVaultDocument;
        }
    }
}
