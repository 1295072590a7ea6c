using System;
using System.IO;
using System.Drawing;
using System.Web.Services.Protocols;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Connectivity.WebServices;
using Connectivity.Request.Vault.Request;
using Connectivity.Request.Vault.Request.Information;

using Autodesk.DataManagement.Addin.Vault;
using Autodesk.DataManagement.Addin.Vault.Data;
using Autodesk.DataManagement.Addin.Vault.Services;

using Autodesk.DataManagement.Addin.Framework;
using Autodesk.DataManagement.Addin.Framework.Services;
using Autodesk.DataManagement.Addin.Framework.Currency;

using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Library;
using Autodesk.DataManagement.Client.Framework.Forms.ApplicationSettings;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

using Autodesk.Pelvotor.VaultPlugin.Application;
using System.Windows.Interop;
using System.Linq;
using Autodesk.DataManagement.Client.Framework;
using Connectivity.Request.Vault.DataStandard.Request;
using System.Collections.Generic;
using Connectivity.Common;
using Connectivity.Request.Document.Request.File;
using Connectivity.Request.Document.Request;
using File = Autodesk.DataManagement.Addin.Framework.Services.File;
using Result = Autodesk.DataManagement.Addin.Framework.Currency.Result;



namespace Autodesk.Pelvotor.VaultPlugin.Framework
{
    public class VaultWrapper
    {
        #region Internal Properties

        static Connection VaultConnection
        {
            get
            {
                return VaultPluginApplication.Instance.AppLoginManager.CurrentVaultConnection;
            }
        }
  
        #endregion
 
        #region Public Methods

        /// <summary>
        ///  Checkouts a file from Vault if the file can be checked out.        
        /// </summary>
        /// <param name="file">File to checkout</param>
        public static Result CheckOutFile(IFile file) 
        {
            return DataManagement.Addin.Framework.Entry.ActiveDataController.CheckOut(file);
        }

        /// <summary>
        /// retrieve all the products that are supported by the connected Vault Server
        /// </summary>
        public static List<Product> GetSupportedProducts(string host)
        {
            // The host argument is not used. The request always goes to the current login
            // connection.
            var req = new GetSupportedProducts(VaultConnection);
            
            RequestRuntimeManager.Instance.RequestExecutor.Execute(req);
            
            return req.Result;
        }

        public static global::Connectivity.Services.Document.File GetLatestFile(global::Connectivity.Services.Document.File file)
        {
            var req = new GetLatestFile(VaultConnection, file);

            RequestRuntimeManager.Instance.RequestExecutor.Execute(req);

            return req.Result;
        }

        /// <summary>
        /// This method is used as a safe guard to be able to write a Vault's datetime into a local file.
        /// </summary>
        /// <param name="filePath"></param>
        public static bool ApplyVaultFileDataTimeToLocalFile(string filePath, DateTime dateTime)
        {
            //Current document need to release file
            Pelvotor.Api.Application.MainDocument.TryCloseFileHandles();

            var ioFileInfo = IOUtils.FileInfoCtor(filePath);
            return ioFileInfo.isOk && FileSystemUtils.ApplyDateTimeToFile(ioFileInfo.Ok, dateTime);

        }

        public static bool SetLocalFileReadOnlyStatus(string localFilePath, bool readOnly)
        {
            // A null or empty path, or failing to read the attributes, returns false and leaves
            // the file unchanged.
            if (string.IsNullOrEmpty(localFilePath))
            {
                return false;
            }

            var ioGetAtt = IOUtils.FileGetAttributes(localFilePath);
            if (!ioGetAtt.isOk)
            {
                return false;
            }

            // get the file attributes for file or directory
            FileAttributes attributes = ioGetAtt.Ok;

            // Only the read-only bit is changed. All other attributes are written back exactly as
            // they were read.
            if (readOnly)
            {
                // Add the read only attible to the local file.
                attributes = attributes | FileAttributes.ReadOnly;
            }
            else
            {
                // remove the read only attible from the local file.
                attributes = attributes & ~FileAttributes.ReadOnly;
            }

            var ioSetAtt = IOUtils.FileSetAttributes(localFilePath, attributes);
            return ioSetAtt.isOk;
        }

        /// <summary>
        /// returns the physical path
        /// </summary>
        /// <param name="virtualPath"></param>
        /// <returns></returns>
        public static string RetrivePhysicalPath(string virtualPath)
        {
            // Maps a server path to its local folder. For example "$" maps to the working folder
            // root.
            return DataManagement.Addin.Vault.Entry.ActiveConnection.ComputeLocalPath(virtualPath);
        }

