/*
 * Fills view-model collections for takeoff project setup and prepares catalog files on disk.
 * Takeoff properties come from LcTkPropertiesFile and are arranged as a two-level tree of group
 * nodes with property children. Catalogs are discovered by walking the Quantification\catalogs
 * resource section with LcUResource handles, either to list .xml files for selection or to copy
 * them into the application data directory. All members are static and share only the constant
 * sub-directory and extension values.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    using LcUResource = PelvoTor.clr.LcUResource;
    using LcUResourceSectionHandle = PelvoTor.clr.LcUResourceSectionHandle;
    using LcUResourceSearchDir = Autodesk.Pelvotor.Api.Interop.LcUResourceSearchDir;

    public class ProjectSetupUtilities
    {
        private const string m_catalogs_sub_dir = @"Quantification\catalogs";
        private const string m_catalogs_csi_16 = "CSI-16.xml";
        private const string m_catalogs_csi_48 = "CSI-48.xml";
        private const string m_catalogs_unifrom = "Uniformat.xml";
        static readonly string CatalogFileExtension = ".xml";

        public static bool LoadCatalogSources(ObservableCollection<CatalogSource> catalogSourceList)
        {
            return true;
        }
        
        public static bool LoadTakeoffProperties(TakeoffUnitSystem unit_system, ObservableCollection<TakeoffPropertyNode> takeoff_properties, out string error_message)
        {
            // The list is cleared before loading, so a failed load leaves it empty rather than
            // holding stale nodes.
            takeoff_properties.Clear();
            error_message = string.Empty;
            LcTkPropertiesFile tk_prop_file = new LcTkPropertiesFile();
            LcTkPropertiesFileLoadResult retcode = tk_prop_file.Load(out error_message);
            // Any result other than the OK code returns false, with error_message holding whatever
            // Load reported.
            if ( retcode != LcTkPropertiesFileLoadResult.cTkProperiesFileLoadOK)
            {
                return false;
            }

            for (int i = 0; i < tk_prop_file.PropertyGroupNum; ++i)
            {
                LcTkPropertyGroup tk_prop_group = tk_prop_file.GetPropertyGroup(i);
                if ( tk_prop_group != null )
                {

                    // Group nodes use fixed Metric, Meters and Count values regardless of
                    // unit_system; only the child property nodes carry the caller's unit system
                    // and real units.
                    TakeoffPropertyNode category = new TakeoffPropertyNode(tk_prop_group.Name, 
                                                                                TakeoffUnitSystem.Metric,
                                                                                TakeoffUnits.Meters,
                                                                                TakeoffUnits.Meters,
                                                                                TakeoffUnitGroup.Count);

                    for (int j = 0; j < tk_prop_group.PropertyNum; ++j)
                    {
                        LcTkProperty tk_prop = tk_prop_group.GetProperty(j);
                        // Null groups and null properties are skipped, so an index gap only drops
                        // that entry.
                        if ( tk_prop != null)
                        {
                            TakeoffPropertyNode child_node = new TakeoffPropertyNode(tk_prop.Name,
                                                                               unit_system,
                                                                               tk_prop.ImperialUnits,
                                                                               tk_prop.MetricUnits,
                                                                               tk_prop.UnitsGroup);
                            child_node.Parent = category;
                            category.Children.Add(child_node);
                            // The checked state is copied from the property's Selected flag after
                            // the node is linked to its parent.
                            child_node.IsChecked = tk_prop.Selected;
                        }
                    }
                    // A group is added only after all its children are attached, so observers of
                    // the collection see complete groups.
                    takeoff_properties.Add(category);
                }
            }

            return true;
        }


        public static void LoadListedCatalogs( ObservableCollection<CatalogInfo> catalog_list )
        {
            catalog_list.Clear();

            // the first "None" item is for selection of empty catalog source
            catalog_list.Add(new CatalogInfo(null, 
                Autodesk.Pelvotor.Api.Application.Resources.TryGetString("TakeoffPlugin_Setup_None_Catalog_Display_Name")));

            
            // eLcUResourceSearchDataAll searches every data search directory, so a catalog present
            // in several of them appears once per location.
            LcUResourceSectionHandle old_handle = LcUResource.OpenSection(m_catalogs_sub_dir, 
                (uint) LcUResourceSearchDir.eLcUResourceSearchDataAll);
            if ( old_handle != null )
            {
                while ( old_handle.IsValid())
                {
                    string name;
                    old_handle.GetFullNameW(out name);
                    FileInfo fileInfo = new FileInfo(name);
                    // The extension check ignores case, so both Catalog.XML and catalog.xml are
                    // listed; other files in the section are skipped.
                    if ( fileInfo.Extension.Equals(CatalogFileExtension, StringComparison.OrdinalIgnoreCase ) )
                    {
                        CatalogInfo catalog = new CatalogInfo(fileInfo.FullName);
                        catalog_list.Add(catalog);
                    }
                    
                    // Next advances the handle; the loop ends once IsValid reports false.
                    old_handle.Next();
                }
            }
        }

        /// <summary>
        /// Only the eLcUResourceSearchDataOld location is searched for source files.
        /// </summary>
        public static void CopyCatalogToAppDir()
        {
            String app_data_dir = LcUResource.GetDataSearchDir(LcUResourceSearchDir.eLcUResourceSearchDataApp);
            String takeoff_res_dir = Path.Combine(app_data_dir, m_catalogs_sub_dir);
            // The target folder is created first so that File.Copy below has a destination.
            if (!Directory.Exists(takeoff_res_dir))
            {
                Directory.CreateDirectory(takeoff_res_dir);
            }

            LcUResourceSectionHandle old_handle = LcUResource.OpenSection(m_catalogs_sub_dir, 
                (uint) LcUResourceSearchDir.eLcUResourceSearchDataOld);
            if (old_handle != null)
            {
                while (old_handle.IsValid())
                {
                    string name;
                    old_handle.GetFullNameW(out name);
                    string output_name = Path.GetFileName(name);
                    // Unlike the listing method, this check uses EndsWith with its default
                    // comparison rules, so the match is case-sensitive and CSI-16.XML would not be
                    // copied.
                    if (output_name.EndsWith(CatalogFileExtension))
                    {
                        string catalog_file_name = Path.Combine(takeoff_res_dir, output_name);
                        // Existing files in the app directory are never overwritten, so a catalog
                        // already there keeps its current contents.
                        if (!System.IO.File.Exists(catalog_file_name))
                        {
                            System.IO.File.Copy(name, catalog_file_name);
                            // Resetting attributes to Normal clears flags such as read-only that
                            // File.Copy carries over from the source file.
                            System.IO.File.SetAttributes(catalog_file_name, FileAttributes.Normal);
                        }
                    }

                    old_handle.Next();
                }
            }
        }
    }
}
