// Stand-in: Autodesk.Pelvotor.Internal.Timeliner.BaseProjectActivity, an activity of an older data source
// plug-in's project: its field values by field key, its outline level and the prefix of its GUID.
namespace Autodesk.Pelvotor.Internal.Timeliner
{
    public abstract class BaseProjectActivity
    {
        /// <summary>Put before the GUID field's value to make the task's GUID.</summary>
        protected string m_GUIDprefix = string.Empty;

        public string GUIDPrefix { get { return m_GUIDprefix; } }

        /// <summary>The value of the field whose key is given (the empty string when it has none).</summary>
        public abstract string this[string key] { get; }

        public virtual int OutlineLevel { get { return 1; } }

        public BaseProjectActivity Parent { get { return null; } }
    }
}
