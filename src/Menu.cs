/*
 * Provides the single context menu used on the diagram and its nodes. Show records the clicked
 * node and the form, then Setup rebuilds the items only when the menu kind differs from the last
 * one shown. A node menu offers note, task, folder and rename actions, and any other kind offers
 * task listing and refresh. Clicks are dispatched by item text, so the strings in Setup and
 * OnItemClicked must match, and node actions use the node stored by the latest Show.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace Direcscape
{
    class Menu : ContextMenuStrip
    {
        static private Menu instance;
        private MainForm mainForm;
        public Node node;
        internal Name last = Direcscape.Name.None;
        public static Menu getInstance()
        {
            if (instance == null)
            {
                instance = new Menu();
            }
            return instance;
        }
        private Menu() : base()
        {
        }
        public void Show(MainForm mainForm, Command command)
        {
            node = command.node;
            this.mainForm = mainForm;
            Setup(command.name);
            Show(mainForm, command.point);
        }
        internal void RemoveEditMenu(Boolean remove)
        {
            if (remove == false) this.Items.Add("Edit Note");
        }
        internal void Setup(Name name) {
            Boolean remove = Properties.Settings.Default.RemoveEditMenu;
            // Items are cached per kind, so a change to the RemoveEditMenu setting only appears
            // the next time the menu switches kind.
            if (last == name) return;
            last = name;
            this.Items.Clear();
            if (name == Direcscape.Name.NodeMenu)
            {
                RemoveEditMenu(remove);
                this.Items.Add("New Task");
                this.Items.Add("New Folder");
                this.Items.Add("Rename");
            }
            else
            {
                this.Items.Add("Show Tasks");
                this.Items.Add("Refresh");
            }
        }
        protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
        {
            base.OnItemClicked(e);
            switch (e.ClickedItem.Text)
            {	
                case "Edit Note":
                    {
                        EditNote();
                        break;
                    }
                case "New Task":
                    {
                        NewTask();
                        break;
                    }
                case "New Folder":
                    {
                        NewFolder();
                        break;
                    }
                case "Rename":
                    {
                        Rename();
                        break;
                    }
                case "Show Tasks":
                    {
                        ShowTasks();
                        break;
                    }
                case "Refresh":
                    {
                        RefreshDiagram();
                        break;
                    }
                default:
                    return;
            }
        }
        private void NewTask()
        {
            // Reuses the shared Command, overwriting its name and node before the diagram executes
            // it.
            Command command = Command.getInstance();
            Diagram diagram = mainForm.diagram;
            command.name = Direcscape.Name.Task;
            command.node = node;
            diagram.Execute(command);
        }
        private void ShowTasks()
        {
            // Tasks are always shown for the root node, the first one in Pool, whatever node was
            // clicked.
            Node node = Pool.Root;
            TaskView taskView = TaskView.getInstance();
            taskView.Show(node.folder.FullName);
            taskView.AddBlankLine(node.folder.FullName);
        }
        private void RefreshDiagram() {
            Diagram diagram = Diagram.getInstance();
            diagram.DrawNodes();
        }
        private void NewFolder()
        {
            try
            {
                // The folder's settings are reloaded, the new name is put first and saved, and
                // only then is the directory created and the diagram redrawn. An IO or access
                // failure at any step is reported instead of thrown.
                node.settings = node.settings.Refresh(node.folder.FullName);
                String name = GetName(node.folder);
                node.settings.Insert(0, name);
                node.settings.Update(node.folder.FullName);
                node.folder.CreateSubdirectory(name);
                Diagram diagram = Diagram.getInstance();
                diagram.DrawNodes();
            }
            catch (IOException exception)
            {
                Error.Show(mainForm, "Directory Error", exception.Message);
            }
            catch (UnauthorizedAccessException)
            {
                Error.Show(mainForm, "Security Error", "Access Denied to Directory '" + node.folder.Name + "'.");
            }
        }
        private void Rename()
        {
            // Renaming happens in the shared EditBox shown over the node's location.
            EditBox editBox = EditBox.getInstance();
            try
            {
                editBox.Show(mainForm, node.folder, node.location);
            }
            catch (IOException exception)
            {
                Error.Show(mainForm, "Directory Error", exception.Message);
            }
        }
        private void EditNote()
        {
            String path;
            String edit = Properties.Settings.Default.Edit;/* Edit application */
            
            try{
                // A missing note is first created from the template beside the executable, and the
                // node's note icon is switched on.
                if (File.Exists(File.Note(node.folder)) == false) {
                    File.CreateNote(File.Note(node.folder), Application.StartupPath + "\\Note Template.mht");
                    node.UpdateNoteIcon(true);
                }
                // The path is quoted so that names with spaces pass as one argument. With no edit
                // program set, the shell opens the note by file association; otherwise it is
                // passed to the chosen program. Disposing the Process object does not stop the
                // editor.
                path = "\"" + File.Note(node.folder) + "\"";
                if (edit == "") {
                    /* Use windows file associations. */
                    using (Process process = Process.Start(path)) { }
                } else {
                    /* User has chosen an edit application. */
                    using (Process process = Process.Start(edit,path)) { }
                }
            }
            catch (System.ComponentModel.Win32Exception) {
                Error.Show(mainForm, "Edit Error", "Unable to edit the note with " + edit + ".\nSpecify a different edit application in the options dialog.");
            }
            catch (UnauthorizedAccessException) {
                Error.Show(mainForm, "Security Error", "Access Denied to Folder " + node.folder.Name + ".");
            }
            catch (IOException exception) {
                Error.Show(mainForm, "File Error", exception.Message);
            }
        }
        /// <summary>
        /// Tries "New Folder", then "New Folder (2)" up to "New Folder (999)", and returns the
        /// first name that does not exist inside the directory, or an empty string if all do. A
        /// missing parent directory throws IOException, which NewFolder reports.
        /// </summary>
        internal String GetName(DirectoryInfo directory)
        {
            Int32 count = 2;/* For incrementing when creating names. */
            if (directory.Exists == false) throw new IOException("Folder " + directory.Name + " does not exists.");
            Boolean exists;
            String prefix = "New Folder";/* Prefix for names. */
            do
            {
                exists = Directory.Exists(directory.FullName + "\\" + prefix);
                if (exists == false) return prefix;
                prefix = "New Folder (" + count++ + ")";
            }
            while (count <= 1000);
            return "";
        }
        
    }
}
