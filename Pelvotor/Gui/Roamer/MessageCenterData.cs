/*
 * Holds one user message for the message center. Its category, source, texts and type id are
 * copied once from the posted event. Alongside them it keeps a count of identical postings and
 * whether the user has seen the message. IsSeen raises a notice only on a real change.
 * DuplicateCount raises notices for itself and HasDuplicates on every set.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Gui.Roamer
{
  /// <summary>
  /// Single message shown in the message center
  /// </summary>
  public class MessageCenterData : BaseVM
  {
    public MessageCenterCategory Category
    {
      get;
      private set;
    }

    public string Source
    {
      get;
      private set;
    }

    public string Message
    {
      get;
      private set;
    }

    public string ExtendedMessage
    {
      get;
      private set;
    }

    public string MsgTypeId
    {
      get;
      private set;
    }

    public int DuplicateCount
    {
      get { return m_duplicateCount; }
      set
      {
        m_duplicateCount= value;
        // HasDuplicates is derived from the count, so it is notified together with it.
        OnPropertyChanged("DuplicateCount");
        OnPropertyChanged("HasDuplicates");
      }
    }

    public bool HasDuplicates
    {
      get { return DuplicateCount > 1; }
    }

    public bool IsSeen
    {
      get { return m_isSeen; }
      set
      {
        if ( m_isSeen!= value )
        {
          m_isSeen= value;
          OnPropertyChanged("IsSeen");
        }
      }
    }

    public MessageCenterData()
      : base("MessageCenterData")
    {
      // The count starts at one for the message itself, so HasDuplicates stays false until a
      // second identical posting raises it to 2.
      m_duplicateCount= 1;
      m_isSeen= false;
    }

    public MessageCenterData(UserMessageEventArgs msg)
      : this()
    {
      Category= msg.Category;
      Source= msg.Source;
      Message= msg.Message;
      ExtendedMessage= msg.ExtendedMessage;
      MsgTypeId= msg.InternalId;
    }

    int m_duplicateCount;
    bool m_isSeen;
  }
}
