/*
 * Builds a borderless, topmost grid of face tiles from the shared face list and hands the chosen
 * face to the rich text box it was given. Each tile carries its one-based position as its name. A
 * click passes that name and the tile's image to the box, hides the picker and returns focus to
 * the box. Losing activation also hides the picker, so a hidden instance stays available to be
 * shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CC
{
    /// <summary>
    /// Emoticon picker. It shows the system faces of FormAccess.ImageListFace; a click inserts
    /// the face into the target box under its number ("1" to "63", the name the replay loads
    /// "face.&lt;n&gt;.gif" by) and hides the picker, as does a click elsewhere.
    /// </summary>
    public class frmFace : Form
    {
        private const int Columns = 12;
        private const int Cell = 28;
        private IMLibrary.ExtRichTextBox.MyExtRichTextBox target;

        public frmFace(IMLibrary.ExtRichTextBox.MyExtRichTextBox target)
        {
            this.target = target;
            this.SuspendLayout();
            for (int i = 0; i < CC.code.FormAccess.ImageListFace.Count; i++)
            {
                PictureBox pic = new PictureBox();
                pic.Image = CC.code.FormAccess.ImageListFace[i];
                pic.Name = (i + 1).ToString();
                // Row-major layout: for example, index 13 sits at column 1, row 1, so its location
                // is (29, 29).
                pic.Location = new Point(1 + (i % Columns) * Cell, 1 + (i / Columns) * Cell);
                // Each tile is one pixel smaller than its cell, so the form's back colour shows
                // through as grid lines.
                pic.Size = new Size(Cell - 1, Cell - 1);
                pic.SizeMode = PictureBoxSizeMode.CenterImage;
                pic.BackColor = Color.White;
                pic.Cursor = Cursors.Hand;
                pic.Click += new EventHandler(pic_Click);
                pic.MouseEnter += new EventHandler(pic_MouseEnter);
                pic.MouseLeave += new EventHandler(pic_MouseLeave);
                this.Controls.Add(pic);
            }
            // Ceiling division: 63 faces give (63 + 11) / 12 = 6 rows.
            int rows = (CC.code.FormAccess.ImageListFace.Count + Columns - 1) / Columns;
            this.BackColor = Color.FromArgb(252, 156, 157);
            // Math.Max keeps one row of height when the list is empty; the width is always 12 * 28
            // + 1 = 337.
            this.ClientSize = new Size(Columns * Cell + 1, Math.Max(1, rows) * Cell + 1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmFace";
            this.ShowInTaskbar = false;
            // With Manual positioning, the caller must set Location before showing the picker.
            this.StartPosition = FormStartPosition.Manual;
            this.TopMost = true;
            this.Deactivate += new EventHandler(frmFace_Deactivate);
            this.ResumeLayout(false);
        }

        private void pic_Click(object sender, EventArgs e)
        {
            PictureBox pic = (PictureBox)sender;
            target.addGifControl(pic.Name, pic.Image);
            Hide();
            target.Focus();
        }

        private void pic_MouseEnter(object sender, EventArgs e)
        {
            ((PictureBox)sender).BackColor = Color.FromArgb(252, 221, 222);
        }

        private void pic_MouseLeave(object sender, EventArgs e)
        {
            ((PictureBox)sender).BackColor = Color.White;
        }

        private void frmFace_Deactivate(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
