/*
 * Holds one shared, reused command object. Callers such as Menu.NewTask set its name and node and
 * hand it to the diagram, and Check turns it into an error when its node's folder has vanished.
 */
using System;
using System.Drawing;
using System.IO;

namespace Direcscape
{
    public class Command
    {
        static private Command instance;
        public Node node;
        public Name name;
        public Rectangle dragRectangle = Rectangle.Empty;
        public String description;
        public Point point;
        public DirectoryInfo directory;
        public Boolean isDropNode;
        public Boolean isSourceNode;
        public static Command getInstance()
        {
            if (instance == null) {
                instance = new Command();
            }
            return instance;
        }
        private Command() : base()
        {
        }
        /// <summary>
        /// Only the node-based names are checked, so node must be set for them. A missing folder
        /// turns the command into Error with a readable description.
        /// </summary>
        internal void Check()
        {
            if (name == Name.Task || name == Name.Note || name == Name.Files || name == Name.Directories || name == Name.NodeMenu) {
                if (Directory.Exists(node.folder.FullName) == false) {
                    name = Name.Error;
                    description = "Directory '" + node.folder.Name + "' no longer exists.";
                }
            }
        }
    }
}
