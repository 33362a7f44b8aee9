using System;
using System.Drawing;
using System.IO;

namespace Direcscape
{
    /// <summary>
    /// One folder on the diagram: its name is drawn in a box at its location.
    /// </summary>
    public class Node
    {
        public DirectoryInfo folder;
        public Point location;
        public FolderSettings settings = new FolderSettings();
        internal Boolean hasNote;
        public Node(DirectoryInfo folder, Point position)
        {
            Reset(folder, position);
        }
        /// <summary>
        /// Places a new or recycled node; its folder's order and note are read from the disk.
        /// </summary>
        public void Reset(DirectoryInfo folder, Point position)
        {
            this.folder = folder;
            location = position;
            settings = settings.Refresh(folder.FullName);
            hasNote = File.Exists(File.Note(folder));
        }
        public void UpdateNoteIcon(Boolean hasNote)
        {
            this.hasNote = hasNote;
            Diagram.getInstance().mainForm.Invalidate();
        }
    }
}
