using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;

#region AssemblyIndependentInfo
[assembly: AutodeskCopyright]
#endregion
