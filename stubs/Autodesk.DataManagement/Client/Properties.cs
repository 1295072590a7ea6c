// Vault SDK stand-in: property and entity types of Autodesk.DataManagement.Client.Framework
// (Vault.Currency.Properties / Entities, Currency) that the plug-in's thumbnail lookup calls. The local
// vault keeps no thumbnails: a file's "Thumbnail" property has no value.
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Currency
{
    public enum ShellIconSize
    {
        Small,
        Large,
        Vault_30x30,
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
    public interface IEntity
    {
        string EntityName { get; }
    }

    public class FileIteration : IEntity
    {
        public FileIteration(Connection connection, Autodesk.Connectivity.WebServices.File file)
        {
            Connection = connection;
            File = file;
        }

        public Connection Connection { get; private set; }

        public Autodesk.Connectivity.WebServices.File File { get; private set; }

        public string EntityName { get { return File != null ? File.Name : null; } }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    public class PropertyDefinition
    {
        internal PropertyDefinition(string systemName)
        {
            SystemName = systemName;
        }

        public string SystemName { get; private set; }
    }

    public class PropertyValueSettings
    {
        private readonly System.Collections.Generic.Dictionary<string, Framework.Currency.ShellIconSize> m_icon_sizes =
            new System.Collections.Generic.Dictionary<string, Framework.Currency.ShellIconSize>();

        public void SetPropertyIconSize(string propertySystemName, Framework.Currency.ShellIconSize size)
        {
            m_icon_sizes[propertySystemName] = size;
        }
    }

    public class ThumbnailInfo
    {
        public object Image { get; set; }
    }

    public class PropertyManager
    {
        internal PropertyManager(Connection connection)
        {
        }

        public PropertyDefinition GetPropertyDefinitionBySystemName(string systemName)
        {
            return new PropertyDefinition(systemName);
        }

        /// <summary>The local vault stores no property values: null.</summary>
        public object GetPropertyValue(IEntity entity, PropertyDefinition definition, PropertyValueSettings settings)
        {
            return null;
        }
    }
}
