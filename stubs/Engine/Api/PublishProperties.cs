// Engine stand-in: Autodesk.Pelvotor.Api.PublishProperties, what a published file says of itself (title,
// author, expiry, password, what the reader may do), set by the publish dialog and handed to publishing.
using System;

namespace Autodesk.Pelvotor.Api
{
    public class PublishProperties
    {
        private DateTime m_expiry_date;

        public string Title { get; set; }
        public string Subject { get; set; }
        public string Author { get; set; }
        public string Publisher { get; set; }
        public string PublishedFor { get; set; }
        public string Copyright { get; set; }
        public string Keywords { get; set; }
        public string Comments { get; set; }
        public DateTime PublishDate { get; set; }

        /// <summary>The first day the file no longer opens; setting it gives the file an expiry date.</summary>
        public DateTime ExpiryDate
        {
            get { return m_expiry_date; }
            set { m_expiry_date = value; HasExpiryDate = true; }
        }

        public bool HasExpiryDate { get; private set; }

        public bool AllowResave { get; set; }
        public bool DisplayAtPassword { get; set; }
        public bool DisplayOnOpen { get; set; }
        public bool EmbedDatabaseProperties { get; set; }

        /// <summary>The password the file asks for when opened; null for none.</summary>
        public string Password { get; private set; }

        public void SetPassword(string password)
        {
            Password = password;
        }
    }
}
