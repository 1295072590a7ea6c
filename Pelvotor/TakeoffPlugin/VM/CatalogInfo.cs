using System;
using System.IO;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// Catalog anme and path details store
    /// </summary>
    public class CatalogInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogInfo"/> class.
        /// </summary>
        /// <param name="full_path">The full_path.</param>
        public CatalogInfo(string full_path) : this(full_path,Path.GetFileNameWithoutExtension(full_path))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogInfo"/> class.
        /// </summary>
        /// <param name="full_path">The full_path.</param>
        /// <param name="catalog_name">Name of the catalog.</param>
        public CatalogInfo(string full_path, string catalog_name)
        {
            FullPath = full_path;
            Name = catalog_name;
        }

        #region properties
        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the full path.
        /// </summary>
        public string FullPath
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // A null or empty path counts as empty, whatever the name is.
                return String.IsNullOrEmpty(FullPath);
            }
        }
        #endregion

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            if (IsEmpty)
                return string.Empty;
            else
                return FullPath;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance
        /// </returns>
        public override int GetHashCode()
        {
            // The hash is taken from the path only (empty when IsEmpty), so two catalogs with the
            // same path and different names share a hash.
            return ToString().GetHashCode();
        }
    }
}
