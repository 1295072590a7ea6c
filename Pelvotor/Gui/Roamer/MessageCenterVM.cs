/*
 * Collects messages posted through the application's UserMessagePosted event, merging identical
 * ones and counting them per category. Each incoming message gets a key built from its type id,
 * text and extended text. If an entry with that key exists, its duplicate count rises. Otherwise a
 * new MessageCenterData is added to the observable list and the lookup table, and its IsSeen
 * changes are watched. The counts are computed from the list on each read, so every change raises
 * notices for all of them. A design-time class with the same property names holds sample values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Gui.Roamer
{
  /// <summary>
  /// Dictionary key: two messages match when type id, text and extended text are all equal.
  /// Category and source are not part of the key.
  /// </summary>
  class MessageDuplication
  {
    public MessageDuplication(UserMessageEventArgs msg)
    {
      m_key= msg.InternalId;
      m_text= msg.Message;
      m_extended_msg= msg.ExtendedMessage;
    }

    public override bool Equals(object obj)
    {
      MessageDuplication md= obj as MessageDuplication;
      if ( md!=null && m_key==md.m_key && m_text==md.m_text && m_extended_msg==md.m_extended_msg )
        return true;

      return false;
    }

    public override int GetHashCode()
    {
      // Combines the three field hashes, so keys that are Equal also have equal hashes.
      return m_key.GetHashCode() | m_text.GetHashCode() | m_extended_msg.GetHashCode();
    }

    string m_key;
    string m_text;
    string m_extended_msg;
  }

  public class MessageCenterVM : BaseVM
  {
    /// <summary>
    /// Counts entries, not postings: three identical errors give ErrorCount 1 with that entry's
    /// DuplicateCount at 3.
    /// </summary>
    public int ErrorCount
    { 
      get 
      { 
        IEnumerable<MessageCenterData> list = GetMessages(MessageCenterCategory.Error);
       
        return  null != list ? list.Count() : 0; 
      } 
    }
    public int ErrorUnseenCount
    {
      get
        {
          IEnumerable<MessageCenterData> list = GetMessages(MessageCenterCategory.Error);
          return  null != list ? list.Where(m => !m.IsSeen).Count() : 0;
        }
    }
    public int WarningCount
    { 
      get 
      { 
        IEnumerable<MessageCenterData> list = GetMessages(MessageCenterCategory.Warning);
       
        return  null != list ? list.Count() : 0; 
      } 
    }
    public int WarningUnseenCount
    {
      get
        {
          IEnumerable<MessageCenterData> list = GetMessages(MessageCenterCategory.Warning);
          return  null != list ? list.Where(m => !m.IsSeen).Count() : 0;
        }
    }
    public int InfoCount
    { 
      get 
      { 
        IEnumerable<MessageCenterData> list = GetMessages(MessageCenterCategory.Information);
       
        return  null != list ? list.Count() : 0; 
      } 
    }
    public int InfoUnseenCount
    {
      get
        {
          IEnumerable<MessageCenterData> list = GetMessages(MessageCenterCategory.Information);
          return  null != list ? list.Where(m => !m.IsSeen).Count() : 0;
        }
    }
    public bool HasMessages
    { 
      get 
      { 
        return m_messages.Any(); 
      } 
    }

    public IEnumerable<MessageCenterData> AllMessages
    { 
      get 
      { 
        return m_messages; 
      } 
    }

    public bool IsOpen
    {
      get { return m_isOpen; }
      set
      {
        if ( m_isOpen!= value )
        {
          m_isOpen= value;
          OnPropertyChanged("IsOpen");
        }
      }
    }

    public MessageCenterVM()
      : base("MessageCenterVM")
    {
      m_messages = new ObservableCollection<MessageCenterData>();
      m_msgGrouped = new Dictionary<MessageDuplication, MessageCenterData>();
      
      // Listen for incoming messages
      Api.Application.UserMessagePosted += Application_UserMessagePosted;
    }

    public void ClearMessages()
    {
      m_messages.Clear();
      // Both stores are cleared together, so a later identical message starts a new entry rather
      // than raising the count of one no longer shown.
      m_msgGrouped.Clear();
 
      // Force update due to the lack of messages
      OnAllChanged();
    }

    public void AddMessages(IEnumerable<UserMessageEventArgs> msgs)
    {
      // Each message takes the same path as a posted one, so duplicates merge the same way.
      foreach ( UserMessageEventArgs msg in msgs )
        Application_UserMessagePosted(this, msg);
    }

    IEnumerable<MessageCenterData> GetMessages(MessageCenterCategory category)
    {
      // The filter runs lazily when counted, against the list as it is at that moment.
      return m_messages.Where(m => m.Category==category);
    }

    void OnAllChanged()
    {
      OnPropertyChanged("ErrorCount");
      OnPropertyChanged("WarningCount");
      OnPropertyChanged("InfoCount");
      OnPropertyChanged("ErrorUnseenCount");
      OnPropertyChanged("WarningUnseenCount");
      OnPropertyChanged("InfoUnseenCount");
      OnPropertyChanged("HasMessages");
    }

    void Application_UserMessagePosted(object sender, UserMessageEventArgs e)
    {
      MessageDuplication md= new MessageDuplication(e);
      MessageCenterData mcd;
      // On a match the existing row's DuplicateCount rises and fires its own notices; no new row
      // is added.
      if ( m_msgGrouped.TryGetValue(md, out mcd) )
      {
        // Mark duplicate messages
        ++mcd.DuplicateCount;
      }
      else
      {
        mcd= new MessageCenterData(e);
        m_messages.Add(mcd);
        m_msgGrouped.Add(md, mcd);

        // The handler is attached once per new entry; duplicates reuse the entry already watched.
        mcd.PropertyChanged+= Msg_PropertyChanged;
      }

      OnAllChanged();
    }

    void Msg_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      MessageCenterData msg= sender as MessageCenterData;
      if ( msg==null ) return;
      if ( e.PropertyName=="IsSeen")
      {
        // Marking a message seen changes only its category's unseen count; totals stay the same.
        switch (msg.Category)
        {
          default:
            break;
          case MessageCenterCategory.Error:
            OnPropertyChanged("ErrorUnseenCount");
            break;
          case MessageCenterCategory.Warning:
            OnPropertyChanged("WarningUnseenCount");
            break;
          case MessageCenterCategory.Information:
            OnPropertyChanged("InfoUnseenCount");
            break;
        }
      }
    }

    ObservableCollection<MessageCenterData> m_messages;
    Dictionary<MessageDuplication, MessageCenterData> m_msgGrouped;
    bool m_isOpen;
  }

  #region Design Data
  /// <summary>
  /// Design-time sample values; counts are strings here.
  /// </summary>
  public class MessageCenterVMDesignData
  {
    public string ErrorCount { get; set; }
    public string ErrorUnseenCount { get; set; }
    public string WarningCount { get; set; }
    public string WarningUnseenCount { get; set; }
    public string InfoCount { get; set; }
    public string InfoUnseenCount { get; set; }
    public bool HasMessages { get; set; }
    public List<MessageCenterData> AllMessages { get; set; }

    public MessageCenterVMDesignData() { }
  }
  #endregion
}
