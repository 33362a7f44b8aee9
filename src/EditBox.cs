using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Direcscape
{
    /// <summary>
    /// The single box in which a folder's name is edited: Enter renames the folder, Escape leaves
    /// it as it was.
    /// </summary>
    class EditBox : TextBox
    {
        static private EditBox instance;
        public static Size BoxSize = new Size(120, 20);
        private MainForm mainForm;
        private DirectoryInfo folder;
        public static EditBox getInstance()
        {
            if (instance == null) {
                instance = new EditBox();
            }
            return instance;
        }
        private EditBox() : base()
        {
        }
        /// <summary>
        /// Opens over the folder's name box, holding the name selected.
        /// </summary>
        public void Show(MainForm mainForm, DirectoryInfo folder, Point location)
        {
            this.mainForm = mainForm;
            this.folder = folder;
            this.Text = folder.Name;
            this.Bounds = new Rectangle(location, BoxSize);
            mainForm.Controls.Add(this);
            Show();
            Focus();
            SelectAll();
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape) {
                Hide();
            } else if (e.KeyCode == Keys.Enter) {
                e.SuppressKeyPress = true;
                Rename();
            }
        }
        /// <summary>
        /// The new name takes the old one's place in the parent's settings; a name that can't be
        /// used shows an error and leaves the folder as it was.
        /// </summary>
        private void Rename()
        {
            try {
                if (Text != folder.Name) {
                    String parent = folder.Parent.FullName;
                    FolderSettings settings = new FolderSettings().Refresh(parent);
                    Int32 index = settings.IndexOf(folder.Name);
                    folder.MoveTo(Path.Combine(parent, Text));
                    if (index != -1) {
                        settings[index] = folder.Name;
                        settings.Update(parent);
                    }
                }
                Hide();
                Diagram.getInstance().DrawNodes();
            }
            catch (IOException exception) {
                Error.Show(mainForm, "Directory Error", exception.Message);
            }
            catch (UnauthorizedAccessException) {
                Error.Show(mainForm, "Security Error", "Access Denied to Directory '" + folder.Name + "'.");
            }
        }
    }
}
