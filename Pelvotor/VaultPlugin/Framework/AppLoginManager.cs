// Written from its callers (VaultPluginApplication, the log-in/log-out/open/refresh handlers, VaultWrapper,
// VaultBrowserVM): the plug-in's sign-in to the vault, through the client's connection manager.
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.Pelvotor.Gui;
using Connectivity.Common.Vault;

namespace Autodesk.Pelvotor.VaultPlugin.Framework
{
    public class AppLoginManager
    {
        private readonly VaultConnectionManager m_connection_manager;

        public AppLoginManager(VaultConnectionManager connectionManager)
        {
            m_connection_manager = connectionManager;
        }

        public bool IsSignedIn
        {
            get { return m_connection_manager != null && m_connection_manager.IsConnected; }
        }

        /// <summary>The signed-in connection; null while signed out.</summary>
        public Connection CurrentVaultConnection
        {
            get { return m_connection_manager != null ? m_connection_manager.Connection : null; }
        }

        /// <summary>
        /// Signs in (true at once when already signed in); a failed sign-in is told to the user. The cached
        /// working folder is read again from the new connection.
        /// </summary>
        public bool OnSignIn()
        {
            if (IsSignedIn)
            {
                return true;
            }
            if (m_connection_manager == null || !m_connection_manager.LogIn())
            {
                if (m_connection_manager != null && !string.IsNullOrEmpty(m_connection_manager.LastError))
                {
                    NWMessageBox.Show(m_connection_manager.LastError, NWMessageBox.Icon.Warning);
                }
                return false;
            }
            VaultUtils.VaultWorkingFolder = null;
            return true;
        }

        /// <summary>
        /// Signs out. The client offers no sign-in to another server on the way out, so the server never
        /// changes here; true when the user is signed out.
        /// </summary>
        public bool OnSignOut(bool showDialog, out bool isServerChanged)
        {
            isServerChanged = false;
            if (m_connection_manager == null)
            {
                return false;
            }
            m_connection_manager.LogOut();
            return !IsSignedIn;
        }

        /// <summary>A base vault server supports no product beyond the base one (no life cycles, no revisions).</summary>
        public bool IsBaseVaultServer()
        {
            if (!IsSignedIn)
            {
                return false;
            }
            List<Autodesk.Connectivity.WebServices.Product> products = VaultWrapper.GetSupportedProducts(CurrentVaultConnection.Server);
            return products == null || products.Count <= 1;
        }
    }
}
