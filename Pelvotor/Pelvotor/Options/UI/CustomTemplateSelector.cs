/*
 * Picks the WPF DataTemplate for each option view-model by looking up keyed resources on a stored
 * element. Init must run before any selection, because every lookup goes through that element and
 * the list-mode flag. SelectTemplate tries three templates in order: a custom-launch template,
 * then one keyed by class name for the list editor, then a class-name data template. It then falls
 * back to DefaultTemplate. Outside list mode, DefaultTemplate picks an editor from the value's
 * data type through the private SelectTemplate overload.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Pelvotor.Options.UI
{
    class CustomTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Element whose resources supply every template; it stays null until Init is called.
        /// </summary>
        private FrameworkElement m_resources;
        /// <summary>
        /// True when templates are picked for the list editor and false for the plain options view.
        /// It changes which keys are tried and what the fallbacks return.
        /// </summary>
        private bool m_list_mode;

        public void Init(FrameworkElement resources, bool list_mode)
        {
            m_resources = resources;
            m_list_mode = list_mode;
        }

        public override DataTemplate SelectTemplate(Object item, DependencyObject container)
        {
            OptionNodeVM option = item as OptionNodeVM;

            if (option == null)
            {
                // A non-option item goes to the fallback as null, which gives SingleOptionTemplate
                // in list mode and null otherwise.
                return DefaultTemplate(option);
            }

            var data_type = option.ClassName;
            if (String.IsNullOrEmpty(data_type))
            {
                // Only in list mode, and only for a set reporting a custom option, can an entry
                // with no class name get the custom-launch template. A list whose IsCustom is
                // false goes to the fallback, which returns null for an option set in list mode.
                OptionsListVM list_option = m_list_mode ? option as OptionsListVM : null;
                if (list_option == null || !list_option.IsCustom)
                {
                    return DefaultTemplate(option);
                }

                // custom option
                DataTemplate template = m_resources.TryFindResource("launch_custom") as DataTemplate;
                // If the custom-launch resource is missing, the search goes on below with an empty
                // class name, so the keys tried become "_template" and "_datatemplate".
                if (template != null)
                {
                    return template;
                }
            }

            if (m_list_mode)
            {
                // ListEditor
                DataTemplate template = m_resources.TryFindResource(data_type + "_template") as DataTemplate;
                if (template != null)
                {
                    return template;
                }
            }

            // Now search for data value for the option
            DataTemplate data_template = m_resources.TryFindResource(data_type + "_datatemplate") as DataTemplate;
            // In list mode a matching data template only decides the case: the shared
            // SingleOptionTemplate is returned in its place.
            if (data_template != null)
            {
                if (m_list_mode)
                {
                    // Leave out margins when displaying in a list
                    return m_resources.FindResource("SingleOptionTemplate") as DataTemplate;
                }
                return data_template;
            }

            return DefaultTemplate(option);
        }

        /// <summary>
        /// Fallback used when no keyed template matched. FindResource, unlike TryFindResource,
        /// throws if SingleOptionTemplate is missing.
        /// </summary>
        private DataTemplate DefaultTemplate(OptionNodeVM option)
        {
            if (m_list_mode)
            {
                if (option is OptionsListVM)
                {
                    // These items are handled in the treeview
                    return null;
                }

                return m_resources.FindResource("SingleOptionTemplate") as DataTemplate;
            }
            else
            {
                // Outside list mode only leaf values get an editor; option sets and null get no
                // template.
                var item = option as OptionDataVM;
                if (item != null)
                {
                    return SelectTemplate(item);
                }
            }
            return null;
        }

        /// <summary>
        /// Maps the value's data type to an editor key. None and unknown types share NotSupported,
        /// and RGBColor, UInt and OptionID all reuse the integer editor.
        /// </summary>
        private DataTemplate SelectTemplate(OptionDataVM item)
        {
            switch (item.Value.DataType)
            {
                case Autodesk.Pelvotor.Api.VariantDataType.None:
                default:
                    return m_resources.TryFindResource("NotSupported") as DataTemplate;
                case Autodesk.Pelvotor.Api.VariantDataType.Boolean:
                    return m_resources.TryFindResource("EditBool") as DataTemplate;
                case Autodesk.Pelvotor.Api.VariantDataType.Int32:
                    // Either bound alone is enough: MinValue 0 with no MaxValue still selects
                    // IntSpinner.
                    if (item.MaxValue.HasValue || item.MinValue.HasValue)
                    {
                        return m_resources.TryFindResource("IntSpinner") as DataTemplate;
                    }
                    return m_resources.TryFindResource("EditInt") as DataTemplate;
                case Autodesk.Pelvotor.Api.VariantDataType.Double:
                    return m_resources.TryFindResource("EditDouble") as DataTemplate;
                case Autodesk.Pelvotor.Api.VariantDataType.DisplayString:
                    return m_resources.TryFindResource("EditString") as DataTemplate;
                case Autodesk.Pelvotor.Api.VariantDataType.DoubleLength:
                    return m_resources.TryFindResource("EditLength") as DataTemplate;
                case Autodesk.Pelvotor.Api.VariantDataType.DoubleAngle:
                    return m_resources.TryFindResource("EditAngle") as DataTemplate;
                case Autodesk.Pelvotor.Api.VariantDataType.NamedConstant:
                    return m_resources.TryFindResource("EditEnum") as DataTemplate;
                case Autodesk.Pelvotor.Api.VariantDataType.IdentifierString:
                    return m_resources.TryFindResource("Label") as DataTemplate;
                case Autodesk.Pelvotor.Api.VariantDataType.DoubleArea:
                    return m_resources.TryFindResource("EditArea") as DataTemplate;
                case Autodesk.Pelvotor.Api.VariantDataType.DoubleVolume:
                    return m_resources.TryFindResource("EditVolume") as DataTemplate;
                case Autodesk.Pelvotor.Api.VariantDataType.RGBColor:
                    return m_resources.TryFindResource("EditInt") as DataTemplate;
                case Autodesk.Pelvotor.Api.VariantDataType.UInt:
                    return m_resources.TryFindResource("EditInt") as DataTemplate;
                case Autodesk.Pelvotor.Api.VariantDataType.OptionID:
                    return m_resources.TryFindResource("EditInt") as DataTemplate;
            }
        }
    }
}
