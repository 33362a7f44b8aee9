/*
 * Drives the program end to end with xUnit. Each test builds a fresh temporary tree (alpha/one,
 * beta and gamma, plus an order file naming gamma and a missing folder gone) and opens a MainForm
 * on it. It then calls the form's protected mouse and key handlers and the menu's item-click
 * through reflection. Results are read back from the node pool, the menu, the disk and the task
 * grid. A timer closes any message box and records its caption. Dispose resets the shared settings
 * and deletes the tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Direcscape.Tests
{
    /// <summary>
    /// The user's jobs through the main window, its diagram and menu, on a folder tree made here.
    /// </summary>
    public class JobTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps each test's tree apart from every other.
        /// </summary>
        private String root = Path.Combine(Path.GetTempPath(), "direcscape-" + Guid.NewGuid().ToString("N"));
        private MainForm mainForm;

        public JobTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "alpha", "one"));
            Directory.CreateDirectory(Path.Combine(root, "beta"));
            Directory.CreateDirectory(Path.Combine(root, "gamma"));
            // The order puts gamma ahead of alpha and beta; gone has no folder, so Place finds
            // nothing for it and skips it.
            System.IO.File.WriteAllLines(Path.Combine(root, "Direcscape.order"), new[] { "gamma", "gone" });
            Menu.getInstance().last = Name.None;
            mainForm = new MainForm(root);
            mainForm.Show();
        }

        public void Dispose()
        {
            // Settings.Default is one shared instance, so the values a test writes go back to
            // their defaults, False and empty, before the next test.
            Properties.Settings.Default["RemoveEditMenu"] = false;
            Properties.Settings.Default["Edit"] = "";
            TaskView.getInstance().Hide();
            // Disposing a form disposes its child controls, so clearing them first keeps the
            // single EditBox usable by the next test's window.
            mainForm.Controls.Clear();/* The edit box is shared by every main window. */
            mainForm.Dispose();
            Directory.Delete(root, true);
        }

        [Fact]
        public void StartDrawsEveryFolderInItsOrderIndentedUnderItsParent()
        {
            // The empty name stands for root itself; TrimEnd drops any trailing separator so each
            // path compares with DirectoryInfo.FullName.
            String[] folders = { "", "gamma", "alpha", Path.Combine("alpha", "one"), "beta" };
            Assert.Equal(folders.Select(folder => Path.Combine(root, folder).TrimEnd(Path.DirectorySeparatorChar)), Drawn().Select(node => node.folder.FullName));
            // A box sits at Margin plus half a box width per depth across and a box height plus
            // Space per row down: root gives (10, 10); gamma at depth 1, row 1 gives (10 + 60, 10
            // + 25) = (70, 35); alpha/one at depth 2, row 3 gives (10 + 120, 10 + 75) = (130, 85).
            Assert.Equal(new Point(10, 10), Drawn()[0].location);
            Assert.Equal(new Point(70, 35), Drawn()[1].location);
            Assert.Equal(new Point(130, 85), Drawn()[3].location);
        }

        [Fact]
        public void RightClickOpensTheNodeMenuOnANameAndTheDiagramMenuElsewhere()
        {
            Click(MouseButtons.Right, Node("beta"));
            Assert.Equal(new[] { "Edit Note", "New Task", "New Folder", "Rename" }, MenuItems());
            // (400, 400) lies below and right of every box, so Find returns null and the diagram
            // menu opens.
            Click(MouseButtons.Right, new Point(400, 400));
            Assert.Equal(new[] { "Show Tasks", "Refresh" }, MenuItems());
            // The option is expected to take effect on the next right-click, with no restart.
            Properties.Settings.Default["RemoveEditMenu"] = true;
            Click(MouseButtons.Right, Node("beta"));
            Assert.Equal(new[] { "New Task", "New Folder", "Rename" }, MenuItems());
        }

        [Fact]
        public void NewFolderTwiceMakesNumberedFoldersDrawnFirstUnderTheirParent()
        {
            Click(MouseButtons.Right, Node("beta"));
            Choose("New Folder");
            Click(MouseButtons.Right, Node("beta"));
            Choose("New Folder");
            Assert.True(Directory.Exists(Path.Combine(root, "beta", "New Folder (2)")));
            // Skip(4) passes root, gamma, alpha and alpha/one; the second new folder is expected
            // above the first, so each new one goes in front of beta's order.
            Assert.Equal(new[] { "beta", "New Folder (2)", "New Folder" }, Drawn().Skip(4).Select(node => node.folder.Name));
            // Range(3, 996) makes numbers 3 through 998, so with New Folder and (2) every name up
            // to (998) is taken and the next free one is (999).
            foreach (Int32 number in Enumerable.Range(3, 996)) {
                Directory.CreateDirectory(Path.Combine(root, "beta", "New Folder (" + number + ")"));
            }
            Assert.Equal("New Folder (999)", Menu.getInstance().GetName(new DirectoryInfo(Path.Combine(root, "beta"))));
        }

        [Fact]
        public void RefreshShowsFoldersMadeAndRemovedOutside()
        {
            // Both changes happen behind the diagram's back; only Refresh reads the disk again.
            Directory.CreateDirectory(Path.Combine(root, "beta", "outside"));
            Directory.Delete(Path.Combine(root, "alpha", "one"));
            Click(MouseButtons.Right, new Point(400, 400));
            Choose("Refresh");
            Assert.Equal(new[] { "gamma", "alpha", "beta", "outside" }, Drawn().Skip(1).Select(node => node.folder.Name));
        }

        [Fact]
        public void ACommandOnARemovedFolderShowsThatItNoLongerExists()
        {
            // The point is taken while beta is still drawn, and Execute checks the command first,
            // so the click yields the Directory Error box.
            Point beta = Node("beta");
            Directory.Delete(Path.Combine(root, "beta"));
            Assert.Equal(new[] { "Directory Error" }, Answer(() => Click(MouseButtons.Right, beta)));
            Assert.Equal("Directory 'beta' no longer exists.", Command.getInstance().description);
        }

        [Fact]
        public void LeftClickListsTheFolderFilesWithoutExtensionsAndWithAnIconEach()
        {
            // Direcscape.order is one of the files the program hides, so four of the five are
            // listed, sorted without regard to case.
            foreach (String name in new[] { "notes.txt", "plan.txt", "photo.png", "README", "Direcscape.order" }) {
                System.IO.File.WriteAllText(Path.Combine(root, "alpha", name), "");
            }
            Click(MouseButtons.Left, Node("alpha"));
            FilesBox filesBox = mainForm.Controls.OfType<FilesBox>().Single();
            Assert.Equal(new[] { "notes", "photo", "plan", "README" }, filesBox.Items.Cast<ListViewItem>().Select(item => item.Text));
            // README has no extension, so it is expected to take the Default image key.
            Assert.Equal(new[] { ".txt", ".png", ".txt", "Default" }, filesBox.Items.Cast<ListViewItem>().Select(item => item.ImageKey));
            // A nonzero alpha at (3, 1) shows that the default icon has something drawn in it.
            Assert.NotEqual(0, ((Bitmap)FilesBox.imageList.Images["Default"]).GetPixel(3, 1).A);
            // gamma has no files; the second click disposes the first list and shows an empty one.
            Click(MouseButtons.Left, Node("gamma"));
            Assert.Empty(mainForm.Controls.OfType<FilesBox>().Single().Items);
            Assert.True(filesBox.IsDisposed);
        }

        [Fact]
        public void RenameWithEnterRenamesTheFolderInItsPlace()
        {
            // Rename swaps the name in the root's order file, so delta keeps gamma's first place
            // at index 1.
            Rename("gamma", "delta", Keys.Enter);
            Assert.True(Directory.Exists(Path.Combine(root, "delta")));
            Assert.Equal("delta", Drawn()[1].folder.Name);
            Assert.False(EditBox.getInstance().Visible);
        }

        [Fact]
        public void RenameToASiblingNameShowsAnErrorAndEscapeChangesNothing()
        {
            // Moving onto an existing sibling throws an IOException, shown as Directory Error; the
            // edit box then stays open, and the next Rename reopens it.
            Assert.Equal(new[] { "Directory Error" }, Answer(() => Rename("gamma", "beta", Keys.Enter)));
            Rename("gamma", "delta", Keys.Escape);
            Assert.True(Directory.Exists(Path.Combine(root, "gamma")));
            Assert.False(Directory.Exists(Path.Combine(root, "delta")));
            Assert.False(EditBox.getInstance().Visible);
        }

        [Fact]
        public void NewTaskKeepsTypedTasksInTheFolderAndShowTasksListsThem()
        {
            // Each pass adds a blank line for alpha/one and types into it; ending the edit writes
            // that folder's lines to its tasks file.
            foreach (String task in new[] { "first", "second" }) {
                Click(MouseButtons.Right, Node("one"));
                Choose("New Task");
                Type(task);
            }
            Assert.Equal(new[] { "first", "second" }, System.IO.File.ReadAllLines(Path.Combine(root, "alpha", "one", "Direcscape.tasks")));
            Click(MouseButtons.Right, new Point(400, 400));
            Choose("Show Tasks");
            DataGridView grid = TaskView.getInstance().grid;
            // Show Tasks is expected to list every task below root and then a blank line for root
            // itself, whose empty task cell prints as nothing.
            Assert.Equal(new[] { "one first", "one second", Path.GetFileName(root) + " " }, grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[0].Value + " " + row.Cells[1].Value));
            // OnFormClosing turns this Close into Hide, so the single window and its grid survive
            // for the edit below.
            TaskView.getInstance().Close();
            Assert.False(TaskView.getInstance().IsDisposed);
            grid.CurrentCell = grid.Rows[0].Cells[1];
            grid.BeginEdit(true);
            // Emptying the first line and ending the edit saves the folder without it.
            Type("");
            Assert.Equal(new[] { "second" }, System.IO.File.ReadAllLines(Path.Combine(root, "alpha", "one", "Direcscape.tasks")));
        }

        [Fact]
        public void EditNoteMakesTheNoteFromTheTemplateMarksItAndOpensIt()
        {
            // The editor is set to the program named true, which the test expects to start without
            // any error box.
            Properties.Settings.Default["Edit"] = "true";
            Click(MouseButtons.Right, Node("beta"));
            Assert.Empty(Answer(() => Choose("Edit Note")));
            // The note must be an exact copy of the template that sits beside the program.
            Assert.Equal(System.IO.File.ReadAllText(Path.Combine(Application.StartupPath, "Note Template.mht")), System.IO.File.ReadAllText(Path.Combine(root, "beta", "Direcscape Note.mht")));
            Assert.Equal(new[] { "beta" }, Drawn().Where(node => node.hasNote).Select(node => node.folder.Name));
        }

        [Fact]
        public void EditNoteWithAProgramThatCantRunShowsTheEditError()
        {
            // No program exists at this path, so opening the note is expected to fail with Edit
            // Error.
            Properties.Settings.Default["Edit"] = Path.Combine(root, "no-such-editor");
            Click(MouseButtons.Right, Node("beta"));
            Assert.Equal(new[] { "Edit Error" }, Answer(() => Choose("Edit Note")));
        }

        private List<Node> Drawn()
        {
            // Only the first Allocated slots of the pool belong to the current drawing; later
            // slots are not part of it.
            return Pool.nodes.Take(Pool.Allocated).ToList();
        }

        /// <summary>
        /// The middle of the named folder's box.
        /// </summary>
        private Point Node(String name)
        {
            Point location = Drawn().Single(node => node.folder.Name == name).location;
            // Aiming at the middle keeps the point inside the box, so Find returns that node.
            location.Offset(EditBox.BoxSize.Width / 2, EditBox.BoxSize.Height / 2);
            return location;
        }

        private void Click(MouseButtons button, Point point)
        {
            // Invoking the virtual handler through reflection still runs MainForm's override.
            Raise(mainForm, typeof(Control), "OnMouseUp", new MouseEventArgs(button, 1, point.X, point.Y, 0));
        }

        private String[] MenuItems()
        {
            return Menu.getInstance().Items.Cast<ToolStripItem>().Select(item => item.Text).ToArray();
        }

        /// <summary>
        /// Mono's PerformClick does not reach the menu's ItemClicked, so the click is raised there.
        /// </summary>
        private void Choose(String text)
        {
            Menu menu = Menu.getInstance();
            ToolStripItem item = menu.Items.Cast<ToolStripItem>().Single(i => i.Text == text);
            // OnItemClicked is protected on ToolStrip; invoking it raises ItemClicked as a user's
            // click would.
            Raise(menu, typeof(ToolStrip), "OnItemClicked", new ToolStripItemClickedEventArgs(item));
        }

        private void Rename(String name, String newName, Keys key)
        {
            Click(MouseButtons.Right, Node(name));
            Choose("Rename");
            EditBox editBox = EditBox.getInstance();
            // The box opens with the whole name selected, so SelectedText is the old name.
            Assert.Equal(name, editBox.SelectedText);
            editBox.Text = newName;
            Raise(editBox, typeof(Control), "OnKeyDown", new KeyEventArgs(key));
        }

        /// <summary>
        /// Types into the task cell being edited and ends the edit.
        /// </summary>
        private void Type(String text)
        {
            DataGridView grid = TaskView.getInstance().grid;
            // EditingControl is null when no cell is being edited; then the edit is only ended.
            if (grid.EditingControl != null) {
                grid.EditingControl.Text = text;
            }
            grid.EndEdit();
        }

        private static void Raise(Object target, Type declaring, String method, EventArgs e)
        {
            // The lookup for a non-public instance method on the declaring type finds the
            // protected handler, which is then called on target.
            declaring.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new Object[] { e });
        }

        /// <summary>
        /// Runs the action, closing each message box it opens; returns their captions.
        /// </summary>
        private static List<String> Answer(Action action)
        {
            List<String> captions = new List<String>();
            // A WinForms Timer ticks through the message loop that a modal box runs while open, so
            // the tick can close the box while action is still blocked inside it.
            using (Timer timer = new Timer()) {
                timer.Interval = 50;
                timer.Tick += delegate {
                    // The open box is taken to be the first open form that is modal; its Text is
                    // the caption.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal);
                    if (box != null) {
                        captions.Add(box.Text);
                        box.Close();
                    }
                };
                timer.Start();
                action();
            }
            // The list is empty when the action opened no box, as the note test expects.
            return captions;
        }
    }
}
