/*
 * Override cell that reports formula and units overrides only for item rows, so every other row
 * type shows no override. Its override info sets only the difference text, picked from which of
 * the two overrides apply.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Api.Interop;
using System.Data;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.Gui.Common.VM;
using Syncfusion.Windows.Tools.Controls;
using Syncfusion.XlsIO;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    public class RollupCell : OverrideCell
	{
        public RollupCell(string columnName, DataRow row, LcTkTableEnum rowType) : base(columnName, row, rowType)
        {
        }

        public override BaseCell Clone()
        {
            // The clone shares the same DataRow reference instead of copying the row.
            return new RollupCell(m_column_name, m_row, m_row_type);
        }
        public override bool Formula_Override
        {
            get
            {
                return m_row_type == LcTkTableEnum.eITEMS
                    && base.Formula_Override;
            }
        }

        public override bool Units_Override
        {
            get
            {
                return m_row_type == LcTkTableEnum.eITEMS && base.Units_Override;
            }
        }

        public override void GetOverridenInfo(out string originalString,
            out string overrideString,
            out string differenceString)
        {
            // The original and override strings always come back null; only differenceString can
            // be set.
            originalString = null;
            overrideString = null;
            differenceString = null;
            if (Formula_Override)
            {
                differenceString = TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Formula_Changed");
            }

            // Units only gives Units_Changed, and formula plus units gives Units_Formula_Changed.
            // If the Formula_Changed lookup returned an empty string, this still falls to
            // Units_Changed.
            if (Units_Override)
            {
                if (string.IsNullOrEmpty(differenceString))
                {
                    differenceString = TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Units_Changed");
                }
                else
                {
                    differenceString = TakeoffWorkbookPanePlugin.MyPlugin.TryGetString("TakeoffPlugin_Units_Formula_Changed");
                }
            }
        }
    }
}
