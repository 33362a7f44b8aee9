using System;
using System.IO;
using System.Collections.Generic;

namespace Direcscape
{
    /// <summary>
    /// A folder's files and its note. Inside the namespace this name hides System.IO.File.
    /// </summary>
    static class File
    {
        private const String NoteName = "Direcscape Note.mht";
        /// <summary>
        /// The folder's files by name, less those the program keeps in every folder.
        /// </summary>
        public static IEnumerable<FileInfo> GetFiles(DirectoryInfo folder)
        {
            List<FileInfo> files = new List<FileInfo>(folder.GetFiles());
            files.RemoveAll(file => file.Name == NoteName || file.Name == FolderSettings.FileName || file.Name == TaskView.FileName);
            files.Sort((a, b) => String.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
            return files;
        }
        public static String Note(DirectoryInfo folder)
        {
            return Path.Combine(folder.FullName, NoteName);
        }
        public static void CreateNote(String note, String template)
        {
            System.IO.File.Copy(template, note);
        }
        public static Boolean Exists(String path)
        {
            return System.IO.File.Exists(path);
        }
    }
}
