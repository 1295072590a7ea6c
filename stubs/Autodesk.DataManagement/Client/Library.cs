// Vault SDK stand-in: helpers of Autodesk.DataManagement.Client.Framework.Library (exception messages
// and codes, file times, clipboard images) and the client's preference store
// (Client.Framework.Forms.Library.ApplicationPreferences, kept for the process).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Web.Services.Protocols;

namespace Autodesk.DataManagement.Client.Framework.Library
{
    public static class ExceptionParser
    {
        public static string GetMessage(Exception exception)
        {
            return exception == null ? null : exception.Message;
        }

        /// <summary>The vault's error code, carried as the SOAP fault code.</summary>
        public static string GetErrorCode(SoapException exception)
        {
            return exception == null || exception.Code == null ? null : exception.Code.Name;
        }
    }

    public static class FileSystemUtils
    {
        /// <summary>Gives the file the time as its last write time (a read-only file too); false when it cannot.</summary>
        public static bool ApplyDateTimeToFile(FileInfo file, DateTime dateTime)
        {
            try
            {
                bool readOnly = file.IsReadOnly;
                file.IsReadOnly = false;
                file.LastWriteTime = dateTime;
                file.IsReadOnly = readOnly;
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }

    public static class ImageUtils
    {
        /// <summary>An image from clipboard data (the bytes of an image file); null for anything else.</summary>
        public static Image ClipBoardFormatToImage(object data)
        {
            byte[] bytes = data as byte[];
            if (bytes == null)
                return null;
            return Image.FromStream(new MemoryStream(bytes));
        }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Forms.Library
{
    public static class ApplicationPreferences
    {
        private static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        public static void Set<T>(string category, string name, T value)
        {
            s_values[category + "|" + name] = value;
        }

        public static T Get<T>(string category, string name, T defaultValue)
        {
            object value;
            return s_values.TryGetValue(category + "|" + name, out value) && value is T ? (T)value : defaultValue;
        }
    }
}
