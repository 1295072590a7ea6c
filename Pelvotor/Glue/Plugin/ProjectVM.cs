/*
 * View model for one project, built either from a project descriptor, with the account name looked
 * up under a data lock the caller supplies, or directly from ids and names. Its thumbnail is
 * loaded lazily: BitmapImage asks the REST layer for a project thumbnail path when none is known
 * or the file is missing, and returns a frozen bitmap of that file or of a packaged default.
 * Selection raises a change notification only on an actual change.
 */
using System;
using System.IO;
using System.Linq.Expressions;
using System.Windows.Media.Imaging;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.VM;
using Pelvotor.Glue.Rest;

namespace Autodesk.Pelvotor.Glue.Plugin
{
    using Autodesk.Pelvotor.Api.Interop;
    /// <summary>
    /// The view model for a project within the submitter's main window
    /// </summary>
    public class ProjectVM : BaseVM
    {
        public ProjectVM(LcGrProjectDesc project_desc, LcGrDataLock data_lock)
            : base("ProjectVM")
        {
            // A missing account gives an empty account name rather than null.
            LcGrAccountDesc account = LcGrInterface.Instance.FindAccount(project_desc.AccountId, data_lock);
            this.AccountName = account != null ? account.Name : "";
            this.ProjectName = project_desc.Name;

            this.Id = project_desc.Id;
            this.AccountId = project_desc.AccountId;

            Init();
        }

        /// <summary>
        /// Builds the project without any lookup, so no data lock is needed and the caller supplies
        /// the account name.
        /// </summary>
        public ProjectVM(Guid id, string account_id, string account_name, string project_name)
            : base("ProjectVM")
        {
            this.Id = id;
            this.AccountId = account_id;

            this.AccountName = account_name;
            this.ProjectName = project_name;

            Init();
        }

        private void Init()
        {
            this.IsActive = false;
        }

        public Guid Id { get; private set; }

        public string AccountId { get; private set; }

        public string AccountName { get; private set; }

        /// <summary>
        /// BIM360 project name
        /// </summary>
        public string ProjectName { get; private set; }

        public bool IsActive { get; set; }

        private bool m_selected;
        /// <summary>
        /// Unlike the file items, this setter is not virtual and has no extra rules; assigning the
        /// current value again raises nothing.
        /// </summary>
        public bool IsSelected
        {
            get { return m_selected; }
            set
            {
                if (m_selected != value)
                {
                    m_selected = value;
                    OnPropertyChanged(() => IsSelected);
                }
            }
        }

        /// <summary>
        /// Callers may read this member on background worker thread.
        /// </summary>
        public BitmapImage BitmapImage
        {
            get
            {
                if (this.m_image_uri == null || !File.Exists(this.m_image_uri.LocalPath))
                {
                    // The flag keeps UpdateImage from raising a BitmapImage notification while
                    // this getter runs; restoring the prior value rather than false keeps an outer
                    // refresh still marked.
                    bool prev = m_self_updating;
                    this.m_self_updating = true;
                    UpdateImage();
                    this.m_self_updating = prev;
                }

                BitmapImage bitmap_image = new BitmapImage();
                bitmap_image.BeginInit();
                // With no thumbnail path known, or no file at it, the packaged default image is shown
                // instead.
                bitmap_image.UriSource = this.m_image_uri != null && File.Exists(this.m_image_uri.LocalPath) ? this.m_image_uri : DefaultThumbnail;
                // OnLoad reads the file at once and IgnoreImageCache bypasses the WPF image cache,
                // so a thumbnail rewritten at the same path shows its new content; Freeze makes
                // the bitmap usable across threads.
                bitmap_image.CacheOption = BitmapCacheOption.OnLoad;
                bitmap_image.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                bitmap_image.EndInit();
                bitmap_image.Freeze();
                return bitmap_image;
            }
        }

        public Uri ImageURI
        {
            set
            {
                // Uri compares by value, so setting an equal path raises nothing.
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
        /// keeps any earlier Uri. The BitmapImage notification is raised after the lock is
        /// released, and only when not called from inside the getter.
        /// </summary>
        internal void UpdateImage()
        {
            var glue = GlueRestImpl.CSharpInstance;
            using (var data_lock_helper = new DataLockHelper(glue))
            {
                string image_path = glue.GetProjectThumbnailPath(data_lock_helper.Lock, this.AccountId, this.Id);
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
        /// A new Uri is built on each read.
        /// </summary>
        public Uri DefaultThumbnail
        {
            get { return new Uri("pack://application:,,,/Pelvotor.Glue.Plugin;component/Resources/Images/BIM360_DefaultThumbnail_Project.jpg"); }
        }

        private bool m_self_updating = false;
        private Uri m_image_uri = null;
    }
}
