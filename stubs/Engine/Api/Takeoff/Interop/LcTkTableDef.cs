// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcTkTableDef, the configuration's definition of one takeoff
// table: its database name, its fixed columns and its variables (those of the document's TakeoffTable).
using System.Linq;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcTkTableDef
    {
        private readonly TakeoffTable m_table;
        private readonly TakeoffColumnDefinition[] m_fixed_columns;
        private readonly TakeoffVariableDefinition[] m_variables;

        internal LcTkTableDef(TakeoffTable table)
        {
            m_table = table;
            m_fixed_columns = table.Columns.ToArray();
            m_variables = table.Variables.ToArray();
        }

        public LcTkTableEnum TableEnum { get { return m_table.TableEnum; } }
        public string DatabaseTableName { get { return m_table.DbTableName; } }

        public int FixedColumnRefNum { get { return m_fixed_columns.Length; } }
        public TakeoffColumnDefinition GetFixedColumn(int index) { return m_fixed_columns[index]; }

        public int ColumnRefNum { get { return m_variables.Length; } }
        public TakeoffVariableDefinition GetColumnRef(int index) { return m_variables[index]; }
        public TakeoffVariableDefinition GetColumnRef(string name) { return m_table.GetColumnRef(name); }
    }
}
