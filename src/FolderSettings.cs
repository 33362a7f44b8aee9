using System;
using System.IO;
using System.Collections.Generic;

namespace Direcscape
{
    /// <summary>
    /// The order of a folder's subfolders, one name a line in a file in that folder; a name put
    /// first is drawn first.
    /// </summary>
    public class FolderSettings : List<String>
    {
        internal const String FileName = "Direcscape.order";
        public FolderSettings Refresh(String path)
        {
            Clear();
            if (File.Exists(Path.Combine(path, FileName))) {
                AddRange(System.IO.File.ReadAllLines(Path.Combine(path, FileName)));
            }
            return this;
        }
        public void Update(String path)
        {
            System.IO.File.WriteAllLines(Path.Combine(path, FileName), this);
        }
    }
}
