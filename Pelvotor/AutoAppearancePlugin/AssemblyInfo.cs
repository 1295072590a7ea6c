using System.Reflection;



// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("Pelvotor AppearanceProfiler Plugin")]
[assembly: AssemblyDescription(Autodesk.Pelvotor.AutoAppearancePlugin.Constants.DESCRIPTION)]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany(Autodesk.Pelvotor.AutoAppearancePlugin.Constants.COMPANY)]
[assembly: AssemblyProduct("Pelvotor.AutoAppearance.Plugin")]
[assembly: AssemblyCopyright("")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyVersion(Autodesk.Pelvotor.AutoAppearancePlugin.Constants.VERSION)]
[assembly: AssemblyFileVersion(Autodesk.Pelvotor.AutoAppearancePlugin.Constants.VERSION)]
