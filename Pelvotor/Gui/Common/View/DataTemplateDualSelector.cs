/*
 * Lets markup pick between two data templates by the item's runtime type. The extension collects
 * two type and template pairs, either as constructor arguments or as properties. ProvideValue then
 * builds a DataTemplateDualSwitcher from them. That selector compares each item's exact type
 * against the two stored types.
 */
namespace Autodesk.Pelvotor.Gui.Common.View
{
  using System;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Markup;

  [MarkupExtensionReturnType(typeof(DataTemplateDualSwitcher))]
  public class DataTemplateDualSelectorExtension : MarkupExtension
  {
    private DataTemplate m_template1;
    private DataTemplate m_template2;
    private Type m_type1;
    private Type m_type2;

    public DataTemplateDualSelectorExtension(
      Type type1, DataTemplate template_resource1,
      Type type2, DataTemplate template_resource2)
    {
      Type1 = type1;
      Type2 = type2;
      TemplateResource1 = template_resource1;
      TemplateResource2 = template_resource2;
    }

    public DataTemplate TemplateResource1
    {
      get
      {
        return m_template1;
      }

      set
      {
        if (value != m_template1)
        {
          m_template1 = value;
        }
      }
    }

    public DataTemplate TemplateResource2
    {
      get
      {
        return m_template2;
      }

      set
      {
        if (value != m_template2)
        {
          m_template2 = value;
        }
      }
    }

    public Type Type1
    {
      get
      {
        return m_type1;
      }

      set
      {
        if (value != m_type1)
        {
          m_type1 = value;
        }
      }
    }

    public Type Type2
    {
      get
      {
        return m_type2;
      }

      set
      {
        if (value != m_type2)
        {
          m_type2 = value;
        }
      }
    }

    /// <summary>
    /// Each call creates a new selector that holds the pairs as they stand at that moment. Later
    /// changes to the extension's properties do not reach selectors already created.
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return new DataTemplateDualSwitcher(
        Type1, TemplateResource1,
        Type2, TemplateResource2);
    }
  }

  public class DataTemplateDualSwitcher : DataTemplateSelector
  {
    private readonly DataTemplate m_template1;
    private readonly Type m_type1;
    private readonly DataTemplate m_template2;
    private readonly Type m_type2;

    public DataTemplateDualSwitcher(
      Type type1, DataTemplate template1,
      Type type2, DataTemplate template2)
    {
      m_template1 = template1;
      m_type1 = type1;
      m_template2 = template2;
      m_type2 = type2;
    }

    /// <summary>
    /// The match is on the exact type, so a subclass of Type1 matches neither pair. Type1 is tested
    /// first, so if both types are the same, template 1 wins. Items of any other type get null,
    /// meaning no template is chosen here.
    /// </summary>
    public override DataTemplate SelectTemplate(
      object item, DependencyObject container)
    {
      if (item.GetType() == m_type1)
      {
        return m_template1;
      }

      if (item.GetType() == m_type2)
      {
        return m_template2;
      }

      return null;
    }
  }
}
