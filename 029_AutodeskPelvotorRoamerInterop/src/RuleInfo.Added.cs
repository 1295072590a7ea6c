using System;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public partial class RuleInfo
  {
    /// <summary>
    /// Makes the plug-in's parameter idx the one being edited and loads its values from the rule;
    /// -1, or an index the plug-in does not have, leaves no parameter active and no values.
    /// </summary>
    public unsafe void ActivateParameter(int idx)
    {
      this.m_param_count = NativeModule.GetParamCount(this.NativePlugin());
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
      GC.KeepAlive((object) this);
    }
  }
}
