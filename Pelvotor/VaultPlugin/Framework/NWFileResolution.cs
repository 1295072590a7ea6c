/*
 * Reads, writes and deletes a hidden XML redirection file, stored next to a referencing file with
 * ".r" appended to its full name, that maps reference ids to new paths. The file has one
 * ParentNode carrying the referencing path and ChildNode entries carrying RefId and NewPath;
 * loading rejects a file whose parent path does not match. The class also classifies files by
 * extension against the CAD format list or the native .nwf/.nwc/.nwd list. It also tells whether a
 * file lies under the texture library folder read from the registry.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Diagnostics;

using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Roamer;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.DataManagement.Addin.Framework;

using Microsoft.Win32;
using Autodesk.Pelvotor.VaultPlugin.Application;
using Autodesk.DataManagement.Addin.Framework.Currency;

using System.Linq;


namespace Autodesk.Pelvotor.VaultPlugin.Framework
{
    // Helper class to load/write redirection file
  public class NWFileResolution
   {
       private const string REFEXT = ".r";
       private const string PARENTNODE = "ParentNode";
       private const string PARENTPATH = "ParentPath";
       private const string CHILDNODE = "ChildNode";
       private const string REFID = "RefId";
       private const string NEWPATH = "NewPath";

       static string[] PELVOTOR_FILE_FORMAT = new string[] { ".nwf", ".nwc", ".nwd" };

       public static Dictionary<string, string> LoadRedirectionMap(string referFileName)
       {
          var referMap = new Dictionary<string, string>();

          // For example, C:\model.nwf is redirected by C:\model.nwf.r.
          var redirectionFile = referFileName + REFEXT;

          if (IOUtils.IsFileExisting(redirectionFile) == false)
             return null;

          try
          {
            using (FileStream fs = new FileStream(redirectionFile, FileMode.Open))
            {
               var xreader = XmlReader.Create(fs);
               while (xreader.Read())
               {
                  if (xreader.NodeType == XmlNodeType.Element)
                  {
                     // Element names are matched ignoring case. A ParentNode whose ParentPath is
                     // missing or names another file ends the load with null, so a redirection
                     // file copied next to a different file is ignored.
                     if (string.Compare(xreader.Name, PARENTNODE, true) == 0)
                     {
                        var parentPath = xreader.GetAttribute(PARENTPATH);
                        if (string.IsNullOrEmpty(parentPath) == false &&
                           string.Compare(referFileName, parentPath, true) == 0)
                        {
                           continue;
                        }
                        return null;
                     }
                     else if (string.Compare(xreader.Name, CHILDNODE, true) == 0)
                     {
                        var refId = xreader.GetAttribute(REFID);
                        var newPath = xreader.GetAttribute(NEWPATH);

                        // ChildNode entries that lack either attribute are skipped; a repeated
                        // RefId makes Add throw ArgumentException, which is not caught here.
                        if (string.IsNullOrEmpty(refId) == false
                            && string.IsNullOrEmpty(newPath) == false)
                        {
                           referMap.Add(refId, newPath);
                        }
                     }
                  }
               }
               xreader.Close();
            }

          }
          catch (XmlException)
          {
             // Malformed XML yields null, the same as a missing file, while a valid file with a
             // matching parent and no children yields an empty map.
             return null;
          }

          return referMap;
       }

       public static void WriteRedirectionFile(string referFileName, Dictionary<string, string> redictionMap)
       {
          var redirectionFile = referFileName + REFEXT;

          XmlWriter xmlWriter = null;
          try
          {
             // Resetting the attributes first removes the Hidden flag set by an earlier write, and
             // any read-only flag, so neither blocks the delete and the re-creation.
             if (File.Exists(redirectionFile))
             {
                File.SetAttributes(redirectionFile, FileAttributes.Normal);
                File.Delete(redirectionFile);
             }
             xmlWriter = XmlWriter.Create(redirectionFile);

             xmlWriter.WriteStartElement(PARENTNODE);
             xmlWriter.WriteAttributeString(PARENTPATH, referFileName);

             foreach (KeyValuePair<string, string> kv in redictionMap)
             {
                string refId = kv.Key;
                string newPath = kv.Value;
                xmlWriter.WriteStartElement(CHILDNODE);
                xmlWriter.WriteAttributeString(REFID, refId);
                xmlWriter.WriteAttributeString(NEWPATH, newPath);
                xmlWriter.WriteEndElement();
             }
             xmlWriter.WriteEndElement();
             xmlWriter.Flush();
          }
          catch (System.Xml.XmlException e)
          {
             // XML and IO errors are only traced; any other exception still propagates after the
             // finally block.
             Trace.WriteLine(e);
          }
          catch (System.IO.IOException ioEx)
          {
             Trace.WriteLine(ioEx);
          }
          finally
          {
             if (xmlWriter != null)
                xmlWriter.Close();

             // Runs even after a failed write, so a partial file left on disk is also hidden.
             if (IOUtils.IsFileExisting(redirectionFile))
             {
                FileInfo fileInfo = new FileInfo(redirectionFile);
                fileInfo.Attributes = fileInfo.Attributes | FileAttributes.Hidden;
             }
          }
       }

       public static void DeleteResolutionFile(string referFileName)
       {
          var redirectionFile = referFileName + REFEXT;

          if (IOUtils.IsFileExisting(redirectionFile))
          {
             IOUtils.FileSetAttributes(redirectionFile, FileAttributes.Normal);
             // Both results are ignored, so a failed delete leaves the file in place without
             // notice.
             IOUtils.FileDelete(redirectionFile);
          }
       }

       public static bool IsFileResolutionUnsupported(string fileName)
       {
           // Returns true when the extension matches an entry of the CAD format list.
           string[] supportedExtension = VaultPluginApplication.GetCadFileFormats();
           return IsSupportedFileFormat(supportedExtension, fileName);
       }

       public static bool IsPelvotorNativeFile(string fileName)
       {
           return IsSupportedFileFormat(PELVOTOR_FILE_FORMAT, fileName);
       }

       public static bool IsSupportedFileFormat(string[] supportedExtension, string fileName)
       {
           // The extension is lower-cased before matching, so list entries must be lower case to
           // match; a file with no extension gives an empty string.
           var extension = Path.GetExtension(fileName).ToLower();

           if (supportedExtension.Contains(extension))
               return true;

           foreach (var ext in supportedExtension)
           {
               // An entry ending in "*" matches by prefix: ".nw*" accepts ".nwd", and a bare "*"
               // accepts any extension, even an empty one.
               if (ext.EndsWith("*"))
               {
                   var ext1 = ext.Remove(ext.Length - 1);
                   if (extension.StartsWith(ext1))
                       return true;
               }
           }

           return false;
       }

       public static string GetADSKLibraryPath()
       {
          var defaultADSKLibraryPath = "C:\\Program Files (x86)\\Common Files\\Autodesk Shared\\Materials\\Textures\\";
           RegistryKey lKey = null;
           try
           {
              // The LibraryPaths value replaces the default when present; the key is opened
              // read-only and closed in finally.
              string lRegKeyName = @"SOFTWARE\Wow6432Node\Autodesk\ADSKTextureLibrary\1";
               lKey = Registry.LocalMachine.OpenSubKey(lRegKeyName, false);
               if (lKey != null)
               {
                   object lValue = lKey.GetValue("LibraryPaths");
                   if (lValue != null)
                   {
                       defaultADSKLibraryPath = Convert.ToString(lValue);
                   }
               }
           }
           finally
           {
               if (lKey != null)
                   lKey.Close();
           }

           return defaultADSKLibraryPath;
       }

       public static bool IsMaterialFile(string file)
       {
          var result = IOUtils.PathGetDirectoryName(file);

          // The directory prefix test is case-sensitive, and it reads the registry on every call.
          return result.isOk && result.Ok.StartsWith(GetADSKLibraryPath());
       }

   }
}
