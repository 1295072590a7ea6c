/*
 * View model for a model file in the tree, adding version, author, modification time and parse
 * status to the shared file fields. Only models whose parse status is success can be selected. Its
 * thumbnail is fetched lazily: reading BitmapImage asks the REST layer for a thumbnail path when
 * none is known or the file is gone, then builds a frozen bitmap from that path or from a packaged
 * default. A flag suppresses the BitmapImage change notification while the getter itself triggers
 * the refresh.
 */
using System;
using System.IO;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media.Imaging;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Pelvotor.Glue.Rest;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    using Autodesk.Pelvotor.Api.Interop;
    /// <summary>
    /// The view model for a file in a BIM360Model project
    /// </summary>
    public class ModelVM : FileSystemItemVM
    {
        public ModelVM(LcGrFileDesc file_desc, FolderVM parent_folder)
            : base(file_desc, parent_folder)
        {
            this.VersionNum = file_desc.VersionNum;
            this.VersionId = file_desc.VersionId;
            // Stored as local time, so the ModifiedDate and ModifiedTime strings are expressed on
            // the local clock.
            this.ModifiedDateTime = file_desc.ModificationTime.ToLocalTime();
            this.CreatedBy = file_desc.CreatedBy;
            // A failed parse is stored as incomplete, so this view model never holds the failed
            // state; either way the model stays unselectable because its status is not success.
            this.ParseStatus = (file_desc.ParseStatus == LcGrFileDescParseStatus.ParseStatusFailed) ? LcGrFileDescParseStatus.ParseStatusIncomplete : file_desc.ParseStatus;

            Init();
        }

        private void Init()
        {
            this.IsActive = false;
            this.IsLoaded = false;
        }

        /// <summary>
        /// A.k.a. revision
        /// </summary>
        public int VersionNum { get; private set; }

        public Guid VersionId { get; private set; }

        public DateTime ModifiedDateTime { get; private set; }

        public string CreatedBy { get; private set; }

        public LcGrFileDescParseStatus ParseStatus { get; protected set; }

        public bool IsActive { get; set; }

        public bool IsLoaded { get; set; }

        public override bool IsSelected
        {
            get { return base.IsSelected; }
            set
            {
                // Selection attempts on a model that did not parse successfully are ignored,
                // leaving IsSelected unchanged and raising no notification.
                if (this.ParseStatus != LcGrFileDescParseStatus.ParseStatusSuccess)
                    return;

                base.IsSelected = value;
            }
        }

        /// <summary>
        /// The format string is looked up in the localised resources on every read, with VersionNum
        /// as argument 0.
        /// </summary>
        public string Version { get { return string.Format(GlueCommandHandlerPlugin.GetLocalisedString("GluePlugin_VersionFormat"), VersionNum); } }

        public string ModifiedDate { get { return ModifiedDateTime.Date.ToLongDateString(); } }

        public string ModifiedTime { get { return ModifiedDateTime.TimeOfDay.ToString(); } }

        /// <summary>
        /// Callers may read this member on background worker thread.
        /// </summary>
        public BitmapImage BitmapImage
        {
            get
            {
                // Refreshes when no path is known or the cached file has been deleted.
                // m_self_updating is set around the call so UpdateImage raises no BitmapImage
                // notification from inside this getter, and the prior value is restored rather
                // than cleared so nested calls stay marked.
                if (this.m_image_uri == null || !File.Exists(this.m_image_uri.LocalPath))
                {
                    bool prev = m_self_updating;
                    this.m_self_updating = true;
                    UpdateImage();
                    this.m_self_updating = prev;
                }

                BitmapImage bitmap_image = new BitmapImage();
                bitmap_image.BeginInit();
                // The existence check is repeated because UpdateImage may have found no path, or a
                // path with no file behind it.
                bitmap_image.UriSource = this.m_image_uri != null && File.Exists(this.m_image_uri.LocalPath) ? this.m_image_uri : DefaultThumbnail;
                // OnLoad reads the file fully now and IgnoreImageCache bypasses the WPF image
                // cache, so a thumbnail rewritten at the same path shows its new content; Freeze
                // lets a bitmap built on a worker thread be used on the UI thread.
                bitmap_image.CacheOption = BitmapCacheOption.OnLoad;
                bitmap_image.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                bitmap_image.EndInit();
                bitmap_image.Freeze();
                return bitmap_image;
            }
        }

        /// <summary>
        /// Write-only. Uri compares by value, so setting an equal path raises nothing and
        /// HasImageURI is announced only on a real change.
        /// </summary>
        public Uri ImageURI
        {
            set
            {
                if (value != this.m_image_uri)
                {
                    this.m_image_uri = value;
                    OnPropertyChanged(() => HasImageURI);
                }
            }
        }

        public bool HasImageURI
        {
            get { return this.m_image_uri != null; }
        }

        public Uri WaitingImage
        {
            get { return VMFactory.DataContext?.WaitingImage; }
        }

        /// <summary>
        /// Holds the REST layer's data lock only for the path lookup, and a null or empty path
        /// keeps any earlier Uri. When called directly rather than from the getter, it raises a
        /// BitmapImage change after the lock is released so bindings reread the thumbnail.
        /// </summary>
        internal void UpdateImage()
        {
            var glue = GlueRestImpl.CSharpInstance;
            using (var data_lock_helper = new DataLockHelper(glue))
            {
                string image_path = glue.GetFileThumbnailPath(data_lock_helper.Lock, this.AccountId, this.Id, this.VersionId);
                if (!string.IsNullOrEmpty(image_path))
                {
                    ImageURI = new Uri(image_path, UriKind.Absolute);
                }
            }
            if (!m_self_updating)
            {
                OnPropertyChanged(() => BitmapImage);
            }
        }

        /// <summary>
        /// Virtual so subclasses can supply a different packaged image; a new Uri is built on each
        /// read.
        /// </summary>
        public virtual Uri DefaultThumbnail
        {
            get { return new Uri("pack://application:,,,/Pelvotor.Glue.Plugin;component/Resources/Images/BIM360_DefaultThumbnail_Model.jpg"); }
        }

        bool m_self_updating = false;
        private Uri m_image_uri = null;
    }

    public class MergedModelVM : ModelVM
    {
        public MergedModelVM(LcGrFileDesc file_desc, FolderVM parent_folder)
            : base(file_desc, parent_folder)
        {
            // Merged models are always treated as parsed, overwriting the status set by the base
            // constructor, so they remain selectable.
            this.ParseStatus = LcGrFileDescParseStatus.ParseStatusSuccess;
        }
    }
}
