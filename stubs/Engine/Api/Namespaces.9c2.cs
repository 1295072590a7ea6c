// Engine stand-in: namespaces the 013 workbook view models (t9c2) import but take no type from.
namespace LcUIAddonLib { }
