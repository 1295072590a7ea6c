// Written from its callers (VaultPluginApplication, VaultCommandHandlerPlugin, VaultBrowserVM and the
// handlers): maps the Vault command ids to their handlers. 026 holds a CommandHandlerManager of its own
// (render commands, no command source); the Vault commands need this one.
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.VaultPlugin.Framework
{
    /// <summary>What a succeeded command acted on.</summary>
    public class CommandContextArgs : EventArgs
    {
        public CommandContextArgs(VaultDocument commandContext)
        {
            CommandContext = commandContext;
        }

        public VaultDocument CommandContext { get; private set; }
    }

    /// <summary>
    /// Each handler is created on first use and then reused. While a command runs it is the ActiveCommand;
    /// when it succeeds and asks for a refresh, OnCommandSucceed tells the document it acted on.
    /// </summary>
    public class CommandHandlerManager
    {
        public const string GO_TO_VAULT_COMMAND = "Vault_GoToVault";
        public const string LOG_IN_COMMAND = "Vault_LogIn";
        public const string LOG_OUT_COMMAND = "Vault_LogOut";
        public const string OPEN_COMMAND = "Vault_Open";
        public const string APPEND_OPTIONS_COMMAND = "Vault_AppendOptions";
        public const string APPEND_COMMAND = "Vault_Append";
        public const string MERGE_COMMAND = "Vault_Merge";
        public const string REFRESH_COMMAND = "Vault_Refresh";
        public const string CHECK_IN_COMMAND = "Vault_CheckIn";
        public const string CHECK_OUT_COMMAND = "Vault_CheckOut";
        public const string UNDO_CHECK_OUT_COMMAND = "Vault_UndoCheckOut";
        public const string BROWSER_COMMAND = "Vault_Browser";
        public const string CHANGE_STATE_COMMAND = "Vault_ChangeState";

        private readonly Dictionary<string, CommandHandler> m_handlers = new Dictionary<string, CommandHandler>();

        public CommandHandler ActiveCommand { get; private set; }

        public event EventHandler<CommandContextArgs> OnCommandSucceed;

        /// <summary>False for an unknown id; otherwise what the handler's OnCommand reports.</summary>
        public bool OnExecuteCommand(string commandId, CommandSource source)
        {
            CommandHandler handler = GetCommandHandler(commandId);
            if (handler == null)
            {
                return false;
            }
            CommandHandler outer = ActiveCommand;
            ActiveCommand = handler;
            try
            {
                bool succeeded = handler.OnCommand(source);
                if (succeeded && handler.IsRefreshNeededAfterCommand && OnCommandSucceed != null)
                {
                    OnCommandSucceed(this, new CommandContextArgs(handler.GetDocumentByCommandSource(source)));
                }
                return succeeded;
            }
            finally
            {
                ActiveCommand = outer;
            }
        }

        public bool IsCommandEnabled(string commandId, CommandSource source)
        {
            CommandHandler handler = GetCommandHandler(commandId);
            return handler != null && handler.IsCommandEnabled(source);
        }

        public bool IsCommandVisible(string commandId, CommandSource source)
        {
            CommandHandler handler = GetCommandHandler(commandId);
            return handler != null && handler.IsCommandVisible(source);
        }

        public bool IsCommandChecked(string commandId, CommandSource source)
        {
            CommandHandler handler = GetCommandHandler(commandId);
            return handler != null && handler.IsCommandChecked(source);
        }

        /// <summary>The handler of the id (created on first use); null for an unknown id.</summary>
        public CommandHandler GetCommandHandler(string commandId)
        {
            CommandHandler handler;
            if (m_handlers.TryGetValue(commandId, out handler))
            {
                return handler;
            }

            switch (commandId)
            {
                case GO_TO_VAULT_COMMAND:
                    handler = new GoToVaultCommandHandler();
                    break;
                case LOG_IN_COMMAND:
                    handler = new LogInCommandHandler();
                    break;
                case LOG_OUT_COMMAND:
                    handler = new LogOutCommandHandler();
                    break;
                case OPEN_COMMAND:
                    handler = new OpenCommandHandler();
                    break;
                // The append options button appends, as its Append entry does.
                case APPEND_OPTIONS_COMMAND:
                case APPEND_COMMAND:
                    handler = new AppendCommandHandler();
                    break;
                case MERGE_COMMAND:
                    handler = new MergeCommandHandler();
                    break;
                case REFRESH_COMMAND:
                    handler = new RefreshCommandHandler();
                    break;
                case CHECK_IN_COMMAND:
                    handler = new CheckInCommandHandler();
                    break;
                case CHECK_OUT_COMMAND:
                    handler = new CheckOutCommandHandler();
                    break;
                case UNDO_CHECK_OUT_COMMAND:
                    handler = new UndoCheckOutCommandHandler();
                    break;
                case BROWSER_COMMAND:
                    handler = new VaultBrowserCommandHandler();
                    break;
                case CHANGE_STATE_COMMAND:
                    handler = new ChangeStateCommandHandler();
                    break;
                default:
                    return null;
            }
            m_handlers[commandId] = handler;
            return handler;
        }
    }
}
