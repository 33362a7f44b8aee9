using System;
using System.Drawing;
using System.IO;
using System.Collections.Generic;

namespace Direcscape
{
    /// <summary>
    /// The single diagram on the main window: a node for the root folder and for every folder
    /// below it, one a row, each indented by half a box under its parent.
    /// </summary>
    class Diagram
    {
        static private Diagram instance;
        internal MainForm mainForm;
        internal DirectoryInfo root;
        private Display display = new Display();
        private FilesBox filesBox;
        private Int32 row;/* Next free row while nodes are placed. */
        private const Int32 Margin = 10;
        private const Int32 Space = 5;/* Between rows. */
        public static Diagram getInstance()
        {
            if (instance == null) {
                instance = new Diagram();
            }
            return instance;
        }
        private Diagram()
        {
        }
        /// <summary>
        /// Places every node anew from the disk and repaints the form.
        /// </summary>
        public void DrawNodes()
        {
            Pool.Reset(mainForm);
            row = 0;
            Place(root, 0);
            mainForm.Invalidate();
        }
        /// <summary>
        /// The subfolders named in the folder's settings come first, in that order, then the rest by
        /// name.
        /// </summary>
        private void Place(DirectoryInfo folder, Int32 depth)
        {
            Node node = Pool.Allocate(folder, new Point(Margin + depth * EditBox.BoxSize.Width / 2, Margin + row++ * (EditBox.BoxSize.Height + Space)));
            List<DirectoryInfo> folders = new List<DirectoryInfo>(folder.GetDirectories());
            folders.Sort((a, b) => String.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
            foreach (String name in node.settings) {
                DirectoryInfo first = folders.Find(subfolder => subfolder.Name == name);
                if (first != null) {
                    folders.Remove(first);
                    Place(first, depth + 1);
                }
            }
            foreach (DirectoryInfo subfolder in folders) {
                Place(subfolder, depth + 1);
            }
        }
        /// <summary>
        /// Draws each placed node's name in its box, with a mark on its left while its folder has a
        /// note.
        /// </summary>
        internal void Draw(Graphics g)
        {
            for (Int32 i = 0; i < Pool.Allocated; i++) {
                Node node = Pool.nodes[i];
                g.DrawRectangle(Pens.Silver, new Rectangle(node.location, EditBox.BoxSize));
                display.DrawString(g, node.location, node.folder.Name);
                if (node.hasNote == true) {
                    g.FillRectangle(Brushes.Goldenrod, node.location.X - 8, node.location.Y + 6, 5, 8);
                }
            }
        }
        /// <summary>
        /// The placed node whose name box holds the point, or null.
        /// </summary>
        internal Node Find(Point point)
        {
            for (Int32 i = 0; i < Pool.Allocated; i++) {
                if (new Rectangle(Pool.nodes[i].location, EditBox.BoxSize).Contains(point)) {
                    return Pool.nodes[i];
                }
            }
            return null;
        }
        /// <summary>
        /// The command is checked first, so a command on a removed folder shows its error instead.
        /// One file list is shown at a time, to the right of its folder's name.
        /// </summary>
        public void Execute(Command command)
        {
            command.Check();
            switch (command.name) {
                case Name.NodeMenu:
                case Name.DiagramMenu:
                    Menu.getInstance().Show(mainForm, command);
                    break;
                case Name.Files:
                    if (filesBox != null) {
                        filesBox.Dispose();
                    }
                    Point point = command.node.location;
                    point.Offset(EditBox.BoxSize.Width * 2, EditBox.BoxSize.Height * 2);
                    filesBox = display.DrawFiles(mainForm, command.node.folder, point);
                    break;
                case Name.Task:
                    TaskView taskView = TaskView.getInstance();
                    taskView.Show(command.node.folder.FullName);
                    taskView.AddBlankLine(command.node.folder.FullName);
                    break;
                case Name.Error:
                    Error.Show(mainForm, "Directory Error", command.description);
                    break;
            }
        }
    }
}
