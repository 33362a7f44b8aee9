/*
 * Shows a modal error box with the given caption and text, owned by the form, with an OK button.
 */
using System;
using System.Windows.Forms;

namespace Direcscape
{
    static class Error
    {
        public static void Show(Form owner, String caption, String text)
        {
            MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
