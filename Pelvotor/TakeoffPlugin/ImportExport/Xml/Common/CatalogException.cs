using System;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common
{
    /// <summary>
    /// Base class for catalog errors. A handler that catches CatalogException also catches
    /// ActionCancelled, so a catch clause for ActionCancelled must come before it.
    /// </summary>
    public class CatalogException : Exception
    {
        public CatalogException(string message)
            : base(message)
        {
        }
    }

    public class CatalogConflictCancelException : CatalogException
    {
        public CatalogConflictCancelException(string message)
            : base(message)
        {
        }
    }

    public class CatalogFormatCorruptException : CatalogException
    {
        public CatalogFormatCorruptException(string message)
            : base(message)
        {
        }
    }

    public class CatalogItemContainsIllegalVariableException : CatalogException
    {
        public CatalogItemContainsIllegalVariableException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Exception indicating the user has canceled the operation.
    /// </summary>
    public class ActionCancelled : CatalogException
    {
        public ActionCancelled(string message) :
            base(message)
        {
            // Defaults to false, and UpdateProgress throws it with this left false.
            this.DatabaseInvolved = false;
        }

        /// <summary>
        /// Indicates if the database may have been corrupted when the cancel occurred.
        /// 
        /// In most cases the database will be rolled back to remove any data, but there
        /// may be a slight chance that deep in the code that is not possible to rollback
        /// the database.
        /// 
        /// If set to true a larger warning should be shown to user to suggest they save
        /// and reload the file before trying any other operations.
        /// </summary>
        public bool DatabaseInvolved { get; set; }
    }
}
