/*
 * Holds the plug-in's application-wide state in a lazily created singleton, which owns the command
 * handler manager, the framework context that tracks the active vault document, and a login
 * manager built on first use. Creating the instance defines the plug-in's options and reads the
 * display option. While that option keeps the plug-in on, each Instance access calls Initialize,
 * which runs its setup once: it configures the add-in framework and sends help requests to the
 * keyword tables here. The host then drives document activation, saving, dependency tracking and
 * command execution through the instance, and static helpers read option values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Drawing;
using System.Windows.Forms;

using VDF = Autodesk.DataManagement.Client.Framework;
using VF = Autodesk.DataManagement.Client.Framework.Vault;
using VCF = Autodesk.Connectivity.WebServices;
using AddIn = Autodesk.DataManagement.Addin;

namespace Autodesk.Pelvotor.VaultPlugin.Application
{
	using Framework;

    public class VaultPluginApplicationClass : global::Connectivity.Application.VaultBase.ApplicationClass
    {
        public VaultPluginApplicationClass(string productName)
            : base(productName) { }

        public override void ShowAboutDialog()
        {
            // Runs the About command only when it is registered and is a ToggleCommand; otherwise
            // the call does nothing. The command is passed as its own sender, with the title-bar
            // icon as the execution context.
            if (Autodesk.Pelvotor.Gui.Command.CommandManager.FindCommand("RoamerGUI_APP_ABOUT") is Autodesk.Pelvotor.Gui.Command.ToggleCommand command)
            {
                command.Execute(command, Api.Interop.LcUCIPExecutionContext.eLcUCipExecContextTitlebarIcon);
            }
        }
    }//end of class VaultPluginApplicationClass

    public class VaultPluginApplication
	{

        #region Member Variables
        /// <summary>
        /// Handed to the add-in options in Initialize, so changing it after initialization does not
        /// reach them.
        /// </summary>
        public static string AssociationSource = "PELVOTOR";
        private static string[] cached_file_formats = null;
        /// <summary>
        /// Default extension list. Joined with commas it becomes the stored default of the file
        /// formats option, e.g. ".iam,.ipt,...". It is also the fallback when that option cannot be
        /// read.
        /// </summary>
        private static string[] CAD_APP_FILE_FORMATS = { ".iam", ".ipt", ".idw", ".ipn", ".dwg", ".rcs", ".rcp", ".rvt" };
		/// <summary>
		/// Guards Initialize so its setup runs once. It is set only after every step completes, so
		/// a throw midway leaves it false and the next Instance access repeats the setup.
		/// </summary>
		private static bool m_initialized = false;
		public const string FILE_FORMATS_OPTION = "tools.vault.cad_file_formats";
		public const string REFRESH_GETS_LATEST_OPTION = "tools.vault.refresh_gets_latest";
		public const string BLOCK_GLUE_CHECK_IN_OPTION = "tools.vault.block_glue_check_in";
		public const string FAST_FILE_STATUS_OPTION = "tools.vault.fast_file_status";

		private static VaultPluginApplication _m_vaultApp;
		private AppLoginManager m_loginManager;
		private FrameworkContext m_context;
		private CommandHandlerManager m_vaultCmdHandlerManager;

        #endregion

        private VaultPluginApplication() 
		{
			m_vaultCmdHandlerManager = new Autodesk.Pelvotor.VaultPlugin.Framework.CommandHandlerManager();
			m_context = new FrameworkContext();

			// Options are defined before the display option is read below, so the read can see the
			// defined default.
			DefineGlobalOption();

			// Starts false, so the plug-in stays off unless the option read yields true.
			bool display_plugin = false;
			Api.Interop.LcUOption.TryGetBoolean("tools.vault.display", ref display_plugin);
			IsPlugInTurnedOn = display_plugin;
		}
		/// <summary>
		/// The singleton instance of VaultPluginApplication, accessed by VaultPluginApplication.Instance
		/// </summary>
		public static VaultPluginApplication Instance
		{
			get
			{
				if (_m_vaultApp == null)
				{
					_m_vaultApp = new VaultPluginApplication();
				}
				// Checked on every access, not only on creation, so setting IsPlugInTurnedOn to
				// true later makes the next access run Initialize.
				if (_m_vaultApp.IsPlugInTurnedOn)
				{
					Initialize();
				}

				return _m_vaultApp;
			}
		}

		public CommandHandlerManager VaultCommandManager
		{
			get { return m_vaultCmdHandlerManager; }
		}

		public FrameworkContext FrameworkContext
		{
			get { return m_context; }
		}

		public Framework.AppLoginManager AppLoginManager
		{
			get
			{
				// Built on first use from the connection manager registered in the common
				// services, then reused.
				if (m_loginManager == null)
				{
					global::Connectivity.Common.Vault.VaultConnectionManager cm = global::Connectivity.Common.CommonApp.Instance.Services.Get<global::Connectivity.Common.Vault.VaultConnectionManager>();
					m_loginManager = new AppLoginManager(cm);
				}
				return m_loginManager;
			}
		}

		public static string ProductName
		{
			get { return Api.Application.Version.RuntimeProductName; }
		}

		public bool IsPlugInTurnedOn { get; set; }

		private static void Initialize()
		{
			if (m_initialized) return;

			// The framework entry is initialized first; the vault options are then set, and the
			// active connection is initialized last.
			AddIn.Framework.Entry.Init(ProductName);
			AddIn.Vault.Entry.Options.ConfigFile = System.IO.Path.Combine(AppContext.BaseDirectory, "Pelvotor.Vault.Plugin.config");
			AddIn.Vault.Entry.Options.SupportRevision = false;
			AddIn.Vault.Entry.Options.AssociationSource = AssociationSource;
			AddIn.Vault.Entry.ActiveConnection.Init();

			// override helpconfig
			if( global::Connectivity.Common.CommonApp.Instance != null)
			{
				// Help is redirected only when the common application exists; without it, both
				// help hooks and the check-in preference below are skipped.
				global::Connectivity.Common.CommonApp.Instance.HelpRequested = ShowVaultHelp;
				global::Connectivity.Common.CommonApp.Instance.HelpRequested_New = ShowVaultHelpNew;

				// Any existing subscribers are dropped before adding ours, so help keywords
				// reach only ShowVaultHelpNew.
				AddIn.UI.UIServices.HelpHandler = null;
				AddIn.UI.UIServices.HelpHandler += (sender, helpKeyword) =>
				{
					ShowVaultHelpNew(null, helpKeyword);
				};

				// skip the machine name check on check-in
				VDF.Forms.Library.ApplicationPreferences.Set("Checkin Options", "IgnoreCheckInMachineNameValidation", true);
			}

			m_initialized = true;
		}


		#region Init Methods
		public void Startup()
		{
			AddIn.Workflow.Entry.Startup(true);
		}

		public void OnActivateDocument(bool saved = false)
		{
			// A document with no file name cannot be matched to a vault file, so the context is
			// deactivated instead.
			if (string.IsNullOrEmpty(Api.Application.ActiveDocument.FileName))
			{
				m_context.Deactivate();
				return;
			}
			else if (m_context.ActiveVaultDocument == null
				|| string.Compare(m_context.ActiveVaultDocument.File.LocalFile, Api.Application.ActiveDocument.FileName, true) != 0)
			{
				// Looked up only when no document is active or the active one's local path differs
				// (compared ignoring case), so re-activating the same file keeps the current vault
				// document and its dependencies.
				VaultDocument vault_doc = this.FrameworkContext.GetDocument(Api.Application.ActiveDocument.FileName, true);
				this.FrameworkContext.Activate(vault_doc);
			}

			if (m_context.ActiveVaultDocument != null)
			{
				// Dirty state mirrors the host document; IsSaved comes from the caller and
				// defaults to false.
				m_context.ActiveVaultDocument.IsDirty = Api.Application.ActiveDocument.IsModified;
				m_context.ActiveVaultDocument.IsSaved = saved;
			}
		}

		public void SaveFile()
		{
			if (m_context.ActiveVaultDocument != null)
			{
				// Writes the host document to the active vault document's local path in the latest
				// file version; without an active vault document nothing is saved.
				Api.Application.ActiveDocument.SaveFile(m_context.ActiveVaultDocument.File.LocalFile, Api.DocumentFileVersion.LatestVersion);
			}
		}

		#endregion

		#region Global Options
		private static void DefineGlobalOption()
		{
			// Options are defined only when a client executable path is known; otherwise this
			// method defines none of them.
			if (!string.IsNullOrEmpty(AddIn.Vault.Entry.ActiveConnection.ClientExecutablePath))
			{
				Api.Interop.LcUOption.DefineBoolean("tools.vault.display", true, Api.Interop.LcUOptionSetProfile.eLcUOptionSetProfileUser, Api.Interop.LcUOptionSetFlag.eLcUOptionSetFlagHidden);
                Api.Interop.LcUOption.SetHelpIdForSet("tools.vault", "option_TOOLS_VAULT_STARTUP");
				Api.Interop.LcUOption.DefineWideString(FILE_FORMATS_OPTION, string.Join(",", CAD_APP_FILE_FORMATS), Api.Interop.LcUOptionSetProfile.eLcUOptionSetProfileAllActivity, Api.Interop.LcUOptionSetFlag.eLcUOptionSetFlagHidden);

				Api.Interop.LcUOption.DefineBoolean(REFRESH_GETS_LATEST_OPTION, true, Api.Interop.LcUOptionSetProfile.eLcUOptionSetProfileAllActivity);
				Api.Interop.LcUOption.DefineBoolean(BLOCK_GLUE_CHECK_IN_OPTION, true, Api.Interop.LcUOptionSetProfile.eLcUOptionSetProfileAllActivity);

				Api.Interop.LcUOption.DefineBoolean(FAST_FILE_STATUS_OPTION, true, Api.Interop.LcUOptionSetProfile.eLcUOptionSetProfileUser, Api.Interop.LcUOptionSetFlag.eLcUOptionSetFlagHidden);
			}
		}

		public static string[] GetCadFileFormats()
		{
			// cache for it costs to retrieve
			if (cached_file_formats == null)
			{
				string lc_format_option;
				// The result is cached after the first call, so later option changes are not seen.
				// A successful read is split on commas, so ".iam,.dwg" yields {".iam", ".dwg"}; a
				// failed read falls back to the built-in array itself.
				cached_file_formats = Api.Interop.LcUOption.GetWideString(FILE_FORMATS_OPTION, out lc_format_option)
					? lc_format_option.Split(new char[] { ',' })
					: CAD_APP_FILE_FORMATS;
			}

			return cached_file_formats;
		}

		public static bool RefreshGetsLatest()
		{
				return Api.Interop.LcUOption.GetBoolean(REFRESH_GETS_LATEST_OPTION);
		}

		public static AddIn.Framework.Currency.StatusComputation FileStatusComputationMethod()
		{
			// Fast computation is the default; only an explicit false for the option selects full
			// computation.
			if (!Api.Interop.LcUOption.GetBoolean(FAST_FILE_STATUS_OPTION))
			{
				return AddIn.Framework.Currency.StatusComputation.Full;
			}
			return AddIn.Framework.Currency.StatusComputation.Fast;
		}
		#endregion

		#region Dependency Methods
		public void AddDocumentDependency(string fileName)
		{
			if (m_context.ActiveVaultDocument != null)
			{
				VaultDocument vf = this.FrameworkContext.GetDocument(fileName, true);
				// Documents already listed are skipped, and a null lookup result is never added.
				// An added document gets the active document as its Parent.
				if (!m_context.ActiveVaultDocument.Dependencies.Contains(vf))
				{
					if (vf != null)
					{
						m_context.ActiveVaultDocument.Dependencies.Add(vf);
						vf.Parent = m_context.ActiveVaultDocument;
					}
				}
			}
		}

		public void RemoveDocumentDependency(string fileName)
		{
			if (m_context.ActiveVaultDocument != null)
			{
				VaultDocument vf = this.FrameworkContext.GetDocument(fileName, true);
				// Removes only a document already in the active document's dependency list; with
				// no active document the call does nothing.
				if (m_context.ActiveVaultDocument.Dependencies.Contains(vf))
				{
					m_context.ActiveVaultDocument.Dependencies.Remove(vf);
				}
			}
		}

		public bool ExecuteCommand(string commandId, Autodesk.Pelvotor.VaultPlugin.Framework.CommandSource source)
		{
			return m_vaultCmdHandlerManager.OnExecuteCommand(commandId, source);
		}
		#endregion

		#region Help Methods
		private static void ShowVaultHelp(Control ctl, Point mousePos, string helpNamespace, string helpKeyword)
		{
			// The flag is cleared before matching, even when no keyword below matches and no help
			// is shown; keywords here match ignoring case.
			Gui.NWHelp.IgnoreHelpRequest = false;

			if (string.Compare(helpKeyword, "ID_expvaultopenref.htm", true) == 0)
			{
				Gui.NWHelp.ShowHelp(Gui.NWHelp.DefaultHelpFile, "dlg_Vault_LogIn");
			}
			else if (string.Compare(helpKeyword, "ID_expvaultlogoutref.htm", true) == 0)
			{
				Gui.NWHelp.ShowHelp(Gui.NWHelp.DefaultHelpFile, "dlg_Vault_LogOut");
			}
			else if (string.Compare(helpKeyword, "EDITSELECTPROJECTFILE", true) == 0)
			{
				Gui.NWHelp.ShowHelp(Gui.NWHelp.DefaultHelpFile, "dlg_Vault_SelectFile");
			}
		}

		private static void ShowVaultHelpNew(String helpNamespace, String helpKeyword)
		{
			Gui.NWHelp.IgnoreHelpRequest = false;

			// Unlike ShowVaultHelp, these comparisons are case-sensitive. The namespace argument
			// is not used, so the help handler passing null is harmless.
			if (string.Compare(helpKeyword, "ID_ChangeFileState") == 0)
			{
				Gui.NWHelp.ShowHelp(Gui.NWHelp.DefaultHelpFile, "dlg_Vault_ChangeState");
			}
			else if (string.Compare(helpKeyword, "ID_Vault_AdvancedSearch.htm") == 0)
			{
				Gui.NWHelp.ShowHelp(Gui.NWHelp.DefaultHelpFile, "dlg_Vault_AdvancedSearch");
			}
			else if (string.Compare(helpKeyword, "ID_search_browse.htm") == 0)
			{
				Gui.NWHelp.ShowHelp(Gui.NWHelp.DefaultHelpFile, "dlg_Vault_VaultBrowse");
			}
			else if (string.Compare(helpKeyword, "ID_search_save.htm") == 0)
			{
				Gui.NWHelp.ShowHelp(Gui.NWHelp.DefaultHelpFile, "dlg_Vault_SaveSearch");
			}
			else if (string.Compare(helpKeyword, "ID_search_open.htm") == 0)
			{
				Gui.NWHelp.ShowHelp(Gui.NWHelp.DefaultHelpFile, "dlg_Vault_OpenSavedSearch");
			}
			else if (string.Compare(helpKeyword, "ID_search_manage.htm") == 0)
			{
				Gui.NWHelp.ShowHelp(Gui.NWHelp.DefaultHelpFile, "dlg_Vault_ManageSavedSearches");
			}
			else if (string.Compare(helpKeyword, "ID_expfoldercreateref.htm") == 0)
			{
				Gui.NWHelp.ShowHelp(Gui.NWHelp.DefaultHelpFile, "dlg_Vault_CreateFolder");
			}
			else if (string.Compare(helpKeyword, "DLG_HELP_VAULT_SELECT_LOCATION.htm") == 0)
			{
				Gui.NWHelp.ShowHelp(Gui.NWHelp.DefaultHelpFile, "dlg_Vault_FolderBrowser");
			}
		}
		#endregion
	}//end of class VaultPluginApplication
}//end of namespace
