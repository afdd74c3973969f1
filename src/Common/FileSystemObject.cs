/*
 * File helpers that create the parent folder before creating or writing a file.
 */
using System.IO;
namespace EvreTix.Common
{
    public enum FsoMethod
    {
        Folder,
        File
    }
    public static class FileSystemObject
    {
        public static void Create(string path, FsoMethod method)
        {
            if (method == FsoMethod.Folder)
            {
                Directory.CreateDirectory(path);
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // File.Create returns an open stream, which is disposed at once so the empty file is
            // not left locked; an existing file is truncated.
            File.Create(path).Dispose();
        }
        public static string ReadFile(string path)
        {
            return File.ReadAllText(path);
        }
        public static void WriteFile(string path, string content)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Overwrites any existing file; WriteAllText writes UTF-8 without a byte-order mark.
            File.WriteAllText(path, content);
        }
    }
}
