/*
 * Builds the font bar. It fills one drop-down list with the installed font family names and
 * another with sizes 8 to 36, and adds bold, italic, underline and colour buttons plus a colour
 * dialog, all of which the owning window wires up and reads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace CC.control
{
    /// <summary>
    /// Font bar of the chat windows. The window hooks the buttons and lists itself and applies
    /// the choice to its input box.
    /// </summary>
    public class ctlFont : UserControl
    {
        private IContainer components = null;

        public ctlFont()
        {
            InitializeComponent();
            InstalledFontCollection ifc = new InstalledFontCollection();
            foreach (FontFamily ff in ifc.Families)
            {
                cbFontName.Items.Add(ff.Name);
            }
            // Sizes are stored as strings, so a reader must parse cbFontSize.Text. The loop adds
            // 29 entries, 8 through 36 inclusive.
            for (int i = 8; i <= 36; i++)
            {
                cbFontSize.Items.Add(i.ToString());
            }
            // Both lists are DropDownList, so these lines choose among the items added above
            // rather than typing free text. "9" is one of the sizes in the list.
            cbFontName.Text = "宋体";
            cbFontSize.Text = "9";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cbFontName = new System.Windows.Forms.ComboBox();
            this.cbFontSize = new System.Windows.Forms.ComboBox();
            this.btnBord = new System.Windows.Forms.Button();
            this.btnItalic = new System.Windows.Forms.Button();
            this.btnUnderLine = new System.Windows.Forms.Button();
            this.btnColor = new System.Windows.Forms.Button();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.SuspendLayout();
            // 
            // cbFontName
            // 
            this.cbFontName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFontName.Location = new System.Drawing.Point(6, 8);
            this.cbFontName.Name = "cbFontName";
            this.cbFontName.Size = new System.Drawing.Size(120, 20);
            this.cbFontName.TabIndex = 0;
            // 
            // cbFontSize
            // 
            this.cbFontSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFontSize.Location = new System.Drawing.Point(132, 8);
            this.cbFontSize.Name = "cbFontSize";
            this.cbFontSize.Size = new System.Drawing.Size(50, 20);
            this.cbFontSize.TabIndex = 1;
            // 
            // btnBord
            // 
            this.btnBord.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.btnBord.Location = new System.Drawing.Point(190, 7);
            this.btnBord.Name = "btnBord";
            this.btnBord.Size = new System.Drawing.Size(24, 22);
            this.btnBord.TabIndex = 2;
            this.btnBord.Text = "B";
            // 
            // btnItalic
            // 
            this.btnItalic.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Italic);
            this.btnItalic.Location = new System.Drawing.Point(218, 7);
            this.btnItalic.Name = "btnItalic";
            this.btnItalic.Size = new System.Drawing.Size(24, 22);
            this.btnItalic.TabIndex = 3;
            this.btnItalic.Text = "I";
            // 
            // btnUnderLine
            // 
            this.btnUnderLine.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Underline);
            this.btnUnderLine.Location = new System.Drawing.Point(246, 7);
            this.btnUnderLine.Name = "btnUnderLine";
            this.btnUnderLine.Size = new System.Drawing.Size(24, 22);
            this.btnUnderLine.TabIndex = 4;
            this.btnUnderLine.Text = "U";
            // 
            // btnColor
            // 
            this.btnColor.Location = new System.Drawing.Point(274, 7);
            this.btnColor.Name = "btnColor";
            this.btnColor.Size = new System.Drawing.Size(40, 22);
            this.btnColor.TabIndex = 5;
            this.btnColor.Text = "颜色";
            // 
            // ctlFont
            // 
            this.Controls.Add(this.cbFontName);
            this.Controls.Add(this.cbFontSize);
            this.Controls.Add(this.btnBord);
            this.Controls.Add(this.btnItalic);
            this.Controls.Add(this.btnUnderLine);
            this.Controls.Add(this.btnColor);
            this.Name = "ctlFont";
            this.Size = new System.Drawing.Size(370, 37);
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.ComboBox cbFontName;
        public System.Windows.Forms.ComboBox cbFontSize;
        public System.Windows.Forms.Button btnBord;
        public System.Windows.Forms.Button btnItalic;
        public System.Windows.Forms.Button btnUnderLine;
        public System.Windows.Forms.Button btnColor;
        public System.Windows.Forms.ColorDialog colorDialog1;
    }
}
