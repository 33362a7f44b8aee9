using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Direcscape
{
    /// <summary>
    /// The single task window: a task a line beside its folder; each folder's tasks are kept in a
    /// file in that folder, one a line.
    /// </summary>
    class TaskView : Form
    {
        internal const String FileName = "Direcscape.tasks";
        static private TaskView instance;
        internal DataGridView grid = new DataGridView();
        public static TaskView getInstance()
        {
            if (instance == null) {
                instance = new TaskView();
            }
            return instance;
        }
        private TaskView() : base()
        {
            this.Text = "Tasks";
            this.ClientSize = new Size(480, 300);
            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            grid.RowHeadersVisible = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.Columns.Add("Folder", "Folder");
            grid.Columns.Add("Task", "Task");
            grid.Columns[0].ReadOnly = true;
            grid.CellEndEdit += delegate(Object sender, DataGridViewCellEventArgs e) {
                Save((String)grid.Rows[e.RowIndex].Tag);
            };
            this.Controls.Add(grid);
        }
        /// <summary>
        /// Lists the tasks of the folder at path and of every folder below it, and shows the window.
        /// </summary>
        public void Show(String path)
        {
            grid.Rows.Clear();
            foreach (String file in Directory.GetFiles(path, FileName, SearchOption.AllDirectories)) {
                foreach (String task in System.IO.File.ReadAllLines(file)) {
                    AddLine(Path.GetDirectoryName(file), task);
                }
            }
            Show();
            Activate();
        }
        /// <summary>
        /// Adds an empty line for the folder at path and starts editing it.
        /// </summary>
        public void AddBlankLine(String path)
        {
            grid.CurrentCell = grid.Rows[AddLine(path, "")].Cells[1];
            grid.BeginEdit(true);
        }
        private Int32 AddLine(String folder, String task)
        {
            Int32 index = grid.Rows.Add(Path.GetFileName(folder), task);
            grid.Rows[index].Tag = folder;
            return index;
        }
        /// <summary>
        /// Writes the folder's lines that are not empty, so an emptied line removes its task.
        /// </summary>
        private void Save(String folder)
        {
            List<String> tasks = new List<String>();
            foreach (DataGridViewRow row in grid.Rows) {
                String task = row.Cells[1].Value as String;
                if ((String)row.Tag == folder && String.IsNullOrEmpty(task) == false) {
                    tasks.Add(task);
                }
            }
            System.IO.File.WriteAllLines(Path.Combine(folder, FileName), tasks);
        }
        /// <summary>
        /// Closing only hides the window, so that getInstance() can show it again.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.CloseReason == CloseReason.UserClosing) {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
