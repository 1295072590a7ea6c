using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Layout
{
   /// <summary>
   /// The hierarchy of layout objects must be rooted with the layout of the 
   /// composite.
   /// </summary>
   public abstract class NWDialogControlLayout : IDialogControlLayout
   {
      protected NWDialogControlLayout()
      {
      }

      private string m_id;

      #region Properties

      /// <summary>
      /// Serialized as the XML attribute "ID" in layout files.
      /// </summary>
      [XmlAttribute("ID")]
      public string LayoutId
      {
         get
         {
            return m_id;
         }
         set
         {
            m_id = value;
         }
      }

      #endregion
   }
}
