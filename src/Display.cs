/*
 * Draws diagram text and pops up file lists. The font, blue brush and centred, ellipsis-trimmed
 * format are built once in the constructor and reused by every DrawString call, while DrawFiles
 * places a new FilesBox centred on a point.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

namespace Direcscape
{
    class Display
    {
        Font font;
        SolidBrush dirBrush;
        RectangleF rectF;
        StringFormat dirFormat;
        public Display()
        {	
            font = new Font("Microsoft Sans Serif", 8.25F);
            NodeFormat();
        }
        private void NodeFormat()
        {
            dirBrush = new SolidBrush(Color.Blue);
            dirFormat = new StringFormat();
            dirFormat.Alignment = StringAlignment.Center;
            dirFormat.Trimming = StringTrimming.EllipsisCharacter;
        }
        public void DrawString(Graphics g, Point location, String text)
        {
            rectF = new RectangleF(location, EditBox.BoxSize);
            g.DrawString(text, font, dirBrush, rectF, dirFormat);
        }
        /// <summary>
        /// Shifts a point up and left by half the size so it becomes the centre; for (100, 50) with
        /// width 80 and height 40 the result is (60, 30).
        /// </summary>
        internal static Point Center(Point location, Int32 width, Int32 height)
        {
            location.Offset(-width / 2, -height / 2);
            return location;
        }
        public FilesBox DrawFiles(Form form, DirectoryInfo folder, Point point)
        {
            IEnumerable<FileInfo> files = File.GetFiles(folder);
            // Layout is suspended while the box is added and filled, then resumed without forcing
            // an immediate layout pass.
            form.SuspendLayout();
            FilesBox filesBox = new FilesBox();
            filesBox.Location = Center(point, filesBox.Width, filesBox.Height);
            form.Controls.Add(filesBox);
            filesBox.Add(files);
            form.ResumeLayout(false);
            return filesBox;
        }
    }
}
