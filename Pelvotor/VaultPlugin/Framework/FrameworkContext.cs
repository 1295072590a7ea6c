/*
 * Keeps the plugin's per-session view of vault documents: the active document, the current
 * selection, and two caches that find a VaultDocument by local file path or by vault master id.
 * GetDocument is the main entry point. It reuses a cached document, rebuilds one whose cached path
 * is stale, or creates one through CreateVaultDocument. UpdateVaultDocumentWithVaultServer
 * refreshes status and folder data from the server when connected, clears the status when not, and
 * also fills the master-id cache. ClearCache empties both caches but leaves the active document
 * and selection set.
 */
using Autodesk.DataManagement.Addin.Framework;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Interop;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Web.Services.Protocols;
using VaultPluginApplication = Autodesk.Pelvotor.VaultPlugin.Application.VaultPluginApplication;


namespace Autodesk.Pelvotor.VaultPlugin.Framework
{
   public  class FrameworkContext
   {
      /// <summary>
      /// Set only by Activate and cleared by Deactivate; nothing in this class derives it from the
      /// caches.
      /// </summary>
      private VaultDocument m_active_vault_document;
      private VaultDocument m_current_selection;
      /// <summary>
      /// Keyed by path strings with the default case-sensitive comparer, while the path checks
      /// below compare ignoring case; one document can sit under both its previous and its current
      /// path.
      /// </summary>
      private Dictionary<string, VaultDocument> m_localfile_to_vaultdoc;
      /// <summary>
      /// Holds vaulted documents only, added by SetVaultDocument, by AddDocument when given a
      /// remote version, and by each successful server refresh.
      /// </summary>
      private Dictionary<long, VaultDocument> m_master_id_to_vaultdoc;

      public FrameworkContext()
      {
         m_localfile_to_vaultdoc = new Dictionary<string, VaultDocument>();
         m_master_id_to_vaultdoc = new Dictionary<long, VaultDocument>();
        }

      public VaultDocument ActiveVaultDocument
      {
         get
         {
            return m_active_vault_document;
         }
      }


      public VaultDocument CurrentSelection
      {
         get
         {
            return m_current_selection;
         }
         set
         {
            m_current_selection = value;
         }
      }

      public void Activate(VaultDocument document)
      {
         if (m_active_vault_document == null || document != m_active_vault_document)
         {
            m_active_vault_document = document;
         }
      }

      public void Deactivate()
      {
        m_active_vault_document = null;
      }

      /// <summary>
      /// Retrieves Document based on the Master Id from the Cache
      /// </summary>
      public VaultDocument GetDocumentByMaterId(long masterId)
        {            
            // Returns null when the id has not been cached; no server lookup is done here.
            if (m_master_id_to_vaultdoc.ContainsKey(masterId))
            {
                return m_master_id_to_vaultdoc[masterId];
            }
            return null;
        }

      public void SetVaultDocument(VaultDocument vltDoc)
      {
            // Maps both the previous and the current local path to this document, so a later
            // GetDocument with the old path finds it and rebuilds a document for that path; a null
            // path makes the indexer throw.
            m_localfile_to_vaultdoc[vltDoc.File.PreLocalFile] = vltDoc;
            m_localfile_to_vaultdoc[vltDoc.File.LocalFile] = vltDoc;
            if (vltDoc.IsVaulted)
            {
                m_master_id_to_vaultdoc[vltDoc.File.VaultFileInfo.MasterId] = vltDoc;
            }
        }
      public VaultDocument GetDocument(string filename, bool createIfNotExist = true)
      {
         // Names that LcUFileURL recognises as some URL type get no document; only the unknown
         // type, treated here as a plain file path, goes on.
         if (LcUFileURL.GetURLType(filename) != LcUFileURLURLType.eURLTypeUnknown)
            return null;

         if (m_localfile_to_vaultdoc.ContainsKey(filename))
         {
            var vaultDoc = m_localfile_to_vaultdoc[filename];

            // A hit whose document now has a different LocalFile is a stale alias, such as the old
            // path left by SetVaultDocument after a rename.
            if (string.Compare(vaultDoc.File.LocalFile, filename, true) == 0)
            {
               return vaultDoc;

            }
            else
            {
               // The stale entry is replaced by a fresh document for this path that inherits the
               // old one's vault file, local status and virtual folder, so vault data already
               // fetched is kept.
               m_localfile_to_vaultdoc.Remove(filename);
               var newVaultDoc = CreateVaultDocument(filename);
               newVaultDoc.File.VDAFile = vaultDoc.File.VDAFile;
               newVaultDoc.File.LocalFileStatus = vaultDoc.File.LocalFileStatus;
               newVaultDoc.Workspace.VirtualFolderPath = vaultDoc.Workspace.VirtualFolderPath;
               AddDocument(newVaultDoc);
               return newVaultDoc;
            }
         }

         // With createIfNotExist false, a miss returns null and the cache is left unchanged.
         if (createIfNotExist)
         {
            var newVaultDoc = CreateVaultDocument(filename);

            AddDocument(newVaultDoc);


            return newVaultDoc;
         }

         return null;
      }

