/*
 * Drives the export, publish, view and password dialogs for a document. The mode chosen at
 * construction decides which options store, text histories and sections exist, and whether fields
 * are editable. The constructor copies incoming publish properties into plain fields. Load and
 * Save move the flag groups, and on Save also the histories, to and from persistent storage.
 * ExportOptions and PublishProperties turn the edited state back into API objects.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Windows;
using Syncfusion.Windows.Shared;

namespace Autodesk.Pelvotor.Roamer.UI
{
    public class PublishDialogVM : BaseVM
    {
        /// <summary>
        /// The flag groups are marked with DataMember so the options store can read and write each
        /// group as a unit.
        /// </summary>
        public class PublishFlags
        {
            [DataMember]
            public bool MayBeResaved { get; set; }

            [DataMember]
            public bool DisplayAtPassword { get; set; }

            [DataMember]
            public bool DisplayOnOpen { get; set; }

            [DataMember]
            public bool EmbedDataTools { get; set; }
        }

        public class ExportFlags
        {
            [DataMember]
            public bool ExcludeHiddenItems { get; set; }

            [DataMember]
            public bool ExcludeProperties { get; set; }

            [DataMember]
            public bool EmbedXrefs { get; set; }

            [DataMember]
            public int Format { get; set; }
        }
        
        public PublishDialogVM( PublishDialogMode mode, PublishProperties props, List<Tuple<DocumentFileVersion, string>> file_versions )
          : base( "PublishDialogVM" )
        {
            Mode = mode;
            ExpiresAt = DateTime.Now;
            PublishSettings = new PublishFlags();
            ExportSettings = new ExportFlags();
            FileFormatVersions = new ObservableCollection<Tuple<DocumentFileVersion, string>>(file_versions);

            // A store exists only in Export and Publish modes. Histories exist only where publish
            // info is shown and the dialog is editable, which among the listed modes means Publish
            // and Double.
            m_store = CreateOptionStore();
            if (ShowPublishInfo && Editable)
            {
                TitleHistory = new PersistentHistory(m_store, "Title", 50);
                SubjectHistory = new PersistentHistory(m_store, "Subject", 50);
                AuthorHistory = new PersistentHistory(m_store, "Author", 50);
                PublisherHistory = new PersistentHistory(m_store, "Publisher", 50);
                PublishedForHistory = new PersistentHistory(m_store, "PublishedFor", 50);
                CopyrightHistory = new PersistentHistory(m_store, "Copyright", 50);
                KeywordsHistory = new PersistentHistory(m_store, "Keywords", 50);
                CommentsHistory = new PersistentHistory(m_store, "Comments", 50);
            }

            // Without props, the text fields stay null, Expires stays false and ExpiresAt keeps
            // the current time.
            if (props != null)
            {
                Title = props.Title;
                Subject = props.Subject;
                Author = props.Author;
                Publisher = props.Publisher;
                PublishedFor = props.PublishedFor;
                Copyright = props.Copyright;
                Keywords = props.Keywords;
                Comments = props.Comments;
                
                PublishSettings.MayBeResaved = props.AllowResave;
                PublishSettings.DisplayAtPassword = props.DisplayAtPassword;
                PublishSettings.DisplayOnOpen = props.DisplayOnOpen;
                PublishSettings.EmbedDataTools = props.EmbedDatabaseProperties;

                Expires = props.HasExpiryDate;
                // The expiry is displayed one day earlier than stored, and PublishProperties adds
                // the day back, so an unchanged date survives the round trip: day 10 is shown as
                // day 9 and saved as day 10.
                ExpiresAt = props.ExpiryDate.AddDays(-1);

            }
        }

        /// <summary>
        /// ExcludeProperties becomes PreventObjectPropertyExport, and the stored Format integer is
        /// passed on as the file version.
        /// </summary>
        public NwdExportOptions ExportOptions()
        {
            return new NwdExportOptions
                       {
                           PreventObjectPropertyExport = ExportSettings.ExcludeProperties,
                           EmbedXrefs = ExportSettings.EmbedXrefs,
                           ExcludeHiddenItems = ExportSettings.ExcludeHiddenItems,
                           FileVersion = ExportSettings.Format
                       };
        }

        public PublishProperties PublishProperties()
        {
            // A fresh object is built from the current fields on each call, and PublishDate is
            // stamped with the current UTC time.
            PublishProperties ret = new PublishProperties();

            ret.Title = Title;
            ret.Subject = Subject;
            ret.Author = Author;
            ret.Publisher = Publisher;
            ret.PublishedFor = PublishedFor;
            ret.Copyright = Copyright;
            ret.Keywords = Keywords;
            ret.Comments = Comments;
            ret.PublishDate = DateTime.UtcNow;
            // Without Expires, ExpiryDate is left however the new object sets it.
            if (Expires)
                ret.ExpiryDate = ExpiresAt.AddDays(1);
            // A password is applied only when it has non-whitespace content; ConfirmPassword is
            // not consulted here.
            if (!Password.IsNullOrWhiteSpace())
            {
                ret.SetPassword(Password);
            }

            ret.AllowResave = PublishSettings.MayBeResaved;
            ret.DisplayAtPassword = PublishSettings.DisplayAtPassword;
            ret.DisplayOnOpen = PublishSettings.DisplayOnOpen;
            ret.EmbedDatabaseProperties = PublishSettings.EmbedDataTools;

            return ret;
        }

        /// <summary>
        /// Separate store names keep export and publish options apart. Double, View and
        /// PasswordPrompt get null, which Save checks for.
        /// </summary>
        private PersistentOptionsStore CreateOptionStore()
        {
            switch (Mode)
            {
                case PublishDialogMode.Export:
                    return new PersistentOptionsStore("ExportNWD");
                case PublishDialogMode.Publish:
                    return new PersistentOptionsStore("Publish");                
                default:
                    return null;
            }
        }
        
        /// <summary>
        /// Hands the existing flag objects to the store to read into. Calling Load after the
        /// constructor therefore lets stored flags replace those copied from props. View and
        /// PasswordPrompt read nothing.
        /// </summary>
        public void Load()
        {
            if (Editable)
            {
                if (ShowPublishInfo)
                {
                    m_store.ReadObject(PublishSettings);
                }

                if (ShowExportOptions)
                {
                    m_store.ReadObject(ExportSettings);
                }
            }
        }

        public void Save()
        {
            // Only Export and Publish pass this check. Publish is editable and shows publish info,
            // so its histories were created in the constructor. Export skips the histories and
            // writes only the export flags.
            if (m_store != null)
            {
                if (ShowPublishInfo)
                {
                    // Each history takes the current text and is saved before the flag groups are
                    // written.
                    TitleHistory.Add(Title).Save();
                    SubjectHistory.Add(Subject).Save();
                    AuthorHistory.Add(Author).Save();
                    PublisherHistory.Add(Publisher).Save();
                    PublishedForHistory.Add(PublishedFor).Save();
                    CopyrightHistory.Add(Copyright).Save();
                    KeywordsHistory.Add(Keywords).Save();
                    CommentsHistory.Add(Comments).Save();

                    m_store.WriteObject(PublishSettings);
                }
                
                if (ShowExportOptions)
                {
                    m_store.WriteObject(ExportSettings);
                }
            }
        }

        public PublishDialogMode Mode { get; private set; }

        public string DialogTitle
        {
            get
            {
                switch (Mode)
                {
                    case PublishDialogMode.Export:
                        return UIStrings.ExportNWD;
                    case PublishDialogMode.Publish:
                    case PublishDialogMode.Double:
                    case PublishDialogMode.View:
                    case PublishDialogMode.PasswordPrompt:
                        return UIStrings.PublishNWD;
                }
                // Any mode not listed above falls through to this value.
                return "Unknown";
            }
        }

        public string HelpId
        {
            get
            {
                switch (Mode)
                {
                    case PublishDialogMode.Export:
                        return "guid:Output_Export_NWD";
                    case PublishDialogMode.Publish:
                        return "DLG_PUBLISH_OPTIONS";
                }
                // Only Export and Publish have help ids.
                return string.Empty;
            }
        }

        /// <summary>
        /// View and PasswordPrompt are read-only. PasswordPrompt still keeps the password field
        /// enabled, as PasswordEnabled shows.
        /// </summary>
        public bool Editable => Mode != PublishDialogMode.View && Mode != PublishDialogMode.PasswordPrompt;

        public Visibility OptionsVisibility => Editable ? Visibility.Visible : Visibility.Collapsed;

        public bool IsReadOnly => !Editable;

        public bool PasswordEnabled => Mode != PublishDialogMode.View;

        /// <summary>
        /// False only for Export. Export options appear only in Publish and Export, so Publish is
        /// the one mode that shows both sections.
        /// </summary>
        public bool ShowPublishInfo => Mode != PublishDialogMode.Export;

        public bool ShowExportOptions => Mode == PublishDialogMode.Publish || Mode == PublishDialogMode.Export;

        public string Title { get; set; }
        public string Subject { get; set; }
        public string Author { get; set; }
        public string Publisher { get; set; }
        public string PublishedFor { get; set; }
        public string Copyright { get; set; }
        public string Keywords { get; set; }
        public string Comments { get; set; }

        public string Password { get; set; }
        public string ConfirmPassword { get; set; }

        public bool Expires
        {
            get => m_expires;
            set
            {
                // This notifies on every assignment, even an unchanged one, because CanEditExpiry
                // and ExpiryVisibility derive from it.
                m_expires = value;
                OnPropertyChanged("Expires");
                OnPropertyChanged("CanEditExpiry");
                OnPropertyChanged("ExpiryVisibility");
            }
        }

        private bool m_expires;

        public bool CanEditExpiry => Expires && Editable;

        /// <summary>
        /// Editable dialogs always show the expiry section; read-only ones show it only when an
        /// expiry is set.
        /// </summary>
        public Visibility ExpiryVisibility => ( Expires || Editable ) ? Visibility.Visible : Visibility.Collapsed;
        
        public DateTime ExpiresAt { get; set; }
        public PublishFlags PublishSettings { get; private set; }
        public ExportFlags ExportSettings { get; private set; }

        public PersistentHistory TitleHistory { get; private set; }
        public PersistentHistory SubjectHistory { get; private set; }
        public PersistentHistory AuthorHistory { get; private set; }
        public PersistentHistory PublisherHistory { get; private set; }
        public PersistentHistory PublishedForHistory { get; private set; }
        public PersistentHistory CopyrightHistory { get; private set; }
        public PersistentHistory KeywordsHistory { get; private set; }
        public PersistentHistory CommentsHistory { get; private set; }

        public ObservableCollection<Tuple<DocumentFileVersion, string>> FileFormatVersions { get; private set; }

        private PersistentOptionsStore m_store;
    }
}
