using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Direcscape
{
    /// <summary>
    /// The main window: it shows the diagram of its folder and turns clicks into commands.
    /// </summary>
    class MainForm : Form
    {
        public Diagram diagram;
        public MainForm(String path) : base()
        {
            diagram = Diagram.getInstance();
            diagram.mainForm = this;
            diagram.root = new DirectoryInfo(path);
            this.Text = "Direcscape - " + diagram.root.FullName;
            this.BackColor = Color.White;
            this.ClientSize = new Size(640, 480);
            this.DoubleBuffered = true;
            diagram.DrawNodes();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            diagram.Draw(e.Graphics);
        }
        /// <summary>
        /// A right-click opens the node menu on a folder's name and the diagram menu elsewhere; a
        /// left-click on a name lists that folder's files.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Command command = Command.getInstance();
            command.node = diagram.Find(e.Location);
            command.point = e.Location;
            if (e.Button == MouseButtons.Right) {
                command.name = command.node == null ? Direcscape.Name.DiagramMenu : Direcscape.Name.NodeMenu;
            } else if (e.Button == MouseButtons.Left && command.node != null) {
                command.name = Direcscape.Name.Files;
            } else {
                return;
            }
            diagram.Execute(command);
        }
    }
}
