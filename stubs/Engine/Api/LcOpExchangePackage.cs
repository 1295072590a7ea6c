// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpExchangePackage, an installed app package (its
// manifest's name, author, version, store codes, icon and component modules) and whether it is
// enabled. Values given to it are kept and read back.
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpExchangePackage
    {
        private bool m_enabled = true;

        public string InstallPath { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string Author { get; set; } = string.Empty;
        public string Version { get; set; } = string.Empty;
        public string ProductCode { get; set; } = string.Empty;
        public string UpgradeCode { get; set; } = string.Empty;
        public string AppNamespace { get; set; } = string.Empty;
        public string IconPath { get; set; } = string.Empty;
        public List<LcOpExchangeComponent> Components { get; } = new List<LcOpExchangeComponent>();

        public bool GetEnabled() { return m_enabled; }
        public void SetEnabled(bool enabled) { m_enabled = enabled; }
        public string GetInstallPath() { return InstallPath; }
        public string GetName() { return Name; }
        public string GetDescription() { return Description; }
        public string GetAuthor() { return Author; }
        public string GetVersion() { return Version; }
        public string GetProductCode() { return ProductCode; }
        public string GetUpgradeCode() { return UpgradeCode; }
        public string GetAppNamespace() { return AppNamespace; }
        public string GetIconPath() { return IconPath; }
        public int GetNumComponents() { return Components.Count; }
        public LcOpExchangeComponent GetComponent(int index) { return Components[index]; }
    }

    /// <summary>A module of an installed app package.</summary>
    public class LcOpExchangeComponent
    {
        public string ModuleName { get; set; } = string.Empty;

        public string GetModuleName() { return ModuleName; }
    }
}
