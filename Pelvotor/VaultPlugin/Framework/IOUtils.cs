/*
 * Wraps common file and path calls so that any exception becomes a returned value instead of being
 * thrown. Result carries either a value in Ok or an exception in Error, and isOk tells which
 * constructor built it. Callers check isOk before reading Ok; the Is...Existing helpers fold a
 * failure into false.
 */
using System;
using System.IO;

namespace Autodesk.Pelvotor.VaultPlugin.Framework
{
   /// <summary>
   /// The unused side of a Result keeps its type's default; for example, Ok is false in a
   /// Result&lt;bool, Exception&gt; built from an exception.
   /// </summary>
   public class Result<T, E>
   {
      public Result(T data)
      {
         Ok = data;
         isOk = true;
      }

      public Result(E data)
      {
         Error = data;
         isOk = false;
      }

      public T Ok { get; private set; }
      public E Error { get; private set; }
      public bool isOk { get; private set; }
   }

   public class IOUtils
   {
      /// <summary>
      /// Returns true in Ok when fn runs without throwing; an exception of any type is captured in
      /// Error.
      /// </summary>
      public static Result<bool, Exception> tryFunc(Action fn)
      {
         try
         {
            fn();
            return new Result<bool, Exception>(true);
         }
         catch (Exception e)
         {
            return new Result<bool, Exception>(e);
         }
      }

      public static Result<DirectoryInfo, Exception> DirectoryCreate(string path)
      {
         try
         {
            // CreateDirectory also succeeds when the directory already exists, returning its
            // DirectoryInfo.
            return new Result<DirectoryInfo, Exception>(Directory.CreateDirectory(path));
         }
         catch (Exception e)
         {
            return new Result<DirectoryInfo, Exception>(e);
         }
      }

      public static Result<FileAttributes, Exception> FileGetAttributes(string path)
      {
         try
         {
            return new Result<FileAttributes, Exception>(File.GetAttributes(path));
         }
         catch (Exception e)
         {
            return new Result<FileAttributes, Exception>(e);
         }
      }

      public static Result<bool, Exception> FileSetAttributes(string path, FileAttributes fileAttributes)
      {
         return tryFunc(() => File.SetAttributes(path, fileAttributes));
      }

      public static Result<bool, Exception> FileDelete(string path)
      {
         return tryFunc(() => File.Delete(path));
      }

      public static Result<bool, Exception> FileCopy(string sourceFileName, string destFileName, bool overwrite)
      {
         return tryFunc(() => File.Copy(sourceFileName, destFileName, overwrite));
      }

      public static Result<FileInfo, Exception> FileInfoCtor(string fileName)
      {
         try
         {
            return new Result<FileInfo, Exception>(new FileInfo(fileName));
         }
         catch (Exception e)
         {
            return new Result<FileInfo, Exception>(e);
         }
      }

      public static Result<string, Exception> PathGetDirectoryName(string path)
      {
         try
         {
            // Ok can be null on success, because Path.GetDirectoryName returns null for a root
            // path such as C:\.
            return new Result<string, Exception>(Path.GetDirectoryName(path));
         }
         catch (Exception e)
         {
            return new Result<string, Exception>(e);
         }
      }

      public static Result<string, Exception> PathGetFileName(string path)
      {
         try
         {
            return new Result<string, Exception>(Path.GetFileName(path));
         }
         catch (Exception e)
         {
            return new Result<string, Exception>(e);
         }
      }

      public static Result<bool, Exception> FileExists(string filename)
      {
         try {
            // A missing file gives Ok false; Error is set only if File.Exists itself throws.
            return new Result<bool, Exception>(File.Exists(filename));
         } catch (Exception e) {
            return new Result<bool, Exception>(e);
         }
      }
      public static bool IsFileExisting(string filename)
      {
         var result = FileExists(filename);
         // Returns false both when the file is absent and when the check failed, so the caller
         // cannot tell the two apart.
         return result.isOk && result.Ok;
      }
      public static Result<bool, Exception> DirExists(string directory)
      {
         try {
            return new Result<bool, Exception>(Directory.Exists(directory));
         } catch (Exception e) {
            return new Result<bool, Exception>(e);
         }
      }
      public static bool IsDirExisting(string directory)
      {
         var result = DirExists(directory);
         // Uses the same folding as IsFileExisting: an error counts as not existing.
         return result.isOk && result.Ok;
      }
   }
}
