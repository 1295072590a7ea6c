using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class RuleInfo
  {
    /// <summary>The rule, and its parameter values, as they were when the rule was first activated here.</summary>
    private Rule m_activated_rule;
    private List<VariantData> m_activated_values;

    /// <summary>The plug-in's name, shown in the list of rule templates.</summary>
    public unsafe string Name
    {
      get { string name = NativeModule.GetRulePluginName(this.NativePlugin()); GC.KeepAlive(this); return name; }
    }

    /// <summary>The plug-in's rule text; %1, %2 … stand for its parameters in order.</summary>
    public unsafe string RuleText
    {
      get { string text = NativeModule.GetRulePluginText(this.NativePlugin()); GC.KeepAlive(this); return text; }
    }

    /// <summary>Per parameter, the text of the rule's value, or the parameter's name while it is unset.</summary>
    public unsafe IEnumerable<string> GetParameters()
    {
      var parameters = new List<string>();
      foreach (VariantData value in this.CurrentValues())
        parameters.Add(value == (VariantData) null ? NativeModule.GetParamName(NativeModule.GetParamDef(this.NativePlugin(), parameters.Count)) : (value.IsDisplayString ? value.ToDisplayString() : value.ToString()));
      GC.KeepAlive(this);
      return parameters;
    }

    /// <summary>Whether a parameter value differs from the one the rule had when it was activated.</summary>
    public bool HasSomeChangedParameters()
    {
      return this.m_rule != (Rule) null && this.m_rule == this.m_activated_rule && !this.CurrentValues().SequenceEqual(this.m_activated_values);
    }

    /// <summary>The rule's value of the active parameter; null when unset or when no parameter is active.</summary>
    public unsafe VariantData GetParameterValue()
    {
      VariantData value = this.m_param_def == null ? null : NativeModule.GetParamValue(this.NativeRule(), this.m_param_def);
      GC.KeepAlive(this);
      return value;
    }

    public unsafe void SetParameterValue(VariantData value)
    {
      if (this.m_param_def != null)
        NativeModule.SetParamValue(this.NativeRule(), this.m_param_def, value);
      GC.KeepAlive(this);
    }

    internal static unsafe RuleType GetRuleType(Autodesk.Pelvotor.Api.Interop.LcOpRulePlugin plugin)
    {
      RuleType type = NativeModule.GetRulePluginType((global::LcOpRulePlugin*) NativeHandleImpl.GetHandle(plugin));
      GC.KeepAlive(plugin);
      return type;
    }

    private unsafe List<VariantData> CurrentValues()
    {
      var values = new List<VariantData>();
      if (this.m_rule != (Rule) null)
      {
        global::LcOpRulePlugin* plugin = this.NativePlugin();
        for (int idx = 0; idx < NativeModule.GetParamCount(plugin); idx++)
          values.Add(NativeModule.GetParamValue(this.NativeRule(), NativeModule.GetParamDef(plugin, idx)));
      }
      GC.KeepAlive(this);
      return values;
    }

    /// <summary>
    /// Makes the plug-in's parameter idx the one being edited and loads its values from the rule;
    /// -1, or an index the plug-in does not have, leaves no parameter active and no values.
    /// </summary>
    public unsafe void ActivateParameter(int idx)
    {
      this.m_param_count = NativeModule.GetParamCount(this.NativePlugin());
      if (this.m_rule != this.m_activated_rule)
      {
        this.m_activated_rule = this.m_rule;
        this.m_activated_values = this.CurrentValues();
      }
      if (idx < 0 || idx >= this.m_param_count)
      {
        this.m_param_idx = -1;
        this.m_param_def = null;
        this.m_param_values = new VariantDataCollection();
      }
      else
      {
        this.m_param_idx = idx;
        this.m_param_def = NativeModule.GetParamDef(this.NativePlugin(), idx);
        this.m_param_values = NativeModule.GetParamValues(this.NativeRule(), this.m_param_def);
      }
      GC.KeepAlive(this);
    }
  }
}
