// Janus.Windows edit controls stand-in: only the members the Pelvotor GUI code calls.
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.EditControls
{
    /// <summary>A group box that takes part in designer initialisation (BeginInit/EndInit).</summary>
    public class UIGroupBox : GroupBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }
}
