using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Pelvotor.Glue.Rest
{
    /// <summary>A thumbnail that has been downloaded from Glue.</summary>
    public class Thumbnail
    {
        /// <summary>Construct a Thumbnail.</summary>
        /// <param name="location">The location on disk where the thumbnail is stored.</param>
        /// <param name="last_accessed">The date/time the thumbnail was last accessed by the user.</param>
        public Thumbnail(string location, DateTime last_accessed)
        {
            Location = location;
            LastAccessed = last_accessed;
        }

        /// <summary>The location on disk where the thumbnail is stored.</summary>
        public string Location { get; private set; }
        /// <summary>The last date/time the thumbnail was accessed.</summary>
        public DateTime LastAccessed { get; set; }
    }

    /// <summary>Enumerates the files in the thumbnail cache folder and loads the information (excluding the image data itself) into a thumbnail manager.</summary>
    public class TaskLoadCachedThumbnails : GlueRestOneShotTask
    {
        private string m_thumbnail_folder;
        private string m_thumbnail_extension;

        /// <summary>Construct a task to enumerate the files in the thumbnail cache folder and load their details into the thumbnail manager.</summary>
        /// <param name="thumbnail_folder">The path to the thumbnail folder.</param>
        /// <param name="thumbnail_extension">The thumbnail image extension (e.g. ".jpg").</param>
        public TaskLoadCachedThumbnails(string thumbnail_folder, string thumbnail_extension)
        : base("Load Cached Thumbnails", false, false, null)
        {
            m_thumbnail_folder = thumbnail_folder;
            m_thumbnail_extension = thumbnail_extension;
        }

        /// <summary>Override the Execute function.</summary>
        protected override bool Execute()
        {
            if (Directory.Exists(m_thumbnail_folder))
            {
                string[] files;

                try
                {
                    files = Directory.GetFiles(m_thumbnail_folder, "*" + m_thumbnail_extension);
                }
                catch
                {
                    files = new string[] { };
                }

                Guid id;
                var impl = GlueRestImpl.CSharpInstance;

                foreach (string file in files)
                {
                    string filename = Path.GetFileNameWithoutExtension(file);

                    // Only files named as a Guid are loaded; anything else in the folder is
                    // ignored.
                    if (Guid.TryParse(filename, out id))
                    {
                        // The lock is taken per file, so it is never held across the whole scan.
                        using (var lh = new DataLockHelper(impl))
                        {
                            impl.AddThumbnail(lh.Lock, id, file);
                        }
                    }
                }

                return true;
            }

            return false;
        }
    }

    /// <summary>Calculates the Thumbnail Folder, empties the cache when there are too many thumbnails, and creates the folder if it does not already exist.</summary>
    public class ThumbnailManager
    {
        private IFile m_file_impl;
        private IDirectory m_directory_impl;
        private IDateTime m_datetime_impl;

        /// <summary>Construct a thumbnail manager.</summary>
        /// <param name="thumbnail_folder">The path to the thumbnail folder.</param>
        /// <param name="max_thumbnails">The maximum number of thumbnails to store in the cache before cleaning it up.</param>
        /// <param name="file_impl">The file implementation.</param>
        /// <param name="directory_impl">The directory implementation.</param>
        /// <param name="datetime_impl">The date/time implementation.</param>
        public ThumbnailManager(string thumbnail_folder, uint max_thumbnails = 1000, IFile file_impl = null, IDirectory directory_impl = null, IDateTime datetime_impl = null) // 3rd, 4th 5th param for mocking in the tests
        {
            m_file_impl = file_impl ?? new FileImpl();
            m_directory_impl = directory_impl ?? new DirectoryImpl();
            m_datetime_impl = datetime_impl ?? new DateTimeImpl();

            ThumbnailFolder = thumbnail_folder;
            MaxThumbnails = max_thumbnails;
            // Cleanup starts at MaxThumbnails + 20, so with the default 1000 it runs at 1020
            // entries and trims back to 1000, rather than deleting on every add.
            MaxThumbnailsCleanupExcess = 20; 

            // If the folder cannot be created, the manager is still built and later file
            // operations fail quietly.
            if (!m_directory_impl.Exists(ThumbnailFolder))
            {
                try
                {
                    m_directory_impl.CreateDirectory(ThumbnailFolder);
                }
                catch (UnauthorizedAccessException)
                {
                    // Glue Thumbnails are as much a UX detail as cached images for interior and exterior shots - they are not necessary.
                }
            }

            Thumbnails = new Dictionary<Guid, Thumbnail>();
        }

        /// <summary>Gets the path to a Glue Thumbnail. If it is cached and the file exists, its path is returned and its last accessed time is updated to the current UTC time. Otherwise null is returned.</summary>
        /// <param name="id">The Glue id of the thumbnail to get the path of.</param>
        public string GetThumbnailPath(Guid id)
        {
            if (Thumbnails.ContainsKey(id))
            {
                Thumbnail thumbnail = Thumbnails[id];
                // An entry whose file has gone is dropped, so the caller re-downloads it.
                if (m_file_impl.Exists(thumbnail.Location))
                {
                    thumbnail.LastAccessed = m_datetime_impl.UtcNow;

                    // set the last access time as well
                    try
                    {
                        m_file_impl.SetLastAccessTimeUtc(thumbnail.Location, thumbnail.LastAccessed);
                    }
                    catch (Exception)
                    {
                        // Glue Thumbnails are as much a UX detail as cached images for interior and exterior shots - they are not necessary.
                    }

                    return thumbnail.Location;
                }
                else
                {
                    Thumbnails.Remove(id);
                }
            }

            return null;
        }

        /// <summary>Calculates the thumbnail path for a given id.</summary>
        /// <param name="id"> The id of the thumbnail to calculate the path for.</param>
        /// <returns>The file path where the thumbnail would be saved.</returns>
        public string CalculateThumbnailPath(Guid id)
        {
            return Path.Combine(ThumbnailFolder, id.ToString() + ThumbnailExtension);
        }

        /// <summary>Adds a thumbnail to the cache.</summary>
        /// <param name="id">The Glue id of the thumbnail to add.</param>
        /// <param name="location">The location location on disk where the thumbnail should be found.</param>
        /// <exception cref="ArgumentException">The thumbnail id is an empty guid.</exception>
        /// <exception cref="ArgumentNullException">The thumbnail location is null, empty or whitespace.</exception>
        public void AddThumbnail(Guid id, string location)
        {
            if (id == Guid.Empty)
            {
                throw new ArgumentException("Thumbnail id is an empty guid.");
            }

            if (String.IsNullOrWhiteSpace(location))
            {
                throw new ArgumentNullException("Thumbnail location is null, empty or whitespace.");
            }

            DateTime last_access;

            try
            {
                // Unreadable access times become DateTime.MinValue, which puts that entry first in
                // line for removal.
                last_access = m_file_impl.GetLastAccessTimeUtc(location);
            }
            catch (Exception)
            {
                // Glue Thumbnails are as much a UX detail as cached images for interior and exterior shots - they are not necessary.
                last_access = DateTime.MinValue;
            }

            // add/replace if this already exists, it shouldn't, but it might plausibly if the user edits the metadata in a model 
            // and then re-pulls that model while Pelvotor is open (i.e. the Thumbnail Manager's State.Cached Ids will say the item is not in the cache, and TaskLoadCachedThumbnails won't have been called)
            Thumbnails[id] = new Thumbnail(location, last_access);
        }

        /// <summary>Cleans the thumbnail cache.</summary>
        public void CleanCache()
        {
            // Nothing happens below the threshold; at or above it the cache is trimmed back to
            // MaxThumbnails entries.
            if (Thumbnails.Count >= MaxThumbnails + MaxThumbnailsCleanupExcess)
            {
                // order thumbnails by last access time, still has keys, keys are Guids
                var order = Thumbnails.OrderByDescending(x => x.Value.LastAccessed).Select(x => x.Key).ToList();

                do
                {
                    // just remove the last thumbnail by access every time to avoid invalidating the iterator
                    Guid old_id = order.Last();
                    string file = Thumbnails[old_id].Location;

                    try
                    {
                        // If the delete throws, the entry stays in Thumbnails but still leaves the
                        // order list, so the dictionary can end above MaxThumbnails.
                        m_file_impl.Delete(file);
                        Thumbnails.Remove(old_id);
                    }
                    catch (Exception)
                    {
                        // Glue Thumbnails are as much a UX detail as cached images for interior and exterior shots - they are not necessary.
                    }
                    // Removing from order on every pass, failed or not, makes sure the loop ends.
                    order.Remove(old_id);
                } while (order.Count > MaxThumbnails);
            }
        }

        /// <summary>The cached thumbnails.</summary>
        public Dictionary<Guid, Thumbnail> Thumbnails { get; private set; }

        /// <summary>The maximum number of thumnails that will be stored in the cache before cleaning it up.</summary>
        public uint MaxThumbnails { get; private set; }

        /// <summary>The thumbnail manager only cleans up if there are MaxThumbnails + MaxThumbnailsCleanupExcess cached thumbnails.
        /// Cleans the thumbnail cache to MaxThumbnails.
        /// </summary>
        public uint MaxThumbnailsCleanupExcess { get; private set; }

        /// <summary>Gets the path to the thumbnail folder.</summary>
        public string ThumbnailFolder { get; private set; }

        /// <summary>Gets the thumbnail extension (e.g. ".jpg").</summary>
        public string ThumbnailExtension { get { return ".jpg"; } }
    }
}