        /// <summary>
        /// get the error code from the last soap exception.
        /// </summary>
        /// <param name="exception"> a webservice soap exception thrown by Vault Web Service calls</param>
        /// <returns> the error code got from the soap exeption</returns>
        public static string GetSoapExceptionErrorCode(SoapException exception)
        {
            return ExceptionParser.GetErrorCode(exception);
        }

        /// <summary>
        /// get the error message from the exception thrown by the vault web service witch can be supplie to 
        /// the user with the error code.
        /// </summary>
        /// <param name="exception"> a webservice soap exception thrown by Vault </param>
        /// <returns> the error message that can be given to the user </returns>
        public static string GetSoapExceptionErrorMessage(SoapException exception)
        {
            return ExceptionParser.GetMessage(exception);
        }

        /// <summary>
        /// Get the VDFFileStatus of the file.
        /// </summary>
        /// <param name="vdaFile">the local file to retrieve the file status informaion</param>
        /// <returns>the file status object</returns>
        public static IFileStatus GetFileStatus(IFile vdaFile)
        {
            // Cast with "as", so a status of another type yields null.
            return DataManagement.Addin.Framework.Entry.ActiveDataController.GetFileStatus(vdaFile, true, null, VaultPluginApplication.FileStatusComputationMethod()) as IFileStatus;
        }

        /// <summary>
        /// get an array of file status given an array of IFiles. 
        /// </summary>
        /// <param name="vdaFiles"> The array of IFiles </param>
        /// <returns> The array of the file status objects </returns>
        public static IList<IFileStatus> GetFileStatus(IList<IFile> vdaFiles)
        {
            return DataManagement.Addin.Framework.Entry.ActiveDataController.GetFileStatus(vdaFiles, true, null, VaultPluginApplication.FileStatusComputationMethod());
        }

        /// <summary>
        /// get the local file status only
        /// </summary>
        /// <param name="filePath">the full path for the local file</param>
        /// <returns></returns>
        public static IFileStatus GetLocalFileStatus(string filePath)
        {
            //To make sure the async workers are inited
            DataManagement.Addin.Vault.Entry.Options.SupportRevision = false;
            DataManagement.Addin.Vault.Entry.Options.DisplayStatusIcon = true;
            //Create our VDA file wrapper
            IFile vdaFile = new File(filePath);

            return GetFileStatus(vdaFile);
        }

        /// <summary>
        /// get an array of local file status given an array of IFiles. 
        /// </summary>
        /// <param name="vdaFiles"> The array of IFiles </param>
        /// <returns> The array of the file status objects </returns>
        public static IList<IFileStatus> GetLocalFileStatus(IList<IFile> vdaFiles)
        {

            DataManagement.Addin.Vault.Entry.Options.SupportRevision = false;
            DataManagement.Addin.Vault.Entry.Options.DisplayStatusIcon = true;

            return GetFileStatus(vdaFiles);
        }

        /// <summary>
        /// get background file status icon
        /// </summary>
        /// <param name="fileStatus"> The file status </param>
        /// <param name="parentsStatus"> The file status of the parent </param>
        /// <returns> An IFileIcon object, this is used to determine image paths or URI resources </returns>
        public static IFileIcon GetFileStatusIcon(IFileStatus fileStatus, List<IFileStatus> parentsStatus = null)
        {
            // Large icons are forced globally as a side effect of this call.
            DataManagement.Addin.Vault.Entry.Options.UseLargeStatusIcons = true;
            return fileStatus.GetIcon(parentsStatus);
        }

         
        /// <summary>
        /// get the thumbnail icon given an vault entitiy.
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static Image GetThumbnail(Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.IEntity entity)
        {

            var propDefValues = new PropertyValueSettings();
            // Requests the thumbnail at 30x30 size.
            propDefValues.SetPropertyIconSize("Thumbnail", Autodesk.DataManagement.Client.Framework.Currency.ShellIconSize.Vault_30x30);

            var thumbDef = DataManagement.Addin.Vault.Entry.ActiveConnection.Connection.PropertyManager.GetPropertyDefinitionBySystemName("Thumbnail");
            var thumb = DataManagement.Addin.Vault.Entry.ActiveConnection.Connection.PropertyManager.GetPropertyValue(entity, thumbDef, propDefValues);

            // Returns null when the entity has no thumbnail value. If the value exists but is not
            // a ThumbnailInfo, the cast yields null and reading its Image throws.
            if (thumb != null)
            {
                ThumbnailInfo thumbInfo = thumb as ThumbnailInfo;
                return ImageUtils.ClipBoardFormatToImage(thumbInfo.Image);
            }
            return null;
        }

        #endregion

    }
}
