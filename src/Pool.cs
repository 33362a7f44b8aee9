/*
 * Keeps every Node ever created and reuses them across redraws. Reset clears the form's controls
 * and zeroes the in-use count. Allocate then returns existing nodes reset to new folders, and adds
 * a new node only once all existing ones are in use.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Direcscape
{
    public static class Pool
    {
        public static List<Node> nodes = new List<Node>();
        internal static Int32 Allocated;
        public static Node Root {
            get {
                return nodes[0];
            }
        }
        public static Int32 Capacity {
            get {
                return nodes.Count;
            }
        }
        public static Node Allocate(DirectoryInfo folder, Point position)
        {
            Node node;
            if (Create()) {
                node = new Node(folder, position);
                nodes.Add(node);
            } else {
                node = nodes[Allocated];
                node.Reset(folder, position);
            }
            Allocated++;
            return node;
        }
        /// <summary>
        /// True only when Allocated has reached the list count; with 3 nodes and Allocated at 3,
        /// the next Allocate adds a fourth node.
        /// </summary>
        internal static Boolean Create() {
            if (Allocated < Capacity) {
                return false;
            }
            return true;
        }
        public static void Reset(Form form){
            form.Controls.Clear();
            Allocated = 0;
        }
    }
}
