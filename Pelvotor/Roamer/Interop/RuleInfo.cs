/*
 * Tracks one rule plugin for a document and the rule currently being edited with it. Activate
 * selects an existing rule or creates a new one for the plugin, then calls ActivateParameter with
 * -1. IsForRule compares native plugin pointers to tell whether a rule was made by this plugin.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class RuleInfo
  {
    private PelvoTor.clr.LcOwDocument m_doc;
    private Autodesk.Pelvotor.Api.Interop.LcOpRulePlugin m_plugin;
    private Autodesk.Pelvotor.Api.Rule m_rule;
    private int m_param_count;
    private int m_param_idx;
    private unsafe LcOpRulePlugin.ParamDef* m_param_def;
    private Autodesk.Pelvotor.Api.VariantDataCollection m_param_values;

    public Rule Rule => this.m_rule;

    public void Activate(Rule rule)
    {
      this.m_rule = rule;
      if (rule == (Rule) null)
        this.m_rule = LcRmRules.CreateRule(this.m_doc, this.m_plugin);
      this.ActivateParameter(-1);
    }

    public VariantDataCollection GetParameterValues() => this.m_param_values;

    public unsafe bool IsForRule(Rule rule)
    {
      LcOpRule* rulePtr = (LcOpRule*) (void*) NativeHandleImpl.GetHandle(rule);
      // Compares raw native plugin pointers, so any two rules from the same plugin both match,
      // even when they are different rules.
      bool samePlugin = this.NativePlugin() == NativeModule.GetRulePlugin(rulePtr);
      GC.KeepAlive(this);
      return samePlugin;
    }

    internal unsafe RuleInfo(PelvoTor.clr.LcOwDocument doc, Autodesk.Pelvotor.Api.Interop.LcOpRulePlugin plugin)
    {
      this.m_doc = doc;
      // Starts at -1, the same index Activate passes to ActivateParameter, with no parameter
      // definition and a count of zero.
      this.m_param_idx = -1;
      this.m_param_def = (LcOpRulePlugin.ParamDef*) 0L;
      this.m_plugin = plugin;
      this.m_param_count = 0;
    }

    private unsafe LcOpRule* NativeRule()
    {
      void* handle = (void*) NativeHandleImpl.GetHandle(this.m_rule);
      GC.KeepAlive(this);
      return (LcOpRule*) handle;
    }

    private unsafe LcOpRulePlugin* NativePlugin()
    {
      void* handle = (void*) NativeHandleImpl.GetHandle(this.m_plugin);
      GC.KeepAlive(this);
      return (LcOpRulePlugin*) handle;
    }
  }
}
