// Stand-in: Autodesk.Pelvotor.Internal.Timeliner.BaseProjectField, a field an older data source plug-in's project
// offers: its value type, what it is used for, its name, its flags for the TimeLiner and its key.
using System;
using Autodesk.Pelvotor.Api.Interop.Timeliner;

namespace Autodesk.Pelvotor.Internal.Timeliner
{
    public abstract class BaseProjectField
    {
        protected BaseProjectField(Type fieldType, FieldUse fieldUse, string fieldName, Legacy_nwETLFieldFlags legacyFlags)
        {
            FieldType = fieldType;
            FieldUse = fieldUse;
            FieldName = fieldName;
            LegacyFieldFlags = (nwETLFieldFlags)legacyFlags;
        }

        public Type FieldType { get; private set; }

        public FieldUse FieldUse { get; private set; }

        public string FieldName { get; private set; }

        public nwETLFieldFlags LegacyFieldFlags { get; private set; }

        /// <summary>The key a task's value of this field is read by.</summary>
        public virtual string FieldKey { get { return FieldName; } }
    }
}
