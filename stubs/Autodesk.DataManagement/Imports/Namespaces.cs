// Vault SDK stand-in: namespaces of the Vault SDK that the Vault plug-in (014) imports but takes no type
// from. Compiled into the program (an empty namespace does not reach another assembly), so that the
// imports resolve; they hold nothing.
namespace Autodesk.DataManagement.Addin.Framework.Context { }
namespace Autodesk.DataManagement.Addin.Framework.Resources { }
namespace Autodesk.DataManagement.Addin.Vault.Data { }
namespace Autodesk.DataManagement.Addin.Vault.Services { }
namespace Autodesk.DataManagement.Addin.UI.Controls { }
namespace Autodesk.DataManagement.Client.Framework.Internal { }
namespace Autodesk.DataManagement.Client.Framework.Forms.ApplicationSettings { }
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency { }
namespace Autodesk.VaultBrowser.Controller { }
namespace Autodesk.VaultBrowser.Model { }
namespace Autodesk.VaultBrowser.Utils { }
namespace Connectivity.Request.Vault.DataStandard.Request { }
namespace Connectivity.Request.Document.Request { }
