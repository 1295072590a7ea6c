// Stand-in for Syncfusion: namespaces the 013 workbook files import but take no type from.
namespace Syncfusion.UI.Xaml.TreeGrid.Helper { internal static class NamespaceHelper { } }
namespace Syncfusion.Linq { internal static class NamespaceHelper { } }
