/*
 * Shows a folder's files as a small-icon list in which each entry is the file name without its
 * extension. Icons live in one static image list shared by every FilesBox and keyed by extension,
 * or by "Default" for names without a dot. The shell icon or the embedded default icon is
 * therefore read only the first time a key appears.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Direcscape
{
    class FilesBox : ListView {
        /* internal to other classes in the same assembly only */
        static internal ImageList imageList = new ImageList();
        /// <summary>
        /// Because the image list is static, images added by one box remain available to every
        /// later box.
        /// </summary>
        private Boolean disposed = false;
        public FilesBox() {
            this.Name = "filesBox";
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.SmallImageList = imageList;
            imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.View = System.Windows.Forms.View.SmallIcon;
            this.UseCompatibleStateImageBehavior = false;
        }
        /// <summary>
        /// The flag stops a second call from disposing the base control again.
        /// </summary>
        protected override void Dispose(Boolean disposing) {
            if (disposed == true) {
                return;
            }
            base.Dispose(disposing);
            disposed = true;
        }
        internal void Add(IEnumerable<String> files) {
            foreach (String file in files) {
                this.Items.Add(file);
            }
        }
        internal String GetKey(Boolean noExtension, FileInfo file) {
            if (noExtension == true) {
                return "Default";
            }
            return file.Extension;
        }
        internal Icon GetDefault() {
            Icon icon;
            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            Stream stream = assembly.GetManifestResourceStream("Direcscape.Icons.Default.ico");
            using (stream) {
                icon = new Icon(stream);
            }
            return icon;
        }
        /// <summary>
        /// For "a.b.txt" the last dot gives the text "a.b" and the key ".txt". A name with no dot
        /// keeps its full text under the "Default" key. The key is registered in the image list
        /// before the item refers to it.
        /// </summary>
        public void Add(IEnumerable<FileInfo> files) {
            foreach (FileInfo file in files) {
                ListViewItem item = new ListViewItem(file.Name, 1);
                int index = file.Name.LastIndexOf('.');
                String key = GetKey(index == -1, file);
                if (key != "Default") {
                    item.Text = file.Name.Remove(index);
                }
                UpdateImageList(key,file);
                item.ImageKey = key;
                this.Items.Add(item);
            }
        }
        internal void UpdateImageList(String key, FileInfo file) {
            if(!imageList.Images.ContainsKey(key))
            {
                Icon icon = GetIcon(key,file);
                imageList.Images.Add(key,icon);
            }
        }
        private Icon GetIcon(String key, FileInfo file) {
            Icon icon;
            if (key == "Default") {
                icon = GetDefault();
            } else {
                icon = IconReader.GetFileIcon(file.FullName, IconReader.IconSize.Small, false);
            }
            return icon;
        }
    }
}