      public void UpdateVaultDocuments()
      {
         if (m_localfile_to_vaultdoc != null)
         {
            // A document cached under two paths is refreshed once per key.
            foreach (KeyValuePair<string, VaultDocument> kv in m_localfile_to_vaultdoc)
            {
               UpdateVaultDocumentWithVaultServer(kv.Value);
            }
         }
      }

      public void AddDocument(VaultDocument doc, IRemoteFileVersion remoteFileversion = null)
      {
         // Registers under the current path, then drops the previous-path alias if it differs
         // ignoring case, so a renamed document ends up under one key.
         m_localfile_to_vaultdoc[doc.File.LocalFile] = doc;

         if (String.Compare(doc.File.PreLocalFile, doc.File.LocalFile, true) != 0 &&
             m_localfile_to_vaultdoc.ContainsKey(doc.File.PreLocalFile))
         {
            m_localfile_to_vaultdoc.Remove(doc.File.PreLocalFile);
         }

         if(remoteFileversion != null)
            m_master_id_to_vaultdoc[Convert.ToInt64(remoteFileversion.MasterId)] = doc;
      }

      private VaultDocument CreateVaultDocument(string fileName)
      {
         // Wraps the local path and its parent directory; vault data is filled in only when a
         // server connection exists.
         var parentPath = new FileInfo(fileName).Directory.FullName;

         var vaultFileWrapper = new VaultFileWrapper(null, fileName);
         var vaultFolderWrapper = new VaultFolderWrapper(parentPath, string.Empty);

         var vDoc = new VaultDocument(vaultFileWrapper, vaultFolderWrapper);
         if (Entry.ActiveDataController.IsConnected)
         {
             UpdateVaultDocumentWithVaultServer(vDoc);
         }
         return vDoc;
      }


      /// <summary>
      /// update vault document with vault server;
      /// e.g., vId, virtual path, checkin status
      /// </summary>
      /// <param name="vDocument"></param>
      public void UpdateVaultDocumentWithVaultServer(VaultDocument vDocument)
      {
         if (Entry.ActiveDataController.IsConnected == false)
         {
            // Offline, the status is cleared so callers see no vault state rather than values from
            // an earlier connection.
            vDocument.File.LocalFileStatus = null;
            return;
         }

         try
         {
            // If GetLocalFileStatus throws, this assignment never happens and the document keeps
            // its previous status.
            vDocument.File.LocalFileStatus = VaultWrapper.GetLocalFileStatus(vDocument.File.LocalFile);
            if (vDocument.IsVaulted)
            {
               // Folder path, library flag and the master-id entry are taken only for vaulted
               // documents.
               vDocument.Workspace.VirtualFolderPath = vDocument.File.VaultFileInfo.Folder.FullName;
               vDocument.Workspace.IsLibrary = vDocument.File.VaultFileInfo.Folder.IsLib;

               m_master_id_to_vaultdoc[vDocument.File.VaultFileInfo.MasterId] = vDocument;
            }
         }
         catch (SoapException)
         {
            // This exception may be thrown when the file is found locally
            //  but isn't found in the vault server; 
            // the local file is a newly created file, not checked in yet
            // we ignore this exception the caller will find out about vault status afterwards.
         }
         catch (WebException)
         {
            // This exception may be thrown when the file is found locally
            //  but isn't found in the vault server; 
            // the local file is a newly created file, not checked in yet
            // we ignore this exception the caller will find out about vault status afterwards.
         }
      }


      public void ClearCache()
      {
         if (m_localfile_to_vaultdoc != null)
         {
            foreach (KeyValuePair<string, VaultDocument> kv in m_localfile_to_vaultdoc)
            {
               VaultDocument doc = kv.Value;
               doc = null;
            }
            // Only the two caches are emptied; ActiveVaultDocument and CurrentSelection still hold
            // their documents.
            m_localfile_to_vaultdoc.Clear();
            m_master_id_to_vaultdoc.Clear();
         }
      }
   }
}
