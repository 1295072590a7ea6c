// Host API stand-in: Autodesk.Pelvotor.Api.DocumentTool, the document's current tool (a built-in tool, or a
// tool plug-in by id) and its Changed event, raised when either is set.
using System;

namespace Autodesk.Pelvotor.Api
{
    public class DocumentTool
    {
        private Tool m_value = Tool.Select;
        private string m_custom_tool_plugin_id;

        public Tool Value
        {
            get { return m_value; }
            set { m_value = value; OnChanged(); }
        }

        public string CustomToolPluginId
        {
            get { return m_custom_tool_plugin_id; }
            set { m_custom_tool_plugin_id = value; OnChanged(); }
        }

        public event EventHandler<EventArgs> Changed;

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
